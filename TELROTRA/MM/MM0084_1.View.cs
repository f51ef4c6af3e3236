/*
 * Builds this page entirely in code: a header with back and menu buttons, two scan fields for
 * location and barcode, a read-only location name, a numeric quantity entry with Save, a
 * three-column read-only grid, and a footer with Confirm and a read-only count. Colors and the
 * camera flag come from application resources, so those keys must exist before the page is
 * created. The handlers are attached while the page is built, so none of them can fire until the
 * constructor returns.
 */
using Xamarin.Forms;
using TELROTRA.Resx;
using TELROTRA.Data;
using TELROTRA.Effects;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using TELROTRA.POPUP;

namespace TELROTRA.MM
{
    public partial class MM0084_1 : ContentPage
    {
        private Label TITLE;
        private Label WH_TITLE;
        /// <summary>
        /// LOC_CD and LOTNO take scanner input, and NoKeyboardEffect suppresses the soft keyboard
        /// on them; their camera icon shows only when the EnableCamera resource is true.
        /// </summary>
        private TextEdit LOC_CD;
        private TextEdit LOC_NM;
        private TextEdit LOTNO;
        private TextEdit QTY;
        private DataGridView TABLE;
        private TextEdit COUNT;

        public MM0084_1()
        {
            // Must run first, since it assigns every named field and attaches every handler.
            InitializeComponent();

            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
        }

        /// <summary>
        /// Looks up an app-level resource and casts it to T. A missing key or a value of another
        /// type throws rather than returning a default.
        /// </summary>
        private static T AppResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Gives every field the same look. Callers add row placement, read-only state and scan
        /// handlers afterwards.
        /// </summary>
        private static TextEdit CreateTextEdit(string prefix)
        {
            return new TextEdit
            {
                Text = "",
                Prefix = prefix,
                AffixColor = AppResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = AppResource<Color>("CommonColor"),
                BorderColor = AppResource<Color>("CommonColor")
            };
        }

        /// <summary>
        /// Builds the page in code. Body rows 0–4 are fixed 50-unit fields and Save, row 5
        /// stretches for the list, and row 6 holds Confirm and the count. The named fields are
        /// assigned here, so handlers must not run first.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            BackgroundColor = AppResource<Color>("AppBackgroundColor");

            var root = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header bar
            var header = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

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
            header.Children.Add(backButton);

            TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(TITLE, 1);
            header.Children.Add(TITLE);

            WH_TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(WH_TITLE, 2);
            header.Children.Add(WH_TITLE);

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
            header.Children.Add(menuButton);

            root.Children.Add(header);

            // Body
            var scroll = new ScrollView();
            Grid.SetRow(scroll, 1);

            var body = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            for (int i = 0; i < 5; i++)
            {
                body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            }
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            LOC_CD = CreateTextEdit(AppResources.LOC_Label);
            Grid.SetRow(LOC_CD, 0);
            LOC_CD.BackgroundColor = AppResource<Color>("ScanBackground");
            LOC_CD.Completed += LOC_Completed;
            LOC_CD.EndIcon = ImageSource.FromFile("scan");
            LOC_CD.EndIconClicked += Scanner_Clicked;
            LOC_CD.IsEndIconVisible = AppResource<bool>("EnableCamera");
            LOC_CD.Effects.Add(new NoKeyboardEffect());
            body.Children.Add(LOC_CD);

            LOC_NM = CreateTextEdit(AppResources.LOC_NM);
            Grid.SetRow(LOC_NM, 1);
            LOC_NM.IsReadOnly = true;
            LOC_NM.ClearIconVisibility = IconVisibility.Never;
            body.Children.Add(LOC_NM);

            LOTNO = CreateTextEdit(AppResources.BCD);
            Grid.SetRow(LOTNO, 2);
            LOTNO.BackgroundColor = AppResource<Color>("ScanBackground");
            LOTNO.Completed += LOTNO_Completed;
            LOTNO.EndIcon = ImageSource.FromFile("scan");
            LOTNO.EndIconClicked += Scanner_Clicked;
            LOTNO.IsEndIconVisible = AppResource<bool>("EnableCamera");
            LOTNO.Effects.Add(new NoKeyboardEffect());
            body.Children.Add(LOTNO);

            QTY = CreateTextEdit(AppResources.QTY);
            Grid.SetRow(QTY, 3);
            QTY.Keyboard = Keyboard.Numeric;
            QTY.ClearIconVisibility = IconVisibility.Never;
            body.Children.Add(QTY);

            var saveButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.Save,
                BackgroundColor = AppResource<Color>("MenuButtonColor"),
                TextColor = AppResource<Color>("MenuTextColor")
            };
            Grid.SetRow(saveButton, 4);
            saveButton.Clicked += SAVE_Clicked;
            body.Children.Add(saveButton);

            // Entry list
            var tableGrid = new Grid();
            Grid.SetRow(tableGrid, 5);

            TABLE = new DataGridView
            {
                AllowSort = false,
                IsColumnHeaderVisible = true,
                BorderThickness = new Thickness(2),
                BorderColor = AppResource<Color>("CommonColor"),
                ColumnHeaderStyle = new ColumnHeaderStyle
                {
                    BackgroundColor = AppResource<Color>("TableHeaderColor"),
                    BorderColor = AppResource<Color>("CommonColor"),
                    BottomBorderColor = AppResource<Color>("CommonColor"),
                    FontSize = 14,
                    FontColor = Color.Black,
                    HorizontalLineThickness = 2,
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(0, 10, 0, 7)
                },
                CellStyle = new CellStyle
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15,
                    Padding = new Thickness(10, 13, 10, 13),
                    SelectionColor = AppResource<Color>("ScanBackground"),
                    SelectionFontColor = Color.Black
                }
            };
            TABLE.Columns.Add(new TextColumn
            {
                FieldName = "ITEMCD",
                Caption = AppResources.ITEMCD,
                IsReadOnly = true,
                MinWidth = 200,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            TABLE.Columns.Add(new TextColumn
            {
                FieldName = "LOTNO",
                Caption = AppResources.LOTNO,
                IsReadOnly = true,
                MinWidth = 250,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            TABLE.Columns.Add(new TextColumn
            {
                FieldName = "QTY",
                Caption = AppResources.QTY,
                IsReadOnly = true,
                MinWidth = 100,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            tableGrid.Children.Add(TABLE);
            TABLE.Tap += TABLE_Selected;
            body.Children.Add(tableGrid);

            // Footer
            var footer = new Grid();
            Grid.SetRow(footer, 6);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var confirmButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.CONFIRM,
                BackgroundColor = AppResource<Color>("MenuButtonColor"),
                TextColor = AppResource<Color>("MenuTextColor")
            };
            Grid.SetColumn(confirmButton, 0);
            confirmButton.Clicked += CONFIRM_Clicked;
            footer.Children.Add(confirmButton);

            COUNT = CreateTextEdit(AppResources.COUNT);
            Grid.SetColumn(COUNT, 1);
            COUNT.IsReadOnly = true;
            COUNT.ClearIconVisibility = IconVisibility.Never;
            footer.Children.Add(COUNT);

            body.Children.Add(footer);

            scroll.Content = body;
            root.Children.Add(scroll);

            Content = root;
        }
    }
}
