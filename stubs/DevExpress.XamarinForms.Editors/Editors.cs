// Stand-in for DevExpress.XamarinForms.Editors (not served): TextEdit, PasswordEdit, ComboBoxEdit, SimpleButton,
// CheckEdit, DateEdit as plain Xamarin.Forms views holding the members TELROTRA calls. Nothing is drawn: the
// device stand-in reads and drives these views (Raise* methods stand for the touch and the Enter key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/editors", "DevExpress.XamarinForms.Editors")]

namespace DevExpress.XamarinForms.Editors
{
    internal static class BP
    {
        public static BindableProperty Of<TOwner, T>(string name, T def = default(T), BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), def, mode, propertyChanged: changed);
    }

    public enum IconVisibility { Auto, Always, Never }

    /// <summary>
    /// Init does nothing in this stub, whereas the library's Initializer.Init sets up its editors
    /// and must be called before they are used; here the editors work without it.
    /// </summary>
    public static class Initializer { public static void Init() { } }

    /// <summary>Members shared by the boxed editors (label, prefix, border).</summary>
    public abstract class EditorFrameView : View
    {
        public static readonly BindableProperty LabelTextProperty = BP.Of<EditorFrameView, string>(nameof(LabelText));
        public static readonly BindableProperty LabelColorProperty = BP.Of<EditorFrameView, Color>(nameof(LabelColor), Color.Default);
        public static readonly BindableProperty PlaceholderTextProperty = BP.Of<EditorFrameView, string>(nameof(PlaceholderText));
        public static readonly BindableProperty PrefixProperty = BP.Of<EditorFrameView, string>(nameof(Prefix));
        public static readonly BindableProperty AffixColorProperty = BP.Of<EditorFrameView, Color>(nameof(AffixColor), Color.Default);
        public static readonly BindableProperty AffixFontSizeProperty = BP.Of<EditorFrameView, double>(nameof(AffixFontSize), 14d);
        public static readonly BindableProperty AffixIndentProperty = BP.Of<EditorFrameView, double>(nameof(AffixIndent));
        public static readonly BindableProperty TextFontSizeProperty = BP.Of<EditorFrameView, double>(nameof(TextFontSize), 14d);
        public static readonly BindableProperty TextColorProperty = BP.Of<EditorFrameView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BP.Of<EditorFrameView, double>(nameof(BorderThickness), 1d);
        public static readonly BindableProperty FocusedBorderThicknessProperty = BP.Of<EditorFrameView, double>(nameof(FocusedBorderThickness), 2d);
        public static readonly BindableProperty BorderColorProperty = BP.Of<EditorFrameView, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty FocusedBorderColorProperty = BP.Of<EditorFrameView, Color>(nameof(FocusedBorderColor), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BP.Of<EditorFrameView, CornerRadius>(nameof(CornerRadius));
        public static readonly BindableProperty PlaceholderProperty = BP.Of<EditorFrameView, string>(nameof(Placeholder));
        public static readonly BindableProperty ShowClearButtonProperty = BP.Of<EditorFrameView, bool>(nameof(ShowClearButton));

        public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
        public string Prefix { get => (string)GetValue(PrefixProperty); set => SetValue(PrefixProperty, value); }
        public Color AffixColor { get => (Color)GetValue(AffixColorProperty); set => SetValue(AffixColorProperty, value); }
        public double AffixFontSize { get => (double)GetValue(AffixFontSizeProperty); set => SetValue(AffixFontSizeProperty, value); }
        public double AffixIndent { get => (double)GetValue(AffixIndentProperty); set => SetValue(AffixIndentProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public double FocusedBorderThickness { get => (double)GetValue(FocusedBorderThicknessProperty); set => SetValue(FocusedBorderThicknessProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color FocusedBorderColor { get => (Color)GetValue(FocusedBorderColorProperty); set => SetValue(FocusedBorderColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }
    }

    public class TextEdit : EditorFrameView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEdit), "",
            BindingMode.TwoWay, coerceValue: (b, v) => v ?? "", propertyChanged: (b, o, n) => ((TextEdit)b).TextChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty EndIconProperty = BP.Of<TextEdit, ImageSource>(nameof(EndIcon));
        public static readonly BindableProperty IsEndIconVisibleProperty = BP.Of<TextEdit, bool>(nameof(IsEndIconVisible), true);
        public static readonly BindableProperty TextHorizontalAlignmentProperty = BP.Of<TextEdit, TextAlignment>(nameof(TextHorizontalAlignment));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Of<TextEdit, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty EditorAlignmentProperty = BP.Of<TextEdit, TextAlignment>(nameof(EditorAlignment));
        public static readonly BindableProperty IsReadOnlyProperty = BP.Of<TextEdit, bool>(nameof(IsReadOnly));
        public static readonly BindableProperty ClearIconVisibilityProperty = BP.Of<TextEdit, IconVisibility>(nameof(ClearIconVisibility));
        public static readonly BindableProperty KeyboardProperty = BP.Of<TextEdit, Keyboard>(nameof(Keyboard), Keyboard.Default);
        public static readonly BindableProperty FontAttributesProperty = BP.Of<TextEdit, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty MinHeightRequestProperty = BP.Of<TextEdit, double>(nameof(MinHeightRequest), -1d);
        public static readonly BindableProperty CompletedCommandParameterProperty = BP.Of<TextEdit, object>(nameof(CompletedCommandParameter));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ImageSource EndIcon { get => (ImageSource)GetValue(EndIconProperty); set => SetValue(EndIconProperty, value); }
        public bool IsEndIconVisible { get => (bool)GetValue(IsEndIconVisibleProperty); set => SetValue(IsEndIconVisibleProperty, value); }
        public TextAlignment TextHorizontalAlignment { get => (TextAlignment)GetValue(TextHorizontalAlignmentProperty); set => SetValue(TextHorizontalAlignmentProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment EditorAlignment { get => (TextAlignment)GetValue(EditorAlignmentProperty); set => SetValue(EditorAlignmentProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public double MinHeightRequest { get => (double)GetValue(MinHeightRequestProperty); set => SetValue(MinHeightRequestProperty, value); }
        public object CompletedCommandParameter { get => GetValue(CompletedCommandParameterProperty); set => SetValue(CompletedCommandParameterProperty, value); }

        public event EventHandler Completed;
        public event EventHandler EndIconClicked;
        public event EventHandler TextChanged;

        /// <summary>Selects the whole text: this becomes the focused edit and its text stays.</summary>
        public void SelectAll() => Focus();

        /// <summary>The Enter key in this edit (device stand-in).</summary>
        public void RaiseCompleted() => Completed?.Invoke(this, EventArgs.Empty);

        /// <summary>A touch on the end icon (device stand-in).</summary>
        public void RaiseEndIconClicked() => EndIconClicked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// PasswordEdit adds nothing to TextEdit in this stub, so its Text is held exactly as typed.
    /// The library's password editor masks the characters it shows.
    /// </summary>
    public class PasswordEdit : TextEdit { }

    public class ComboBoxEdit : EditorFrameView
    {
        public static readonly BindableProperty ItemsSourceProperty = BP.Of<ComboBoxEdit, object>(nameof(ItemsSource),
            changed: (b, o, n) => ((ComboBoxEdit)b).OnItemsSourceChanged(o, n));
        public static readonly BindableProperty SelectedItemProperty = BP.Of<ComboBoxEdit, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (b, o, n) => ((ComboBoxEdit)b).Select(n));
        public static readonly BindableProperty SelectedIndexProperty = BP.Of<ComboBoxEdit, int>(nameof(SelectedIndex), -1, BindingMode.TwoWay,
            (b, o, n) => { var c = (ComboBoxEdit)b; var l = c.ItemList(); c.Select((int)n >= 0 && (int)n < l.Count ? l[(int)n] : null); });
        public static readonly BindableProperty SelectedValueProperty = BP.Of<ComboBoxEdit, object>(nameof(SelectedValue), null, BindingMode.TwoWay,
            (b, o, n) => { var c = (ComboBoxEdit)b; c.Select(n == null ? null : c.ItemList().FirstOrDefault(i => Equals(c.ValueOf(i), n))); });
        public static readonly BindableProperty DisplayMemberProperty = BP.Of<ComboBoxEdit, string>(nameof(DisplayMember), changed: (b, o, n) => ((ComboBoxEdit)b).Resync());
        public static readonly BindableProperty ValueMemberProperty = BP.Of<ComboBoxEdit, string>(nameof(ValueMember), changed: (b, o, n) => ((ComboBoxEdit)b).Resync());
        public static readonly BindableProperty ItemDisplayMemberProperty = BP.Of<ComboBoxEdit, string>(nameof(ItemDisplayMember), changed: (b, o, n) => ((ComboBoxEdit)b).Resync());
        public static readonly BindableProperty ItemValueMemberProperty = BP.Of<ComboBoxEdit, string>(nameof(ItemValueMember), changed: (b, o, n) => ((ComboBoxEdit)b).Resync());
        public static readonly BindableProperty MaxDropDownItemCountProperty = BP.Of<ComboBoxEdit, int>(nameof(MaxDropDownItemCount), 5);

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public string ValueMember { get => (string)GetValue(ValueMemberProperty); set => SetValue(ValueMemberProperty, value); }
        public string ItemDisplayMember { get => (string)GetValue(ItemDisplayMemberProperty); set => SetValue(ItemDisplayMemberProperty, value); }
        public string ItemValueMember { get => (string)GetValue(ItemValueMemberProperty); set => SetValue(ItemValueMemberProperty, value); }
        public int MaxDropDownItemCount { get => (int)GetValue(MaxDropDownItemCountProperty); set => SetValue(MaxDropDownItemCountProperty, value); }

        /// <summary>Items used when ItemsSource is null.</summary>
        public IList Items { get; }

        /// <summary>Text shown for the selected item; "" when nothing is selected.</summary>
        public string DisplayText { get; private set; } = "";

        public event EventHandler SelectionChanged;

        bool syncing;
        object selItem;
        int selIndex = -1;

        public ComboBoxEdit()
        {
            var items = new System.Collections.ObjectModel.ObservableCollection<object>();
            items.CollectionChanged += (s, e) => { if (ItemsSource == null) Resync(); };
            Items = items;
        }

        /// <summary>The items offered, in order (ItemsSource, else Items).</summary>
        public IList<object> ItemList() => (ItemsSource as IEnumerable ?? Items).Cast<object>().ToList();

        /// <summary>The text an item shows in the list.</summary>
        public string DisplayOf(object item) => item == null ? "" : (string.IsNullOrEmpty(DisplayMember ?? ItemDisplayMember) ? item : Member(item, DisplayMember ?? ItemDisplayMember))?.ToString() ?? "";

        object ValueOf(object item) => string.IsNullOrEmpty(ValueMember ?? ItemValueMember) ? item : Member(item, ValueMember ?? ItemValueMember);

        static object Member(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name)) return null;
            if (item is System.Data.DataRow row) return row.Table.Columns.Contains(name) ? row[name] : null;
            return item.GetType().GetProperty(name)?.GetValue(item);
        }

        void OnItemsSourceChanged(object oldSource, object newSource)
        {
            if (oldSource is INotifyCollectionChanged o) o.CollectionChanged -= SourceChanged;
            if (newSource is INotifyCollectionChanged n) n.CollectionChanged += SourceChanged;
            Resync();
        }

        void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Resync();

        void Resync() => Select(selItem);

        /// <summary>Makes SelectedItem, SelectedIndex, SelectedValue and DisplayText agree on one item (or none);
        /// raises SelectionChanged when that item changes. A value equal to an item (e.g. the same string) selects that item.</summary>
        void Select(object wanted)
        {
            if (syncing) return;
            var list = ItemList();
            int index = wanted == null ? -1 : list.IndexOf(wanted);
            object item = index >= 0 ? list[index] : null;
            bool changed = !Equals(item, selItem) || index != selIndex;
            selItem = item; selIndex = index;
            syncing = true;
            try
            {
                SelectedItem = item;
                SelectedIndex = index;
                SelectedValue = ValueOf(item);
                string text = DisplayOf(item);
                if (text != DisplayText) { DisplayText = text; OnPropertyChanged(nameof(DisplayText)); }
            }
            finally { syncing = false; }
            if (changed) SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SimpleButton : View
    {
        public static readonly BindableProperty TextProperty = BP.Of<SimpleButton, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BP.Of<SimpleButton, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Of<SimpleButton, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty IconProperty = BP.Of<SimpleButton, ImageSource>(nameof(Icon));
        public static readonly BindableProperty IconColorProperty = BP.Of<SimpleButton, Color>(nameof(IconColor), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BP.Of<SimpleButton, CornerRadius>(nameof(CornerRadius));
        public static readonly BindableProperty PaddingProperty = BP.Of<SimpleButton, Thickness>(nameof(Padding));
        public static readonly BindableProperty DisabledBackgroundColorProperty = BP.Of<SimpleButton, Color>(nameof(DisabledBackgroundColor), Color.Default);
        public static readonly BindableProperty GlyphProperty = BP.Of<SimpleButton, string>(nameof(Glyph));
        public static readonly BindableProperty BorderRadiusProperty = BP.Of<SimpleButton, double>(nameof(BorderRadius));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
        public string Glyph { get => (string)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public double BorderRadius { get => (double)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }

        public event EventHandler Clicked;

        /// <summary>A touch on the button (device stand-in); a disabled button ignores it.</summary>
        public void RaiseClicked()
        {
            if (IsEnabled) Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CheckEdit : View
    {
        public static readonly BindableProperty IsCheckedProperty = BP.Of<CheckEdit, bool?>(nameof(IsChecked), false, BindingMode.TwoWay,
            (b, o, n) => ((CheckEdit)b).CheckedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty LabelProperty = BP.Of<CheckEdit, string>(nameof(Label));
        public static readonly BindableProperty LabelColorProperty = BP.Of<CheckEdit, Color>(nameof(LabelColor), Color.Default);
        public static readonly BindableProperty LabelFontSizeProperty = BP.Of<CheckEdit, double>(nameof(LabelFontSize), 14d);
        public static readonly BindableProperty LabelVerticalAlignmentProperty = BP.Of<CheckEdit, TextAlignment>(nameof(LabelVerticalAlignment), TextAlignment.Center);
        public static readonly BindableProperty CheckedCheckBoxColorProperty = BP.Of<CheckEdit, Color>(nameof(CheckedCheckBoxColor), Color.Default);

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public double LabelFontSize { get => (double)GetValue(LabelFontSizeProperty); set => SetValue(LabelFontSizeProperty, value); }
        public TextAlignment LabelVerticalAlignment { get => (TextAlignment)GetValue(LabelVerticalAlignmentProperty); set => SetValue(LabelVerticalAlignmentProperty, value); }
        public Color CheckedCheckBoxColor { get => (Color)GetValue(CheckedCheckBoxColorProperty); set => SetValue(CheckedCheckBoxColorProperty, value); }

        /// <summary>Raised whenever IsChecked changes (by touch, code or binding).</summary>
        public event EventHandler CheckedChanged;
    }

    public class DateEdit : EditorFrameView
    {
        public static readonly BindableProperty DateProperty = BP.Of<DateEdit, DateTime?>(nameof(Date), null, BindingMode.TwoWay,
            (b, o, n) => ((DateEdit)b).DateChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty DisplayFormatProperty = BP.Of<DateEdit, string>(nameof(DisplayFormat));

        public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }

        public event EventHandler DateChanged;
    }
}

namespace DevExpress.XamarinForms.Navigation
{
    /// <summary>
    /// This Init is also empty in this stub, unlike the library's navigation Initializer.Init,
    /// which sets up its navigation controls before use.
    /// </summary>
    public static class Initializer { public static void Init() { } }
}

// Namespaces TELROTRA imports without using a type of theirs; each needs one type to exist.
namespace DevExpress.XamarinForms.Core.Editors.Helpers { internal static class CoreEditorsHelpersNamespaceMarker { } }
namespace DevExpress.XamarinForms.Internal { internal static class InternalNamespaceMarker { } }
namespace DevExpress.XamarinForms.Editors.Popup { internal static class EditorsPopupNamespaceMarker { } }
namespace DevExpress.XamarinForms.DataForm { internal static class DataFormNamespaceMarker { } }
namespace DevExpress.Utils { internal static class UtilsNamespaceMarker { } }
namespace DevExpress.Data.Filtering { internal static class FilteringNamespaceMarker { } }
