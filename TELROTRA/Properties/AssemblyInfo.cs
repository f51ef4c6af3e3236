using System.Runtime.CompilerServices;

// XamlC maps a XAML namespace URI only through the assemblies that the compiled code references.
// The toolkit is used from XAML alone (the menu buttons' TouchEffect), so naming one of its types
// here keeps it referenced and its URI resolvable.
[assembly: TypeForwardedTo(typeof(Xamarin.CommunityToolkit.Effects.TouchEffect))]
