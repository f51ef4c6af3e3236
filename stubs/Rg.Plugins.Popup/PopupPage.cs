// Stand-in for Rg.Plugins.Popup (not served): the popup page and its animation settings, with the
// members TELROTRA's popups (POPUP/*, PP/PP0360_POP_*) use. Popups are drawn above the app's
// screen; they are not part of Application.MainPage's navigation. Animations are only held, not played.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(PopupAnimationBase), typeof(PopupPage), null);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public PopupAnimationBase Animation
        {
            get => (PopupAnimationBase)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        // XF's Page would pop a modal page of the application here, as the popup's parent is the
        // Application. A popup does not handle the back key by default: the platform then removes it.
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Converters.TypeConverters;
    using Rg.Plugins.Popup.Enums;

    public abstract class PopupAnimationBase
    {
        [TypeConverter(typeof(UintTypeConverter))] public uint DurationIn { get; set; } = 200;
        [TypeConverter(typeof(UintTypeConverter))] public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public bool HasBackgroundAnimation { get; set; } = true;
    }

    public class FadeAnimation : PopupAnimationBase { }

    public class MoveAnimation : PopupAnimationBase
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Top, Right, Bottom }

    // Only the target of an unused `using` alias in the app (SD/SD0063.TableData.cs).
    public enum PopupAnimation { }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    using System;
    using System.Globalization;

    public class UintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => uint.Parse(value.Trim(), CultureInfo.InvariantCulture);
    }

    public class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new Xamarin.Forms.EasingTypeConverter().ConvertFromInvariantString(value);
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // Placeholder: the app imports this namespace but calls nothing from it.
    internal static class NamespacePlaceholder { }
}
