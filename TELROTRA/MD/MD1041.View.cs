/*
 * Builds the page's view tree in code: a 50-unit header with back and menu buttons and two title
 * labels, then a scrolling body with the inputs, a read-only table, and search and save buttons,
 * each wired to the page's handlers. Every color and flag is read from application resources, so
 * those keys must exist beforehand.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Resx;
using System;
using Xamarin.Forms;

namespace TELROTRA.MD
{
    public partial class MD1041 : ContentPage
    {
        // The views the code-built InitializeComponent below assigns.
        Label TITLE, WH_TITLE;
        ComboBoxEdit CHK_DIV, JUDGMENT;
        TextEdit MOLD_CD, MOLD_NM;
        DateEdit PROC_DATE;
        DataGridView TABLE;

        /// <summary>
        /// The cast throws if the key is missing or holds another type.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Body rows 0 to 4 hold the five inputs, row 5 the table and row 6 the buttons.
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
            for (int i = 0; i < 5; i++)
                bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            Color commonColor = GetResource<Color>("CommonColor");

            CHK_DIV = new ComboBoxEdit
            {
                Prefix = AppResources.CHECK_DIV,
                AffixColor = commonColor,
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = commonColor,
                BorderColor = commonColor
            };
            Grid.SetRow(CHK_DIV, 0);
            CHK_DIV.SelectionChanged += CHK_DIV_SelectionChanged;
            bodyGrid.Children.Add(CHK_DIV);

            MOLD_CD = new TextEdit
            {
                Text = "",
                Prefix = AppResources.MOLD_CD,
                AffixColor = commonColor,
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = commonColor,
                BorderColor = commonColor,
                BackgroundColor = GetResource<Color>("ScanBackground"),
                EndIcon = "scan",
                IsEndIconVisible = GetResource<bool>("EnableCamera")
            };
            Grid.SetRow(MOLD_CD, 1);
            MOLD_CD.Completed += MOLD_CD_Completed;
            MOLD_CD.EndIconClicked += Scanner_Clicked;
            MOLD_CD.Effects.Add(new Effects.NoKeyboardEffect());
            bodyGrid.Children.Add(MOLD_CD);

            MOLD_NM = new TextEdit
            {
                Text = "",
                Prefix = AppResources.MOLD_NM,
                AffixColor = commonColor,
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = commonColor,
                BorderColor = commonColor,
                IsReadOnly = true,
                ClearIconVisibility = IconVisibility.Never
            };
            Grid.SetRow(MOLD_NM, 2);
            bodyGrid.Children.Add(MOLD_NM);

            PROC_DATE = new DateEdit
            {
                LabelText = AppResources.CHK_DATE,
                LabelColor = commonColor,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = commonColor,
                BorderColor = commonColor
            };
            Grid.SetRow(PROC_DATE, 3);
            PROC_DATE.SetBinding(DateEdit.DateProperty, new Binding(".", source: DateTime.Now));
            PROC_DATE.DateChanged += DATE_SelectionChanged;
            bodyGrid.Children.Add(PROC_DATE);

            JUDGMENT = new ComboBoxEdit
            {
                Prefix = AppResources.JUDGMENT,
                AffixColor = commonColor,
                AffixFontSize = 18,
                TextFontSize = 18,
                AffixIndent = 10,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FocusedBorderColor = commonColor,
                BorderColor = commonColor
            };
            Grid.SetRow(JUDGMENT, 4);
            JUDGMENT.SelectionChanged += JUDGE_SelectionChanged;
            bodyGrid.Children.Add(JUDGMENT);

            // Table
            var tableGrid = new Grid();
            Grid.SetRow(tableGrid, 5);

            TABLE = new DataGridView
            {
                AllowSort = false,
                IsColumnHeaderVisible = true,
                BorderThickness = new Thickness(2),
                BorderColor = commonColor,
                ColumnHeaderStyle = new ColumnHeaderStyle
                {
                    BackgroundColor = GetResource<Color>("TableHeaderColor"),
                    BorderColor = commonColor,
                    BottomBorderColor = commonColor,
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

            AddTableColumn("PLAN_DATE", AppResources.PLAN_DATE);
            AddTableColumn("CHK_DIV", AppResources.CHK_DIV);
            AddTableColumn("CHK_ITEM", AppResources.CHK_ITEM);
            AddTableColumn("MEAS_DETAIL", AppResources.MEAS_DETAIL);
            AddTableColumn("CHK_BF", AppResources.CHK_BF);
            AddTableColumn("CHK_AF", AppResources.CHK_AF);
            AddTableColumn("AF_MEAS", AppResources.AF_MEAS);
            AddTableColumn("CHK_DIV_CODE", AppResources.CHK_DIV_CODE);
            AddTableColumn("CHK_SEQ", AppResources.CHK_SEQ);

            tableGrid.Children.Add(TABLE);
            bodyGrid.Children.Add(tableGrid);

            // Buttons
            var buttonGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(buttonGrid, 6);
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var searchButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.SEARCH,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetColumn(searchButton, 0);
            searchButton.Clicked += Search_Clicked;
            buttonGrid.Children.Add(searchButton);

            var saveButton = new SimpleButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                Text = AppResources.Save,
                BackgroundColor = GetResource<Color>("MenuButtonColor"),
                TextColor = GetResource<Color>("MenuTextColor")
            };
            Grid.SetColumn(saveButton, 1);
            saveButton.Clicked += Save_Clicked;
            buttonGrid.Children.Add(saveButton);

            bodyGrid.Children.Add(buttonGrid);

            scrollView.Content = bodyGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Columns are read-only with at least 100 units of width each.
        /// </summary>
        private void AddTableColumn(string fieldName, string caption)
        {
            TABLE.Columns.Add(new TextColumn
            {
                FieldName = fieldName,
                Caption = caption,
                IsReadOnly = true,
                MinWidth = 100,
                HorizontalContentAlignment = TextAlignment.Center,
                VerticalContentAlignment = TextAlignment.Center
            });
        }
    }
}
