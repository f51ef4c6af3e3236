/*
 * Builds the SD0055 page in code, with the same header, body and footer layout as SD0054 but with
 * 50-unit rows, font size 18 and every caption taken from AppResources. TABLE gets six read-only
 * text columns through AddTableColumn, so the data shown later must supply those field names. The
 * footer holds the auto check, save button, total label and confirm button, and each handler is
 * wired as its control is created.
 */
using System;
using System.Collections;
using System.Data;
using Xamarin.Forms;

using System.Linq;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using System.Collections.Specialized;
using BarcodeScanner.Mobile;
using System.Security.Cryptography;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Effects;
using TELROTRA.Resx;

namespace TELROTRA.SD
{
    public partial class SD0055 : ContentPage
    {
        private Label TITLE;
        private Label WH_TITLE;
        private ComboBoxEdit PROC_DIV;
        private TextEdit DONO;
        private TextEdit VEND_NAME;
        private TextEdit LOTNO;
        /// <summary>
        /// Its columns are added in InitializeComponent, before any data is shown.
        /// </summary>
        private DataGridView TABLE;
        private CheckEdit CHECK_AUTO;
        private SimpleButton BUTTON_OK;
        private Label WORKTOTAL;

        /// <summary>
        /// Each caller casts the result, so a missing key or a value of another type fails while
        /// the page is being built.
        /// </summary>
        private static object GetResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = (Color)GetResource("AppBackgroundColor");

            Grid mainGrid = new Grid();
            mainGrid.Padding = new Thickness(0);
            mainGrid.RowSpacing = 0;
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // header
            Grid headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.Padding = new Thickness(0, 0, 0, 0);
            headerGrid.VerticalOptions = LayoutOptions.StartAndExpand;
            headerGrid.RowSpacing = 0;
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            SimpleButton backButton = new SimpleButton();
            Grid.SetColumn(backButton, 0);
            backButton.Padding = new Thickness(0, 18, 0, 18);
            backButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            backButton.BackgroundColor = Color.Transparent;
            backButton.HorizontalOptions = LayoutOptions.StartAndExpand;
            backButton.CornerRadius = new CornerRadius(0);
            backButton.Icon = ImageSource.FromFile("back");
            backButton.IconColor = Color.Black;
            backButton.Clicked += BackButton_Clicked;
            headerGrid.Children.Add(backButton);

            TITLE = new Label();
            Grid.SetColumn(TITLE, 1);
            TITLE.TextColor = Color.Black;
            TITLE.HorizontalOptions = LayoutOptions.StartAndExpand;
            TITLE.VerticalTextAlignment = TextAlignment.Center;
            TITLE.FontSize = 16;
            headerGrid.Children.Add(TITLE);

            WH_TITLE = new Label();
            Grid.SetColumn(WH_TITLE, 2);
            WH_TITLE.TextColor = Color.Black;
            WH_TITLE.HorizontalOptions = LayoutOptions.EndAndExpand;
            WH_TITLE.VerticalTextAlignment = TextAlignment.Center;
            WH_TITLE.FontSize = 16;
            headerGrid.Children.Add(WH_TITLE);

            SimpleButton menuButton = new SimpleButton();
            Grid.SetColumn(menuButton, 3);
            menuButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            menuButton.BackgroundColor = Color.Transparent;
            menuButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            menuButton.CornerRadius = new CornerRadius(0);
            menuButton.Icon = ImageSource.FromFile("menu");
            menuButton.IconColor = Color.Black;
            menuButton.Clicked += Menu_Clicked;
            headerGrid.Children.Add(menuButton);

            mainGrid.Children.Add(headerGrid);

            // body
            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            Grid bodyGrid = new Grid();
            bodyGrid.Padding = new Thickness(10, 0, 10, 10);
            bodyGrid.VerticalOptions = LayoutOptions.StartAndExpand;
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            PROC_DIV = new ComboBoxEdit();
            Grid.SetRow(PROC_DIV, 0);
            PROC_DIV.Prefix = AppResources.WORKDIV;
            PROC_DIV.AffixColor = (Color)GetResource("CommonColor");
            PROC_DIV.AffixFontSize = 18;
            PROC_DIV.TextFontSize = 18;
            PROC_DIV.AffixIndent = 10;
            PROC_DIV.BorderThickness = 1;
            PROC_DIV.CornerRadius = new CornerRadius(10);
            PROC_DIV.HorizontalOptions = LayoutOptions.FillAndExpand;
            PROC_DIV.FocusedBorderColor = (Color)GetResource("CommonColor");
            PROC_DIV.BorderColor = (Color)GetResource("CommonColor");
            bodyGrid.Children.Add(PROC_DIV);

