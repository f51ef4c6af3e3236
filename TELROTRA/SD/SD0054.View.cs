/*
 * Builds the SD0054 page in code: a header, a scrolling body with 45-unit rows and a star-height
 * table row, and a footer. PROC_DIV, the DONO scan field with an order button beside it at a 3:1
 * width split, read-only VEND_NAME and the LOTNO scan field fill rows 0 to 3. TABLE is styled here
 * but gets no columns. Captions come partly from Translate and partly from AppResources.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Controls;
using TELROTRA.Effects;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.SD
{
    //출하지시
    public partial class SD0054 : ContentPage
    {
        /// <summary>
        /// Control fields are assigned only in InitializeComponent; event handlers for these
        /// controls rely on it having run in the constructor.
        /// </summary>
        private Label TITLE;
        private Label WH_TITLE;
        private ComboBoxEdit PROC_DIV;
        private TextEdit DONO;
        private TextEdit VEND_NAME;
        private TextEdit LOTNO;
        /// <summary>
        /// Sorting and cascade updates are turned off here.
        /// </summary>
        private DataGridView TABLE;
        private CheckEdit CHECK_AUTO;
        private SimpleButton BUTTON_OK;
        private Label WORKTOTAL;

        private T GetResource<T>(string key)
        {
            // Page-level resources take precedence; a key missing from both throws from the
            // application dictionary, and a value of another type throws on the cast.
            if (Resources != null && Resources.TryGetValue(key, out object localValue))
                return (T)localValue;
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // The result is cast to string, so a key that yields another type throws here.
            IMarkupExtension extension = new TranslateExtension { Text = key };
            // ProvideValue gets a null service provider, so the extension must not need one.
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// Every resource read here goes through GetResource, so page-level resources can override
        /// application ones.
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

            // Header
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
                Icon = "back",
                IconColor = Color.Black
            };
            Grid.SetColumn(backButton, 0);
            backButton.Clicked += BackButton_Clicked;
            headerGrid.Children.Add(backButton);

            TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(TITLE, 1);
            headerGrid.Children.Add(TITLE);

            WH_TITLE = new Label
            {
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
                Icon = "menu",
                IconColor = Color.Black
            };
            Grid.SetColumn(menuButton, 3);
            menuButton.Clicked += Menu_Clicked;
            headerGrid.Children.Add(menuButton);

            rootGrid.Children.Add(headerGrid);

            // Body
            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var bodyGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            PROC_DIV = new ComboBoxEdit();
            Grid.SetRow(PROC_DIV, 0);
            PROC_DIV.Prefix = Translate("WORK_DIV");
            PROC_DIV.AffixColor = GetResource<Color>("CommonColor");
            PROC_DIV.AffixFontSize = 16;
            PROC_DIV.TextFontSize = 16;
            PROC_DIV.AffixIndent = 10;
            PROC_DIV.BorderThickness = 1;
            PROC_DIV.CornerRadius = new CornerRadius(10);
            PROC_DIV.HorizontalOptions = LayoutOptions.FillAndExpand;
            PROC_DIV.FocusedBorderColor = GetResource<Color>("CommonColor");
            PROC_DIV.BorderColor = GetResource<Color>("CommonColor");
            bodyGrid.Children.Add(PROC_DIV);

            var orderGrid = new Grid();
            Grid.SetRow(orderGrid, 1);
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            DONO = new TextEdit();
            Grid.SetColumn(DONO, 0);
            DONO.Text = "";
            DONO.Prefix = Translate("ORDER");
            DONO.AffixColor = GetResource<Color>("CommonColor");
            DONO.AffixFontSize = 16;
            DONO.TextFontSize = 16;
            DONO.AffixIndent = 10;
            DONO.BorderThickness = 1;
            DONO.CornerRadius = new CornerRadius(10);
            DONO.HorizontalOptions = LayoutOptions.FillAndExpand;
            DONO.FocusedBorderColor = GetResource<Color>("CommonColor");
            DONO.BorderColor = GetResource<Color>("CommonColor");
            DONO.BackgroundColor = GetResource<Color>("ScanBackground");
            DONO.Completed += DONO_Completed;
            DONO.EndIcon = "scan";
            DONO.EndIconClicked += Scanner_Clicked;
            DONO.IsEndIconVisible = GetResource<bool>("EnableCamera");
            DONO.Effects.Add(new NoKeyboardEffect());
            orderGrid.Children.Add(DONO);

            var orderButton = new SimpleButton();
            Grid.SetColumn(orderButton, 1);
            orderButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            orderButton.Clicked += ORDER_Clicked;
            orderButton.CornerRadius = new CornerRadius(10);
            orderButton.Text = Translate("ORDER");
            orderButton.BackgroundColor = GetResource<Color>("MenuButtonColor");
            orderButton.TextColor = GetResource<Color>("MenuTextColor");
            orderGrid.Children.Add(orderButton);

            bodyGrid.Children.Add(orderGrid);

            VEND_NAME = new TextEdit();
            Grid.SetRow(VEND_NAME, 2);
            VEND_NAME.Text = "";
            VEND_NAME.Prefix = AppResources.VEND_NAME;
            VEND_NAME.AffixColor = GetResource<Color>("CommonColor");
            VEND_NAME.AffixFontSize = 16;
            VEND_NAME.TextFontSize = 16;
            VEND_NAME.AffixIndent = 10;
            VEND_NAME.BorderThickness = 1;
            VEND_NAME.CornerRadius = new CornerRadius(10);
            VEND_NAME.HorizontalOptions = LayoutOptions.FillAndExpand;
            VEND_NAME.FocusedBorderColor = GetResource<Color>("CommonColor");
            VEND_NAME.BorderColor = GetResource<Color>("CommonColor");
            VEND_NAME.IsReadOnly = true;
            VEND_NAME.ClearIconVisibility = IconVisibility.Auto;
            bodyGrid.Children.Add(VEND_NAME);

            LOTNO = new TextEdit();
            Grid.SetRow(LOTNO, 3);
            LOTNO.Text = "";
            LOTNO.Prefix = AppResources.BCD;
            LOTNO.AffixColor = GetResource<Color>("CommonColor");
            LOTNO.AffixFontSize = 16;
            LOTNO.TextFontSize = 16;
            LOTNO.AffixIndent = 10;
            LOTNO.BorderThickness = 1;
            LOTNO.CornerRadius = new CornerRadius(10);
            LOTNO.HorizontalOptions = LayoutOptions.FillAndExpand;
            LOTNO.FocusedBorderColor = GetResource<Color>("CommonColor");
            LOTNO.BorderColor = GetResource<Color>("CommonColor");
            LOTNO.BackgroundColor = GetResource<Color>("ScanBackground");
            LOTNO.Completed += LOTNO_Completed;
            LOTNO.EndIcon = "scan";
            LOTNO.EndIconClicked += Scanner_Clicked;
            LOTNO.IsEndIconVisible = GetResource<bool>("EnableCamera");
            LOTNO.Effects.Add(new NoKeyboardEffect());
            bodyGrid.Children.Add(LOTNO);

            var tableGrid = new Grid();
            Grid.SetRow(tableGrid, 4);

            TABLE = new DataGridView
            {
                AllowSort = false,
                IsColumnHeaderVisible = true,
                BorderThickness = new Thickness(2)
            };
            TABLE.BorderColor = GetResource<Color>("CommonColor");
            TABLE.AllowCascadeUpdate = false;

            var headerStyle = new ColumnHeaderStyle();
            headerStyle.BackgroundColor = GetResource<Color>("TableHeaderColor");
            headerStyle.BorderColor = GetResource<Color>("CommonColor");
            headerStyle.BottomBorderColor = GetResource<Color>("CommonColor");
            headerStyle.FontSize = 14;
            headerStyle.FontColor = Color.Black;
            headerStyle.HorizontalLineThickness = 2;
            headerStyle.FontAttributes = FontAttributes.Bold;
            headerStyle.Padding = new Thickness(10, 10, 0, 7);
            TABLE.ColumnHeaderStyle = headerStyle;

            var cellStyle = new CellStyle();
            cellStyle.FontAttributes = FontAttributes.Bold;
            cellStyle.FontSize = 15;
            cellStyle.Padding = new Thickness(10, 13, 10, 13);
            cellStyle.SelectionColor = GetResource<Color>("ScanBackground");
            cellStyle.SelectionFontColor = Color.Black;
            TABLE.CellStyle = cellStyle;

            tableGrid.Children.Add(TABLE);
            bodyGrid.Children.Add(tableGrid);

            // Footer
            var footerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerGrid, 5);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            CHECK_AUTO = new CheckEdit();
            Grid.SetColumn(CHECK_AUTO, 0);
            CHECK_AUTO.Label = Translate("AUTO");
            CHECK_AUTO.LabelColor = GetResource<Color>("CommonColor");
            CHECK_AUTO.IsChecked = true;
            CHECK_AUTO.CheckedCheckBoxColor = GetResource<Color>("CommonColor");
            CHECK_AUTO.CheckedChanged += CHECK_AUTO_CheckedChanged;
            footerGrid.Children.Add(CHECK_AUTO);

            BUTTON_OK = new SimpleButton();
            Grid.SetColumn(BUTTON_OK, 1);
            BUTTON_OK.Text = Translate("SAVE");
            BUTTON_OK.HorizontalOptions = LayoutOptions.FillAndExpand;
            BUTTON_OK.Clicked += BUTTON_OK_Clicked;
            BUTTON_OK.CornerRadius = new CornerRadius(10);
            BUTTON_OK.BackgroundColor = GetResource<Color>("MenuButtonColor");
            BUTTON_OK.TextColor = GetResource<Color>("MenuTextColor");

            var autoTrigger = new DataTrigger(typeof(SimpleButton))
            {
                Binding = new Binding("IsChecked", source: CHECK_AUTO),
                Value = true
            };
            autoTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            BUTTON_OK.Triggers.Add(autoTrigger);
            footerGrid.Children.Add(BUTTON_OK);

            WORKTOTAL = new Label
            {
                Text = "0",
                TextColor = Color.Black,
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(WORKTOTAL, 2);
            footerGrid.Children.Add(WORKTOTAL);
            var confirmButton = new SimpleButton { Text = AppResources.CONFIRM, CornerRadius = new CornerRadius(10) };
            confirmButton.Clicked += BUTTON_CONFIRM_Clicked;
            Grid.SetColumn(confirmButton, 3);
            footerGrid.Children.Add(confirmButton);

            bodyGrid.Children.Add(footerGrid);

            scrollView.Content = bodyGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }
    }
}
