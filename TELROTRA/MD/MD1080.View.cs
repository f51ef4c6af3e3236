/*
 * Builds the MD1080 page in code: a header with back and menu buttons and two title labels, then a
 * scrolling form of entry fields, an eight-column result grid and a three-button footer. Controls
 * are kept in fields so handlers in the other part of this partial class can read and fill them,
 * and each control's events are wired as it is created.
 */
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.DataGrid; // Data Grid
using TELROTRA.Resx;
using TELROTRA.Effects;

namespace TELROTRA.MD 
{
    public partial class MD1080 : ContentPage
    {

        string PROCDATE = string.Empty;
        string WORKID = string.Empty;
        ////////////////////////////////////////

        Label TITLE;
        Label WH_TITLE;
        TextEdit EQUIP_CD;
        /// <summary>
        /// Starts at the current date through a binding whose source is DateTime.Now read once at
        /// build time; each later change raises DATE_SelectionChanged.
        /// </summary>
        DateEdit PROC_DATE;
        TextEdit MOLD_NM;
        ComboBoxEdit DWTMCD;
        TextEdit S_TIME;
        TextEdit E_TIME;
        /// <summary>
        /// Sorting is off and every column is read-only; tapping a row raises TABLE_Selected.
        /// </summary>
        DataGridView TABLE;

        #region ▣ 0.화면부

        #region ◈ 화면 구성 : InitializeComponent
        /// <summary>
        /// The content grid has nine rows: seven 50-unit field rows, a 200-unit table row at index
        /// 7 and the button row at index 8, so the SetRow indices must match that order.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = GetResource<Color>("AppBackgroundColor");

            // 상단 헤더
            var backButton = new SimpleButton
            {
                Padding = new Thickness(0, 18, 0, 18),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = 0,
                Icon = "back",
                IconColor = Color.Black
            };
            backButton.Clicked += BackButton_Clicked;
            Grid.SetColumn(backButton, 0);

            TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(TITLE, 1);

            WH_TITLE = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            Grid.SetColumn(WH_TITLE, 2);

            var menuButton = new SimpleButton
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = 0,
                Icon = "menu",
                IconColor = Color.Black
            };
            menuButton.Clicked += Menu_Clicked;
            Grid.SetColumn(menuButton, 3);

            var headerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = 50 }
                },
                Children = { backButton, TITLE, WH_TITLE, menuButton }
            };
            Grid.SetRow(headerGrid, 0);

            // 입력부
            EQUIP_CD = new TextEdit
            {
                Text = "",
                Prefix = AppResources.MOLD_CD,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                BackgroundColor = GetResource<Color>("ScanBackground"),
                EndIcon = "scan",
                IsEndIconVisible = GetResource<bool>("EnableCamera")
            };
            EQUIP_CD.Completed += EQUIP_CD_Completed;
            EQUIP_CD.EndIconClicked += Scanner_Clicked;
            EQUIP_CD.Effects.Add(new NoKeyboardEffect());
            Grid.SetRow(EQUIP_CD, 0);

            var searchButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                Text = AppResources.SEARCH,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            searchButton.Clicked += Search_Clicked;
            Grid.SetRow(searchButton, 1);

            PROC_DATE = new DateEdit
            {
                LabelText = AppResources.CHK_DATE,
                LabelColor = GetResource<Color>("CommonColor"),
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor")
            };
            PROC_DATE.SetBinding(DateEdit.DateProperty, new Binding(".", source: DateTime.Now));
            PROC_DATE.DateChanged += DATE_SelectionChanged;
            Grid.SetRow(PROC_DATE, 2);

            MOLD_NM = new TextEdit
            {
                Text = "",
                Prefix = AppResources.MOLD_NM,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                IsReadOnly = true,
                ClearIconVisibility = IconVisibility.Auto
            };
            Grid.SetRow(MOLD_NM, 3);

            DWTMCD = new ComboBoxEdit
            {
                Prefix = AppResources.DWTMCD,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor")
            };
            DWTMCD.SelectionChanged += DWTMCD_SelectionChanged;
            Grid.SetRow(DWTMCD, 4);

            S_TIME = new TextEdit
            {
                Text = "",
                Prefix = AppResources.START,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                IsReadOnly = true,
                ClearIconVisibility = IconVisibility.Auto
            };
            Grid.SetRow(S_TIME, 5);

            E_TIME = new TextEdit
            {
                Text = "",
                Prefix = AppResources.END,
                AffixColor = GetResource<Color>("CommonColor"),
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = GetResource<Color>("CommonColor"),
                BorderColor = GetResource<Color>("CommonColor"),
                IsReadOnly = true,
                ClearIconVisibility = IconVisibility.Auto
            };
            Grid.SetRow(E_TIME, 6);

            // 조회 결과 테이블
            TABLE = new DataGridView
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
            TABLE.Tap += TABLE_Selected;
            TABLE.Columns.Add(NewTextColumn("REQ_DATE", AppResources.DATE));
            TABLE.Columns.Add(NewTextColumn("MOLDCD", AppResources.MOLD_CD));
            TABLE.Columns.Add(NewTextColumn("MOLD_NAME", AppResources.MOLD_NM));
            TABLE.Columns.Add(NewTextColumn("DWTMCD", AppResources.DWTMCD));
            TABLE.Columns.Add(NewTextColumn("DW_S_TIME", AppResources.START));
            TABLE.Columns.Add(NewTextColumn("DW_E_TIME", AppResources.END));
            TABLE.Columns.Add(NewTextColumn("DOCNO", AppResources.DOCNO));
            TABLE.Columns.Add(NewTextColumn("SEQ", AppResources.SEQ));

            var tableGrid = new Grid
            {
                Children = { TABLE }
            };
            Grid.SetRow(tableGrid, 7);

            // 하단 버튼
            var deleteButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                Text = AppResources.DELETE,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            deleteButton.Clicked += Delete_Clicked;
            Grid.SetColumn(deleteButton, 0);

            var saveButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                Text = AppResources.Save,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            saveButton.Clicked += Save_Clicked;
            Grid.SetColumn(saveButton, 1);
            // Spare parts used on the repair (MD1080_1); no resource key names them.
            var sperButton = new SimpleButton { HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 10, Text = "SPARE",
                BackgroundColor = GetResource<Color>("MenuButtonColor"), TextColor = GetResource<Color>("MenuTextColor") };
            sperButton.Clicked += Sper_Clicked;
            Grid.SetColumn(sperButton, 2);

            var buttonGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { deleteButton, saveButton, sperButton }
            };
            Grid.SetRow(buttonGrid, 8);

            var contentGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 200 },
                    new RowDefinition { Height = 50 }
                },
                Children = { EQUIP_CD, searchButton, PROC_DATE, MOLD_NM, DWTMCD, S_TIME, E_TIME, tableGrid, buttonGrid }
            };

            var scrollView = new ScrollView
            {
                Content = contentGrid
            };
            Grid.SetRow(scrollView, 1);

            Content = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { headerGrid, scrollView }
            };
        }

        /// <summary>
        /// Every grid column is read-only, centred and at least 100 wide so eight columns scroll
        /// sideways instead of shrinking.
        /// </summary>
        private static TextColumn NewTextColumn(string fieldName, string caption)
        {
            return new TextColumn
            {
                FieldName = fieldName,
                Caption = caption,
                IsReadOnly = true,
                MinWidth = 100,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Throws if the key is missing or holds another type, so each resource key used here must
        /// be defined in the application resources.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
        #endregion

        #endregion
    }
}
