/*
 * Shows a transparent popup with a running activity indicator centred vertically, fading in and
 * out over 200 ms each and closing when the background is tapped. The constructor builds the view,
 * either by loading the XAML resource at runtime or from the inline tree in InitializeComponent.
 * PopAsync removes the page only while it is still on the popup stack.
 */
[assembly:Xamarin.Forms.Xaml.XamlResourceIdAttribute("TELROTRA.POPUP.LoadingPage.xaml", "POPUP/LoadingPage.xaml", typeof(global::TELROTRA.POPUP.LoadingPage))]
namespace TELROTRA.POPUP {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("POPUP\\LoadingPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public class LoadingPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ActivityIndicator actInd;

        public LoadingPage()
        {
            InitializeComponent();
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {

        }


        /// <summary>
        /// async void means callers cannot await the removal, and any exception from
        /// RemovePageAsync is not returned to the caller.
        /// </summary>
        public async void PopAsync()
        {
            // Removing a page that is not on the popup stack is avoided, so calling this twice or
            // after a background tap has closed the page does nothing.
            if(global::System.Linq.Enumerable.Contains(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, this))
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
        
        /// <summary>
        /// Runtime loading is chosen when the resource loader or a XAML file provider can supply
        /// this page; otherwise the same tree is built in code. Both paths end by assigning the
        /// actInd field.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled && global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                        AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::TELROTRA.POPUP.LoadingPage)).Assembly.GetName(),
                        ResourcePath = "POPUP/LoadingPage.xaml",
                        Instance = this,
                    })) {
                __InitComponentRuntime();
                return;
            }

            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType())) != null) {
                __InitComponentRuntime();
                return;
            }
this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.AnimationProperty, new global::Rg.Plugins.Popup.Animations.FadeAnimation() {
DurationIn = ((uint)(global::System.Convert.ToUInt32(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200")))), 
DurationOut = ((uint)(global::System.Convert.ToUInt32(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200")))), 
EasingIn = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SinOut"))), 
EasingOut = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SinIn"))), 
HasBackgroundAnimation = (global::System.Convert.ToBoolean("true")), 
});
global::Xamarin.Forms.ActivityIndicator actInd = new global::Xamarin.Forms.ActivityIndicator() {
IsRunning = (global::System.Convert.ToBoolean("True")), 
IsVisible = ((global::System.Boolean)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"))), 
};
this.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, new global::Xamarin.Forms.StackLayout() {
Children = {
actInd
}, 
Orientation = global::Xamarin.Forms.StackOrientation.Vertical, 
VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand, 
});
this.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, (global::System.Convert.ToBoolean("true")));
global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
nameScope.RegisterName("actInd", actInd);
if (actInd.StyleId == null)
actInd.StyleId = "actInd";
this.actInd = actInd;
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(LoadingPage));
            actInd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "actInd");
            
        }
    }
}
