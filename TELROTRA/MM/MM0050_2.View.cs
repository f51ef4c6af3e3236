/*
 * Builds the MM0050_2 form in code: a barcode scan field, a quantity pair, read-only item fields,
 * warehouse and location pickers, a target-location scan field and a save button, in nine 50-unit
 * rows.
 */
using DevExpress.XamarinForms.Editors;
using TELROTRA.Effects;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    public partial class MM0050_2 : ContentPage
    {
        Label TITLE, WH_TITLE;
        TextEdit LOTNO, QTY, R_QTY, ITEMCD, ITEMNM, M_LOC_CD;
        ComboBoxEdit WH_CD, LOC, M_WH_CD;
        SimpleButton BUTTON_OK;

        /// <summary>
        /// Builds the page in code; each named field is assigned before its event handler can fire.
        /// </summary>
        private void InitializeComponent()
        {
            Color Resource(string key) => (Color)Application.Current.Resources[key];

            TextEdit CreateTextEdit(string prefix, int row)
            {
                var edit = new TextEdit
                {
                    Text = "",
                    Prefix = prefix,
                    AffixColor = Resource("CommonColor"),
                    AffixFontSize = 18,
                    TextFontSize = 18,
                    AffixIndent = 10,
                    BorderThickness = 1,
                    CornerRadius = new CornerRadius(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FocusedBorderColor = Resource("CommonColor"),
                    BorderColor = Resource("CommonColor")
                };
                Grid.SetRow(edit, row);
                return edit;
            }

            ComboBoxEdit CreateComboBox(string prefix, int row)
            {
                var combo = new ComboBoxEdit
                {
                    Prefix = prefix,
                    AffixColor = Resource("CommonColor"),
                    AffixFontSize = 18,
                    TextFontSize = 18,
                    AffixIndent = 10,
                    BorderThickness = 1,
                    CornerRadius = new CornerRadius(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FocusedBorderColor = Resource("CommonColor"),
                    BorderColor = Resource("CommonColor")
                };
                Grid.SetRow(combo, row);
                return combo;
            }

            void MakeReadOnly(TextEdit edit)
            {
                edit.IsReadOnly = true;
                edit.ClearIconVisibility = IconVisibility.Never;
            }

            void MakeScanField(TextEdit edit)
            {
                edit.BackgroundColor = Resource("ScanBackground");
                edit.EndIcon = ImageSource.FromFile("scan");
                edit.EndIconClicked += Scanner_Clicked;
                edit.IsEndIconVisible = (bool)Application.Current.Resources["EnableCamera"];
                edit.Effects.Add(new NoKeyboardEffect());
            }

            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Resource("AppBackgroundColor");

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
                Icon = ImageSource.FromFile("menu"),
                IconColor = Color.Black
            };
            Grid.SetColumn(menuButton, 3);
            menuButton.Clicked += Menu_Clicked;
            headerGrid.Children.Add(menuButton);

            rootGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var formGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            for (int i = 0; i < 9; i++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            }

            LOTNO = CreateTextEdit(AppResources.BCD, 0);
            LOTNO.BackgroundColor = Resource("ScanBackground");
            LOTNO.Completed += LOTNO_Completed;
            LOTNO.EndIcon = ImageSource.FromFile("scan");
            LOTNO.EndIconClicked += Scanner_Clicked;
            LOTNO.IsEndIconVisible = (bool)Application.Current.Resources["EnableCamera"];
            LOTNO.Effects.Add(new NoKeyboardEffect());
            formGrid.Children.Add(LOTNO);

            var quantityGrid = new Grid();
            Grid.SetRow(quantityGrid, 1);
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            QTY = CreateTextEdit(AppResources.QTY, 0);
            Grid.SetColumn(QTY, 0);
            MakeReadOnly(QTY);
            quantityGrid.Children.Add(QTY);

            R_QTY = CreateTextEdit(null, 0);
            Grid.SetColumn(R_QTY, 1);
            R_QTY.Keyboard = Keyboard.Numeric;
            quantityGrid.Children.Add(R_QTY);

            formGrid.Children.Add(quantityGrid);

            ITEMCD = CreateTextEdit(AppResources.ITEMCD, 2);
            MakeReadOnly(ITEMCD);
            formGrid.Children.Add(ITEMCD);

            ITEMNM = CreateTextEdit(AppResources.ITEMNAME, 3);
            MakeReadOnly(ITEMNM);
            formGrid.Children.Add(ITEMNM);

            WH_CD = CreateComboBox(AppResources.WH_Label, 4);
            WH_CD.SelectionChanged += WH_CD_SelectionChanged;
            formGrid.Children.Add(WH_CD);

            LOC = CreateComboBox(AppResources.LOC_Label, 5);
            formGrid.Children.Add(LOC);

            M_WH_CD = CreateComboBox(AppResources.M_WH_CD, 6);
            formGrid.Children.Add(M_WH_CD);

            M_LOC_CD = CreateTextEdit(AppResources.M_LOC_CD, 7);
            M_LOC_CD.BackgroundColor = Resource("ScanBackground");
            M_LOC_CD.Completed += M_LOC_CD_Completed;
            M_LOC_CD.EndIcon = ImageSource.FromFile("scan");
            M_LOC_CD.EndIconClicked += Scanner_Clicked;
            M_LOC_CD.IsEndIconVisible = (bool)Application.Current.Resources["EnableCamera"];
            M_LOC_CD.Effects.Add(new NoKeyboardEffect());
            formGrid.Children.Add(M_LOC_CD);

            BUTTON_OK = new SimpleButton
            {
                Text = AppResources.Save,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new CornerRadius(10),
                BackgroundColor = Resource("MenuButtonColor"),
                TextColor = Resource("MenuTextColor")
            };
            Grid.SetRow(BUTTON_OK, 8);
            BUTTON_OK.Clicked += BUTTON_OK_Clicked;
            formGrid.Children.Add(BUTTON_OK);

            scrollView.Content = formGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }
    }
}
