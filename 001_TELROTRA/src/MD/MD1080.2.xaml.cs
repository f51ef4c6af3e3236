using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.DataGrid; // Data Grid
using TELROTRA.CM;
using TELROTRA.Resx;
using TELROTRA.Class;
using TELROTRA.Effects;

namespace TELROTRA.MD 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1080 : ContentPage
    {
        ClassLib ClassLib = new ClassLib();
        Common Common = new Common();
        ClassMain ClassMain = new ClassMain();

        string PROCDATE = string.Empty;
        string WORKID = string.Empty;
        ////////////////////////////////////////

        Label TITLE;
        Label WH_TITLE;
        TextEdit EQUIP_CD;
        DateEdit PROC_DATE;
        TextEdit MOLD_NM;
        ComboBoxEdit DWTMCD;
        TextEdit S_TIME;
        TextEdit E_TIME;
        DataGridView TABLE;

        public MD1080()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                BackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"];
            }
            catch (Exception err)
            {
                DisplayAlert("Alert", err.Message, "OK");
            }
        }

        #region ▣ 0.화면부

        #region ◈ 화면 구성 : InitializeComponent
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

            var buttonGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { deleteButton, saveButton }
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

        #region ▣ 1.함수부

        #region ◈ 함수 : Sub_Save
        private async void Sub_Save()
        {
            bool actResult = await DisplayAlert("Alert", $"{EQUIP_CD.Text} {AppResources.ASK_SAVE}", AppResources.OK, AppResources.CANCEL);

            if(actResult)
            {
                // The check comes after the confirmation, so the prompt can show an empty mould
                // code before this rejects it.
                if (EQUIP_CD.Text == "" || EQUIP_CD.Text == null)
                {
                    await DisplayAlert("Alert", AppResources.NO_EQUIPCD, "OK");
                    return;
                }

                ClassMain.Fnt_P_UserLoop();

                IEnumerable<CElement> AcceptDetailGetElements()
                {
                    var Element = new List<CElement>();

                    Element.Add(new CElement
                    {
                        WORKID = WORKID
                      , PROC_DATE = PROCDATE.Trim()
                      , EQUIP_CD = EQUIP_CD.Text.Trim()
                    });

                    return Element;
                }

                // The save sends the same work id, date and mould code as the search, through the
                // S02 procedure instead of S01.
                var repAcceptDetail = ClassLib.ComReSQLExecute("SP_MD_TELROTRA_PROD_HOLIDAY_S02", AcceptDetailGetElements());

                if (repAcceptDetail.executeResultKind == eExecuteResultKind.Success)
                {
                    // After a successful save the grid is reloaded, then the success message below
                    // is shown; every other result returns before it.
                    Sub_Search();
                }
                else if (repAcceptDetail.executeResultKind == eExecuteResultKind.Failure)
                {
                    await DisplayAlert("Alert", AppResources.CONNECT_FAILED, "OK");
                    return;
                }
                else if (repAcceptDetail.executeResultKind == eExecuteResultKind.NotFound)
                {
                    await DisplayAlert("Alert", AppResources.NOTFOUND, "OK");
                    return;
                }
                else
                {
                    await DisplayAlert("Alert", AppResources.NODATAFOUND, "OK");
                    return;
                }

                await DisplayAlert("Alert", AppResources.SENDOK, "OK");
            }
        }
        #endregion

        #region ◈ 함수 : Sub_Search
        private void Sub_Search()
        {
            // The grid is emptied first so stale rows do not stay visible if the reload fails.
            TABLE.ItemsSource = null;
            ClassMain.Fnt_P_UserLoop();

            var args = EventArgs.Empty;
            // Refreshing goes through the date handler so PROCDATE is recomputed from the picker
            // before the search runs.
            DATE_SelectionChanged(PROC_DATE, args);
        }
        #endregion

        #endregion

        #region ▣ 2.이벤트부

        #region ◈ 버튼 이벤트


        #region ▶ Scanner_Clicked
        private async void Scanner_Clicked(object sender, EventArgs e)
        {
            // "1080" tells the scanner page which screen it was opened from.
            await Navigation.PushAsync(new TELROTRA.MD.MD1050("1080"));
        }
        #endregion

        #region ▶ Search_Clicked
        private async void Search_Clicked(object sender, EventArgs e)
        {
            // Trimming first means a code of only spaces counts as empty and is rejected below.
            EQUIP_CD.Text = EQUIP_CD.Text?.Trim();
            PROCDATE = PROCDATE.Trim();
            WORKID = WORKID.Trim();

            if (EQUIP_CD.Text == "" || EQUIP_CD.Text == null)
            {
                await DisplayAlert("Alert", AppResources.NO_EQUIPCD, "OK");
                return;
            }

            if (PROCDATE == "" || PROCDATE == null)
            {
                await DisplayAlert("Alert", AppResources.NO_PROCDATE, "OK");
                return;
            }

            ClassMain.Fnt_P_UserLoop();

            IEnumerable<CElement> AcceptDetailGetElements()
            {
                var Element = new List<CElement>();

                Element.Add(new CElement
                {
                    WORKID = WORKID
                   ,
                    PROC_DATE = PROCDATE.Trim()
                   ,
                    EQUIP_CD = EQUIP_CD.Text.Trim()
                });

                return Element;
            }

            // Every search sends one element carrying the current work id, date and mould code.
            var repAcceptDetail = ClassLib.ComReSQLExecute("SP_MD_TELROTRA_PROD_HOLIDAY_S01", AcceptDetailGetElements());

            if (repAcceptDetail.executeResultKind == eExecuteResultKind.Success)
            {
                var VGetAcceptResultMeta = repAcceptDetail.Element.ToList();

                // A successful call with no rows clears the title and grid without a message,
                // unlike the failure branches.
                if (VGetAcceptResultMeta.Count > 0)
                {
                    // The title names the mould only when rows came back, so an empty title means
                    // no result is shown.
                    TITLE.Text = EQUIP_CD.Text + AppResources.SEARORD;

                    TABLE.ItemsSource = VGetAcceptResultMeta;
                }
                else
                {
                    TITLE.Text = "";

                    TABLE.ItemsSource = null;

                }
            }
            else if (repAcceptDetail.executeResultKind == eExecuteResultKind.Failure)
            {
                TITLE.Text = "";

                TABLE.ItemsSource = null;

                await DisplayAlert("Alert", AppResources.CONNECT_FAILED, "OK");
                return;
            }
            else if (repAcceptDetail.executeResultKind == eExecuteResultKind.NotFound)
            {
                TITLE.Text = "";

                TABLE.ItemsSource = null;

                await DisplayAlert("Alert", AppResources.NOTFOUND, "OK");
                return;
            }
            else
            {
                TITLE.Text = "";

                TABLE.ItemsSource = null;

                await DisplayAlert("Alert", AppResources.NODATAFOUND, "OK");
                return;
            }
        }
        #endregion

        #region ▶ Save_Clicked
        private void Save_Clicked(object sender, EventArgs e)
        {
            Sub_Save();
        }
        #endregion

        #region ▶ Delete_Clicked
        private async void Delete_Clicked(object sender, EventArgs e)
        {
        }
        #endregion

        #region ▶ BackButton_Clicked
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string userid = Preferences.Get("user", "");

                // 유효기간  1시간
                // 환경에따라 셋팅.
                // 서버타임기준으로 조정. 
                DateTime lastpagetime = Preferences.Get("lasttime", DateTime.Now);
                // Server time is the reference so a wrong device clock cannot stretch or cut short
                // the one-hour window.
                DateTime servernow = await ClassLib.Fnt_FindServerTime();


                // 현재보다. 1시간 이전기록.
                if (lastpagetime > servernow.AddHours(-1))
                {
                    Preferences.Set("user", userid);
                    Preferences.Set("lasttime", servernow);
                }

                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
                return;
            }
        }
        #endregion

        #region ▶ Menu_Clicked
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TELROTRA.MN.MN0010());
        }
        #endregion

        #endregion

        #region ◈ 기타 이벤트
        #region ▶ EQUIP_CD_Completed
        /// <summary>
        /// Pressing enter or finishing a scan in the code box runs the same search as the button.
        /// </summary>
        private void EQUIP_CD_Completed(object sender, EventArgs e)
        {
            var args = EventArgs.Empty;
            Search_Clicked(sender, args);
        }
        #endregion

        #region ▶ DATE_SelectionChanged
        private void DATE_SelectionChanged(object sender, EventArgs e)
        {
            try
            {

                // PROCDATE is rebuilt from the picker on every change, as yyyyMMdd, e.g. 5 March
                // 2024 becomes "20240305"; Search_Clicked rejects an empty PROCDATE, so no search
                // runs until this handler has filled it.
                DateTime dt = Convert.ToDateTime(PROC_DATE.Date);

                PROCDATE = dt.ToString("yyyyMMdd");

                var args = EventArgs.Empty;
                // Changing the date searches again straight away, so the grid always matches the
                // picked date once a mould code is entered.
                Search_Clicked(sender, args);

            }
            catch (Exception Exp)
            {
            }
        }
        #endregion

        #region ▶ DWTMCD_SelectionChanged
        private async void DWTMCD_SelectionChanged(object sender, EventArgs e)
        {
           
        }
        #endregion

        #region ▶ TABLE_Selected
        private async void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            try
            {
                var item = e.Item as CElement;

            }
            catch (Exception Exp)
            {
            }
        }
        #endregion


        #endregion

        #endregion
    }
}