            Grid orderGrid = new Grid();
            Grid.SetRow(orderGrid, 1);
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            DONO = new TextEdit();
            Grid.SetColumn(DONO, 0);
            DONO.Text = "";
            DONO.Prefix = AppResources.DONO;
            DONO.AffixColor = (Color)GetResource("CommonColor");
            DONO.AffixFontSize = 18;
            DONO.TextFontSize = 18;
            DONO.AffixIndent = 10;
            DONO.BorderThickness = 1;
            DONO.CornerRadius = new CornerRadius(10);
            DONO.HorizontalOptions = LayoutOptions.FillAndExpand;
            DONO.FocusedBorderColor = (Color)GetResource("CommonColor");
            DONO.BorderColor = (Color)GetResource("CommonColor");
            DONO.BackgroundColor = (Color)GetResource("ScanBackground");
            DONO.Completed += DONO_Completed;
            DONO.EndIcon = ImageSource.FromFile("scan");
            DONO.EndIconClicked += Scanner_Clicked;
            DONO.IsEndIconVisible = (bool)GetResource("EnableCamera");
            DONO.Effects.Add(new NoKeyboardEffect());
            orderGrid.Children.Add(DONO);

            SimpleButton orderButton = new SimpleButton();
            Grid.SetColumn(orderButton, 1);
            orderButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            orderButton.Clicked += ORDER_Clicked;
            orderButton.CornerRadius = new CornerRadius(10);
            orderButton.Text = AppResources.ORDER;
            orderButton.BackgroundColor = (Color)GetResource("MenuButtonColor");
            orderButton.TextColor = (Color)GetResource("MenuTextColor");
            orderGrid.Children.Add(orderButton);

            bodyGrid.Children.Add(orderGrid);

            VEND_NAME = new TextEdit();
            Grid.SetRow(VEND_NAME, 2);
            VEND_NAME.Text = "";
            VEND_NAME.Prefix = AppResources.VEND_NAME;
            VEND_NAME.AffixColor = (Color)GetResource("CommonColor");
            VEND_NAME.AffixFontSize = 18;
            VEND_NAME.TextFontSize = 18;
            VEND_NAME.AffixIndent = 10;
            VEND_NAME.BorderThickness = 1;
            VEND_NAME.CornerRadius = new CornerRadius(10);
            VEND_NAME.HorizontalOptions = LayoutOptions.FillAndExpand;
            VEND_NAME.FocusedBorderColor = (Color)GetResource("CommonColor");
            VEND_NAME.BorderColor = (Color)GetResource("CommonColor");
            VEND_NAME.IsReadOnly = true;
            VEND_NAME.ClearIconVisibility = IconVisibility.Auto;
            bodyGrid.Children.Add(VEND_NAME);

            LOTNO = new TextEdit();
            Grid.SetRow(LOTNO, 3);
            LOTNO.Text = "";
            LOTNO.Prefix = AppResources.PALLETNO;
            LOTNO.AffixColor = (Color)GetResource("CommonColor");
            LOTNO.AffixFontSize = 18;
            LOTNO.TextFontSize = 18;
            LOTNO.AffixIndent = 10;
            LOTNO.BorderThickness = 1;
            LOTNO.CornerRadius = new CornerRadius(10);
            LOTNO.HorizontalOptions = LayoutOptions.FillAndExpand;
            LOTNO.FocusedBorderColor = (Color)GetResource("CommonColor");
            LOTNO.BorderColor = (Color)GetResource("CommonColor");
            LOTNO.BackgroundColor = (Color)GetResource("ScanBackground");
            LOTNO.Completed += LOTNO_Completed;
            LOTNO.EndIcon = ImageSource.FromFile("scan");
            LOTNO.EndIconClicked += Scanner_Clicked;
            LOTNO.IsEndIconVisible = (bool)GetResource("EnableCamera");
            LOTNO.Effects.Add(new NoKeyboardEffect());
            bodyGrid.Children.Add(LOTNO);

            Grid tableGrid = new Grid();
            Grid.SetRow(tableGrid, 4);

            TABLE = new DataGridView();
            TABLE.AllowSort = false;
            TABLE.IsColumnHeaderVisible = true;
            TABLE.BorderThickness = new Thickness(2);
            TABLE.BorderColor = (Color)GetResource("CommonColor");

            ColumnHeaderStyle headerStyle = new ColumnHeaderStyle();
            headerStyle.BackgroundColor = (Color)GetResource("TableHeaderColor");
            headerStyle.BorderColor = (Color)GetResource("CommonColor");
            headerStyle.BottomBorderColor = (Color)GetResource("CommonColor");
            headerStyle.FontSize = 14;
            headerStyle.FontColor = Color.Black;
            headerStyle.HorizontalLineThickness = 2;
            headerStyle.FontAttributes = FontAttributes.Bold;
            headerStyle.Padding = new Thickness(0, 10, 0, 7);
            TABLE.ColumnHeaderStyle = headerStyle;

