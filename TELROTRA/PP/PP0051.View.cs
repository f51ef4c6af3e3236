/*
 * Builds the PP0051 page in code: a 50-unit header with back and menu buttons and two title labels
 * above a scrolling body of entry fields and a footer. LOTNO and LOC_CD take scanned input through
 * their Completed events or a scan end icon, which shows only when the EnableCamera resource is
 * true, and NoKeyboardEffect is attached to both. Every handler is wired while the controls are
 * built, so InitializeComponent must run before any of them can fire. BUTTON_OK carries a
 * DataTrigger bound to CHECK_AUTO.IsChecked that sets IsEnabled to false when the trigger value
 * matches.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Effects;
using TELROTRA.Resx;

namespace TELROTRA.PP
{
    public partial class PP0051 : ContentPage
    {
        private Label TITLE;
        private Label WH_TITLE;
        /// <summary>
        /// Scan field whose Completed and end-icon events both lead into page handlers.
        /// </summary>
        private TextEdit LOTNO;
        private TextEdit ITEMCD;
        private TextEdit ITEMNM;
        private TextEdit QTY;
        /// <summary>
        /// Only combo box on the page; it repeats the CreateTextEdit styling inline because it is
        /// not a TextEdit.
        /// </summary>
        private ComboBoxEdit WH_CD;
        private TextEdit LOC_CD;
        private TextEdit LOC_NM;
        /// <summary>
        /// Starts checked, so the trigger on BUTTON_OK is evaluated against true from the first
        /// layout.
        /// </summary>
        private CheckEdit CHECK_AUTO;
        private SimpleButton BUTTON_OK;
        private Label WORKTOTAL;

        /// <summary>
        /// Body rows 0 to 6 are fixed at 50 each; the footer sits in row 7, which has no definition
        /// and gets an added auto row.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = GetResource<Color>("AppBackgroundColor");

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var backButton = new SimpleButton
            {
                Padding = new Thickness(0, 18, 0, 18),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = new CornerRadius(0),
                Icon = ImageSource.FromFile("back"),
                IconColor = Color.Black
            };
            Grid.SetColumn(backButton, 0);
            backButton.Clicked += BackButton_Clicked;
            headerGrid.Children.Add(backButton);

            TITLE = new Label
            {
                StyleId = "TITLE",
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(TITLE, 1);
            headerGrid.Children.Add(TITLE);

            WH_TITLE = new Label
            {
                StyleId = "WH_TITLE",
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(WH_TITLE, 2);
            headerGrid.Children.Add(WH_TITLE);

            var menuButton = new SimpleButton
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = new CornerRadius(0),
                Icon = ImageSource.FromFile("menu"),
                IconColor = Color.Black
            };
            Grid.SetColumn(menuButton, 3);
            menuButton.Clicked += Menu_Clicked;
            headerGrid.Children.Add(menuButton);

            rootGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var bodyGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            for (int i = 0; i < 7; i++)
            {
                bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            }

            LOTNO = CreateTextEdit("LOTNO", 0, AppResources.BCD);
            LOTNO.BackgroundColor = GetResource<Color>("ScanBackground");
            LOTNO.Completed += LOTNO_Completed;
            LOTNO.EndIcon = ImageSource.FromFile("scan");
            LOTNO.EndIconClicked += Scanner_Clicked;
            LOTNO.IsEndIconVisible = GetResource<bool>("EnableCamera");
            LOTNO.Effects.Add(new NoKeyboardEffect());
            bodyGrid.Children.Add(LOTNO);

            ITEMCD = CreateTextEdit("ITEMCD", 1, AppResources.ITEMCD);
            ITEMCD.IsReadOnly = true;
            ITEMCD.ClearIconVisibility = IconVisibility.Never;
            bodyGrid.Children.Add(ITEMCD);

            ITEMNM = CreateTextEdit("ITEMNM", 2, AppResources.ITEMNAME);
            ITEMNM.IsReadOnly = true;
            ITEMNM.ClearIconVisibility = IconVisibility.Never;
            bodyGrid.Children.Add(ITEMNM);

            QTY = CreateTextEdit("QTY", 3, AppResources.QTY);
            QTY.IsReadOnly = true;
            QTY.ClearIconVisibility = IconVisibility.Never;
            bodyGrid.Children.Add(QTY);

            WH_CD = new ComboBoxEdit
            {
                StyleId = "WH_CD",
                Prefix = AppResources.WH_Label,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor")
            };
            Grid.SetRow(WH_CD, 4);
            WH_CD.SelectionChanged += WH_CD_SelectionChanged;
            bodyGrid.Children.Add(WH_CD);

            LOC_CD = CreateTextEdit("LOC_CD", 5, AppResources.LOC_Label);
            LOC_CD.BackgroundColor = GetResource<Color>("ScanBackground");
            LOC_CD.Completed += LOC_CD_Completed;
            LOC_CD.EndIcon = ImageSource.FromFile("scan");
            LOC_CD.EndIconClicked += Scanner_Clicked;
            LOC_CD.IsEndIconVisible = GetResource<bool>("EnableCamera");
            LOC_CD.Effects.Add(new NoKeyboardEffect());
            bodyGrid.Children.Add(LOC_CD);

            LOC_NM = CreateTextEdit("LOC_NM", 6, AppResources.LOC_NM);
            LOC_NM.IsReadOnly = true;
            LOC_NM.ClearIconVisibility = IconVisibility.Never;
            bodyGrid.Children.Add(LOC_NM);

            var footerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerGrid, 7);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            CHECK_AUTO = new CheckEdit
            {
                StyleId = "CHECK_AUTO",
                Label = AppResources.Auto,
                LabelColor = GetResource<Color>("CommonColor"),
                IsChecked = true,
                CheckedCheckBoxColor = GetResource<Color>("CommonColor")
            };
            Grid.SetColumn(CHECK_AUTO, 0);
            CHECK_AUTO.CheckedChanged += CHECK_AUTO_CheckedChanged;
            footerGrid.Children.Add(CHECK_AUTO);

            BUTTON_OK = new SimpleButton
            {
                StyleId = "BUTTON_OK",
                Text = AppResources.Save,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(BUTTON_OK, 1);
            BUTTON_OK.Clicked += BUTTON_OK_Clicked;
            BUTTON_OK.CornerRadius = new CornerRadius(10);
            BUTTON_OK.BackgroundColor = GetResource<Color>("MenuButtonColor");
            BUTTON_OK.TextColor = GetResource<Color>("MenuTextColor");

            var autoTrigger = new DataTrigger(typeof(SimpleButton))
            {
                Binding = new Binding("IsChecked", source: CHECK_AUTO),
                Value = "true"
            };
            autoTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            BUTTON_OK.Triggers.Add(autoTrigger);
            footerGrid.Children.Add(BUTTON_OK);

            WORKTOTAL = new Label
            {
                StyleId = "WORKTOTAL",
                Text = "0",
                TextColor = Color.Black,
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(WORKTOTAL, 2);
            footerGrid.Children.Add(WORKTOTAL);

            bodyGrid.Children.Add(footerGrid);

            scrollView.Content = bodyGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Only sets the row; the caller must add the result to the grid.
        /// </summary>
        private TextEdit CreateTextEdit(string name, int row, string prefix)
        {
            // Every TextEdit on the page shares this styling, so a change here reaches all of them
            // but not WH_CD.
            var edit = new TextEdit
            {
                StyleId = name,
                Text = "",
                Prefix = prefix,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor")
            };
            Grid.SetRow(edit, row);
            return edit;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key or a value of another type throws here, because unboxing null or a
            // mismatched object into a value type like Color or bool fails.
            return (T)Application.Current.Resources[key];
        }
    }
}
