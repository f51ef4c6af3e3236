/*
 * Builds the MD1080_1 page in code: a header with back and menu buttons and two title labels, then
 * a scrolling body with a warehouse combo box, a search button, a location scan field beside its
 * name, item and quantity fields, an eight-column read-only grid, and return and save buttons.
 * Controls are kept in fields so the handlers wired here, defined in the other part of this
 * partial class, can read and update them.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Effects;
using TELROTRA.Resx;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MD
{
    public partial class MD1080_1 : ContentPage
    {
        private Label TITLE;
        private Label WH_TITLE;
        private ComboBoxEdit WH_CD;
        /// <summary>
        /// Shares body row 2 with LOC_NM, in column 0 of a two-column grid; its scan icon shows
        /// only when the EnableCamera resource is true.
        /// </summary>
        private TextEdit LOC_CD;
        private TextEdit LOC_NM;
        private TextEdit ITEMCD;
        /// <summary>
        /// Built by CreateReadOnlyEdit and then made editable, so it keeps that helper's hidden
        /// clear icon while accepting input.
        /// </summary>
        private TextEdit OUT_QTY;
        private TextEdit USE_QTY;
        /// <summary>
        /// ITEMCD and LOTNO columns get wider minimum widths, 200 and 250, than the other six at
        /// 100.
        /// </summary>
        private DataGridView TABLE;

        public MD1080_1()
        {
            // The constructor does nothing else; the control tree and all event wiring come from
            // InitializeComponent.
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is absent from the application resources or holds another type, since
        /// the indexer result is cast directly.
        /// </summary>
        private static T GetResource<T>(string _key)
        {
            return (T)Application.Current.Resources[_key];
        }

        /// <summary>
        /// Builds the whole page in code. Each field is assigned before its event is wired, and the
        /// body grid has eight fixed 50-unit rows, so row indices 0–7 must match the SetRow calls.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = GetResource<Color>("AppBackgroundColor");

            var _rootGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            _rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            _rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var _headerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(_headerGrid, 0);
            _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var _backButton = new SimpleButton
            {
                Padding = new Thickness(0, 18, 0, 18),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = new CornerRadius(0),
                Icon = ImageSource.FromFile("back"),
                IconColor = Color.Black
            };
            Grid.SetColumn(_backButton, 0);
            _backButton.Clicked += BackButton_Clicked;
            _headerGrid.Children.Add(_backButton);

            TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(TITLE, 1);
            _headerGrid.Children.Add(TITLE);

            WH_TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(WH_TITLE, 2);
            _headerGrid.Children.Add(WH_TITLE);

            var _menuButton = new SimpleButton
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = new CornerRadius(0),
                Icon = ImageSource.FromFile("menu"),
                IconColor = Color.Black
            };
            Grid.SetColumn(_menuButton, 3);
            _menuButton.Clicked += Menu_Clicked;
            _headerGrid.Children.Add(_menuButton);

            _rootGrid.Children.Add(_headerGrid);

            // Body
            var _scrollView = new ScrollView();
            Grid.SetRow(_scrollView, 1);

            var _bodyGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            for (int _row = 0; _row < 8; _row++)
            {
                _bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            }

            WH_CD = new ComboBoxEdit
            {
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
            Grid.SetRow(WH_CD, 0);
            WH_CD.SelectionChanged += WH_CD_SelectionChanged;
            _bodyGrid.Children.Add(WH_CD);

            var _searchButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.SEARCH,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetRow(_searchButton, 1);
            _searchButton.Clicked += Search_Clicked;
            _bodyGrid.Children.Add(_searchButton);

            var _locationGrid = new Grid();
            Grid.SetRow(_locationGrid, 2);
            _locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            LOC_CD = new TextEdit
            {
                Text = "",
                Prefix = AppResources.LOC_Label,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                BackgroundColor = GetResource<Color>("ScanBackground"),
                EndIcon = ImageSource.FromFile("scan"),
                IsEndIconVisible = GetResource<bool>("EnableCamera")
            };
            Grid.SetColumn(LOC_CD, 0);
            LOC_CD.Completed += LOC_CD_Completed;
            LOC_CD.EndIconClicked += Scanner_Clicked;
            LOC_CD.Effects.Add(new NoKeyboardEffect());
            _locationGrid.Children.Add(LOC_CD);

            LOC_NM = CreateReadOnlyEdit(AppResources.LOC_NM);
            Grid.SetColumn(LOC_NM, 1);
            _locationGrid.Children.Add(LOC_NM);

            _bodyGrid.Children.Add(_locationGrid);

            ITEMCD = CreateReadOnlyEdit(AppResources.ITEMCD);
            Grid.SetRow(ITEMCD, 3);
            _bodyGrid.Children.Add(ITEMCD);

            OUT_QTY = CreateReadOnlyEdit(AppResources.OUTQTY);
            OUT_QTY.IsReadOnly = false;
            Grid.SetRow(OUT_QTY, 4);
            _bodyGrid.Children.Add(OUT_QTY);

            USE_QTY = CreateReadOnlyEdit(AppResources.USEQTY);
            USE_QTY.IsReadOnly = false;
            Grid.SetRow(USE_QTY, 5);
            _bodyGrid.Children.Add(USE_QTY);

            // Table
            var _tableGrid = new Grid();
            Grid.SetRow(_tableGrid, 6);

            TABLE = new DataGridView
            {
                AllowSort = false,
                IsColumnHeaderVisible = true,
                BorderThickness = new Thickness(2),
                BorderColor = GetResource<Color>("CommonColor")
            };
            TABLE.Tap += TABLE_Selected;
            TABLE.ColumnHeaderStyle = new ColumnHeaderStyle
            {
                BackgroundColor = GetResource<Color>("TableHeaderColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                BottomBorderColor = GetResource<Color>("CommonColor"),
                FontSize = 14,
                FontColor = Color.Black,
                HorizontalLineThickness = 2,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 10, 0, 7)
            };
            TABLE.CellStyle = new CellStyle
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                Padding = new Thickness(10, 13, 10, 13),
                SelectionColor = GetResource<Color>("ScanBackground"),
                SelectionFontColor = Color.Black
            };
            TABLE.Columns.Add(CreateColumn("ITEMCD", AppResources.ITEMCD, 200));
            TABLE.Columns.Add(CreateColumn("ITEM_NAME", AppResources.ITEMNAME, 100));
            TABLE.Columns.Add(CreateColumn("SPEC", AppResources.SPEC, 100));
            TABLE.Columns.Add(CreateColumn("LOC_NM", AppResources.LOCATION, 100));
            TABLE.Columns.Add(CreateColumn("OUT_QTY", AppResources.OUTQTY, 100));
            TABLE.Columns.Add(CreateColumn("USE_QTY", AppResources.STOCK_QTY, 100));
            TABLE.Columns.Add(CreateColumn("LOTNO", AppResources.LOTNO, 250));
            TABLE.Columns.Add(CreateColumn("LOTNO_SEQ", AppResources.LOTNO_SEQ, 100));
            _tableGrid.Children.Add(TABLE);

            _bodyGrid.Children.Add(_tableGrid);

            // Buttons
            var _buttonGrid = new Grid { VerticalOptions = LayoutOptions.End };
            Grid.SetRow(_buttonGrid, 7);
            _buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var _returnButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.RETURN,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetColumn(_returnButton, 0);
            _returnButton.Clicked += Return_Clicked;
            _buttonGrid.Children.Add(_returnButton);

            var _saveButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.Save,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetColumn(_saveButton, 1);
            _saveButton.Clicked += Save_Clicked;
            _buttonGrid.Children.Add(_saveButton);

            _bodyGrid.Children.Add(_buttonGrid);

            _scrollView.Content = _bodyGrid;
            _rootGrid.Children.Add(_scrollView);

            Content = _rootGrid;
        }

        /// <summary>
        /// Display-only field: the user cannot edit it and no clear icon is shown.
        /// </summary>
        private static TextEdit CreateReadOnlyEdit(string _prefix)
        {
            return new TextEdit
            {
                Text = "",
                Prefix = _prefix,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                IsReadOnly = true,
                ClearIconVisibility = IconVisibility.Never
            };
        }

        /// <summary>
        /// FieldName must match a property on the row objects bound to TABLE, or that column stays
        /// empty.
        /// </summary>
        private static TextColumn CreateColumn(string _fieldName, string _caption, double _minWidth)
        {
            return new TextColumn
            {
                FieldName = _fieldName,
                Caption = _caption,
                IsReadOnly = true,
                MinWidth = _minWidth,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            };
        }
    }
}
