// Stand-in for Xamarin.CommunityToolkit (not served): TouchEffect's attached command properties, as
// the menu pages (MENU/MainMenuPage.xaml, MENU/SubMenuPage.xaml) bind them on their buttons. There is
// no touch screen here: the device stand-in calls TouchEffect.Touch / LongPress for a tap / long press.
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Effects
{
    public class TouchEffect
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null);
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);
        public static readonly BindableProperty LongPressCommandProperty =
            BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(TouchEffect), null);
        public static readonly BindableProperty LongPressCommandParameterProperty =
            BindableProperty.CreateAttached("LongPressCommandParameter", typeof(object), typeof(TouchEffect), null);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);
        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);
        public static ICommand GetLongPressCommand(BindableObject view) => (ICommand)view.GetValue(LongPressCommandProperty);
        public static void SetLongPressCommand(BindableObject view, ICommand value) => view.SetValue(LongPressCommandProperty, value);
        public static object GetLongPressCommandParameter(BindableObject view) => view.GetValue(LongPressCommandParameterProperty);
        public static void SetLongPressCommandParameter(BindableObject view, object value) => view.SetValue(LongPressCommandParameterProperty, value);

        // A tap on the view: runs its Command with CommandParameter. False when it has no command
        // (or the command cannot run, or the view is disabled).
        public static bool Touch(BindableObject view) => Run(view, GetCommand(view), GetCommandParameter(view));

        // A long press on the view: runs its LongPressCommand with LongPressCommandParameter.
        public static bool LongPress(BindableObject view) => Run(view, GetLongPressCommand(view), GetLongPressCommandParameter(view));

        static bool Run(BindableObject view, ICommand command, object parameter)
        {
            if (command == null || (view is VisualElement v && !v.IsEnabled) || !command.CanExecute(parameter)) return false;
            command.Execute(parameter);
            return true;
        }
    }
}
