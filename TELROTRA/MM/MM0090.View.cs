/*
 * Builds this page in code: a header, a warehouse combo box, location and barcode scan fields, a
 * four-column read-only grid, an Interface button, and read-only Total and Scan counters that both
 * start at "0".
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Effects;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;


namespace TELROTRA.MM
{

    public partial class MM0090 : ContentPage
    {


        #region 2. 로컬 변수 선언부
        Int64 index = 0;
        String selectEQUIP = "";
        String selectINVOICENO = "";
        String menuId;
        #endregion

        #region 4. 컨트롤 이벤트
        public async void PO_NOScanner_Clicked(object sender, EventArgs e)
        {
        }

        #endregion

        #region 5. Tap 이벤트
        #endregion

        #region 6. 그리드 이벤트

        #endregion

        #region 7. FTP 이벤트

        #endregion

        #region 8. 팝업창
        #endregion

        #region 9. 화면 구성

        Label TITLE;
        Label WH_TITLE;
        ComboBoxEdit WH_CD;
        TextEdit LOC_CD;
        TextEdit LOTNO;
        DataGridView TABLE;
        SimpleButton INTERFACE;
        TextEdit TOTAL;
        TextEdit SCAN;

        /// <summary>
        /// A missing key or a value of another type throws instead of returning a default.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Body rows 0–2 and 4–5 are fixed at 50 units, and row 3 stretches for the grid.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = GetResource<Color>("AppBackgroundColor");

            var root = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // 상단 타이틀 영역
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
                Icon = "back",
                IconColor = Color.Black
            };
            Grid.SetColumn(backButton, 0);
            backButton.Clicked += BackButton_Clicked;
            header.Children.Add(backButton);

            this.TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(this.TITLE, 1);
            header.Children.Add(this.TITLE);

            this.WH_TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(this.WH_TITLE, 2);
            header.Children.Add(this.WH_TITLE);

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
            header.Children.Add(menuButton);

            root.Children.Add(header);

            // 본문 영역
            var scroll = new ScrollView();
            Grid.SetRow(scroll, 1);

            var body = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // 창고
            this.WH_CD = new ComboBoxEdit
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
            Grid.SetRow(this.WH_CD, 0);
            body.Children.Add(this.WH_CD);

            // 위치
            this.LOC_CD = new TextEdit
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
                EndIcon = "scan",
                IsEndIconVisible = GetResource<bool>("EnableCamera")
            };
            Grid.SetRow(this.LOC_CD, 1);
            this.LOC_CD.Completed += LOCCD_Completed;
            this.LOC_CD.EndIconClicked += Scanner_Clicked;
            this.LOC_CD.Effects.Add(new NoKeyboardEffect());
            body.Children.Add(this.LOC_CD);

            // 바코드
            this.LOTNO = new TextEdit
            {
                Text = "",
                Prefix = AppResources.BCD,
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
                EndIcon = "scan",
                IsEndIconVisible = GetResource<bool>("EnableCamera")
            };
            Grid.SetRow(this.LOTNO, 2);
            this.LOTNO.Completed += LOTNO_Completed;
            this.LOTNO.EndIconClicked += Scanner_Clicked;
            this.LOTNO.Effects.Add(new NoKeyboardEffect());
            body.Children.Add(this.LOTNO);

            // 목록
            var tableGrid = new Grid();
            Grid.SetRow(tableGrid, 3);

            this.TABLE = new DataGridView
            {
                AllowSort = false,
                IsColumnHeaderVisible = true,
                BorderThickness = new Thickness(2),
                BorderColor = GetResource<Color>("CommonColor"),
                ColumnHeaderStyle = new ColumnHeaderStyle
                {
                    BackgroundColor = GetResource<Color>("TableHeaderColor"),
                    BorderColor = GetResource<Color>("CommonColor"),
                    BottomBorderColor = GetResource<Color>("CommonColor"),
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
                    SelectionColor = GetResource<Color>("ScanBackground"),
                    SelectionFontColor = Color.Black
                }
            };
            this.TABLE.Columns.Add(new TextColumn
            {
                FieldName = "CHK",
                Caption = AppResources.CHCEK,
                IsReadOnly = true,
                MinWidth = 80,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            this.TABLE.Columns.Add(new TextColumn
            {
                FieldName = "ITEMCD",
                Caption = AppResources.ITEMCD,
                IsReadOnly = true,
                MinWidth = 200,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            this.TABLE.Columns.Add(new TextColumn
            {
                FieldName = "QTY",
                Caption = AppResources.QTY,
                IsReadOnly = true,
                MinWidth = 100,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            this.TABLE.Columns.Add(new TextColumn
            {
                FieldName = "LOTNO",
                Caption = AppResources.LOTNO,
                IsReadOnly = true,
                MinWidth = 250,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
            tableGrid.Children.Add(this.TABLE);
            body.Children.Add(tableGrid);

            // 인터페이스
            this.INTERFACE = new SimpleButton
            {
                Text = AppResources.INTERFACE,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetRow(this.INTERFACE, 4);
            this.INTERFACE.Clicked += INTERFACE_Clicked;
            body.Children.Add(this.INTERFACE);

            // 합계 / 스캔 수량
            var countGrid = new Grid();
            Grid.SetRow(countGrid, 5);
            countGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            countGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            this.TOTAL = new TextEdit
            {
                Text = "0",
                Prefix = AppResources.TOTAL,
                TextColor = Color.Black,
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
                ClearIconVisibility = IconVisibility.Auto,
                TextHorizontalAlignment = TextAlignment.Center
            };
            Grid.SetColumn(this.TOTAL, 0);
            countGrid.Children.Add(this.TOTAL);

            this.SCAN = new TextEdit
            {
                Text = "0",
                Prefix = AppResources.SCAN,
                TextColor = Color.Black,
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
                ClearIconVisibility = IconVisibility.Auto,
                TextHorizontalAlignment = TextAlignment.Center
            };
            Grid.SetColumn(this.SCAN, 1);
            countGrid.Children.Add(this.SCAN);

            body.Children.Add(countGrid);

            scroll.Content = body;
            root.Children.Add(scroll);

            this.Content = root;
        }

        #endregion
    }
}
