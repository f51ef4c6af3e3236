// Stand-in for Xamarin.CommunityToolkit (not served): EventToCommandBehavior, which runs a command
// when the named event of its view fires (MM/MM0072.xaml: a grid's SelectionChanged). The command
// gets the event's arguments; the behavior takes the view's BindingContext for its bindings.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        View view;
        EventInfo eventInfo;
        Delegate handler;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            if (string.IsNullOrEmpty(EventName)) return;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}' on {bindable.GetType().Name}.");
            handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            if (handler != null) eventInfo.RemoveEventHandler(bindable, handler);
            handler = null;
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = view?.BindingContext;

        void OnEvent(object sender, object args)
        {
            var command = Command;
            if (command != null && command.CanExecute(args)) command.Execute(args);
        }
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    // Placeholder: the app imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder { }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    // Placeholder: the app imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder { }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    // Placeholder: the app imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder { }
}