            CellStyle cellStyle = new CellStyle();
            cellStyle.FontAttributes = FontAttributes.Bold;
            cellStyle.FontSize = 15;
            cellStyle.Padding = new Thickness(10, 13, 10, 13);
            cellStyle.SelectionColor = (Color)GetResource("ScanBackground");
            cellStyle.SelectionFontColor = Color.Black;
            TABLE.CellStyle = cellStyle;

            AddTableColumn("CUST_ITEMCD", AppResources.CUST_ITEM, 180);
            AddTableColumn("RST_QTY", AppResources.RST_QTY, 100);
            AddTableColumn("CONFIRM_QTY", AppResources.CONFIRM_QTY, 100);
            AddTableColumn("ITEMCD", AppResources.ITEMCD, 120);
            AddTableColumn("ITEM_NAME", AppResources.ITEMNAME, 200);
            AddTableColumn("SEQ", AppResources.SEQ, 100);

            tableGrid.Children.Add(TABLE);
            bodyGrid.Children.Add(tableGrid);

            Grid bottomGrid = new Grid();
            Grid.SetRow(bottomGrid, 5);
            bottomGrid.VerticalOptions = LayoutOptions.End;
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            CHECK_AUTO = new CheckEdit();
            Grid.SetColumn(CHECK_AUTO, 0);
            CHECK_AUTO.Label = AppResources.Auto;
            CHECK_AUTO.LabelColor = (Color)GetResource("CommonColor");
            CHECK_AUTO.IsChecked = true;
            CHECK_AUTO.CheckedCheckBoxColor = (Color)GetResource("CommonColor");
            CHECK_AUTO.CheckedChanged += CHECK_AUTO_CheckedChanged;
            bottomGrid.Children.Add(CHECK_AUTO);

            BUTTON_OK = new SimpleButton();
            Grid.SetColumn(BUTTON_OK, 1);
            BUTTON_OK.Text = AppResources.Save;
            BUTTON_OK.HorizontalOptions = LayoutOptions.FillAndExpand;
            BUTTON_OK.Clicked += BUTTON_OK_Clicked;
            BUTTON_OK.CornerRadius = new CornerRadius(10);
            BUTTON_OK.BackgroundColor = (Color)GetResource("MenuButtonColor");
            BUTTON_OK.TextColor = (Color)GetResource("MenuTextColor");

            DataTrigger autoTrigger = new DataTrigger(typeof(SimpleButton));
            autoTrigger.Binding = new Binding("IsChecked", source: CHECK_AUTO);
            autoTrigger.Value = "true";
            autoTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            BUTTON_OK.Triggers.Add(autoTrigger);
            bottomGrid.Children.Add(BUTTON_OK);

            WORKTOTAL = new Label();
            Grid.SetColumn(WORKTOTAL, 2);
            WORKTOTAL.Text = "0";
            WORKTOTAL.TextColor = Color.Black;
            WORKTOTAL.FontSize = 15;
            WORKTOTAL.HorizontalTextAlignment = TextAlignment.Center;
            WORKTOTAL.VerticalTextAlignment = TextAlignment.Center;
            bottomGrid.Children.Add(WORKTOTAL);
            SimpleButton confirmButton = new SimpleButton { Text = AppResources.CONFIRM, CornerRadius = new CornerRadius(10) };
            confirmButton.Clicked += BUTTON_CONFIRM_Clicked;
            Grid.SetColumn(confirmButton, 3);
            bottomGrid.Children.Add(confirmButton);

            bodyGrid.Children.Add(bottomGrid);

            scrollView.Content = bodyGrid;
            mainGrid.Children.Add(scrollView);

            Content = mainGrid;
        }

        /// <summary>
        /// fieldName must match a column name in the returned rows, or the cell stays blank.
        /// Columns are read-only and centred, and minWidth only sets a lower bound.
        /// </summary>
        private void AddTableColumn(string fieldName, string caption, double minWidth)
        {
            TextColumn column = new TextColumn();
            column.FieldName = fieldName;
            column.Caption = caption;
            column.IsReadOnly = true;
            column.MinWidth = minWidth;
            column.HorizontalContentAlignment = TextAlignment.Center;
            column.VerticalContentAlignment = TextAlignment.Center;
            // Columns appear in call order, so CUST_ITEMCD is first and SEQ last.
            TABLE.Columns.Add(column);
        }
    }
}
