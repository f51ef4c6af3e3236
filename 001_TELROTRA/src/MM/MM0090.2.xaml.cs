using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.ADM;
using TELROTRA.Effects;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TELROTRA.MM
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0090 : ContentPage
    {


        #region 2. 로컬 변수 선언부
        Int64 index = 0;
        String selectEQUIP = "";
        String selectINVOICENO = "";
        String menuId;
        #endregion

        #region 3. 사용자 정의 함수 선언부

        public async void set_WH()
        {

            this.WH_CD.ItemsSource = null;
            if (CommonFunction.get_WH_List().Count() > 0)
            {
                this.WH_CD.ItemsSource = CommonFunction.get_WH_List();
            }



            this.LOC_CD.Text = "";
            selectINVOICENO = "0";

            CommonFunction.get_WH_LOC_List(WH_CD.Text).Count();


            if (Preferences.Get("LOCNAME", "")  != "")
            {
                this.LOC_CD.Text = Preferences.Get("LOCNAME", "");
                WH_CD.Text = Preferences.Get("WHNAME", "");
            }
        }


        public async void INIT_DATA()
        {
            this.WH_CD.Text = "";
            this.LOC_CD.Text = "";
            this.LOC_CD.Text = "";
            Preferences.Set("LOCNAME", "");
            Preferences.Set("LOCKEY", 0);
            Preferences.Set("WHCODE", "");
            Preferences.Set("WHNAME", "");
            CommonFunction.get_WH_List().Count();



        }
        public async void Get_QTY()
        {


            if (this.LOTNO.Text?.Trim() != "")
            {

                var list = await GetData(this.ITEM_CD.Text, "QTY");
                if (list.Rows.Count > 0)
                {
                    String msg = "품목 코드에 오류가 있습니다. 확인바랍니다.";

                    if (list.Rows[0]["NUM_CNT"].ToString() == "1")
                    {
                        QTY.Text = list.Rows[0]["QTY"].ToString();
                    }
                    else
                    {
                        await RepickCodeDataAlert(msg, "");
                        this.LOTNO.Text = "";
                        this.LOTNO.Focus();
                    }


                }

            }

        }

        public async void Receive_Save(int key)
        {
            var list = await GetData(this.INVOICENO.Text, "G");

            if (list.Rows.Count == 0)
            {
                await CommonFunction.DisplayActionMessage("입하가 되지 않는 품목입니다. 확인바랍니다.");
                return;
            }

            bool check = await CommonFunction.DisplayMessage("품목 - " + this.ITEM_CD.Text);


            if (check)
            {
                var new_data = new ST0110COPY()
                {
                    LOG_DATE = DateTime.Now,

                    PLANT_CD = list.Rows[0]["PLANT_CD"].ToString(),
                    R_QTY = Convert.ToDecimal(list.Rows[0]["R_QTY"].ToString()),
                    TR_USER = CommonFunction.USER_ID,
                    WH_CD = this.WH_CD.Text,
                    LOT_NO = this.LOT_NO.Text,
                    LOC_CD = this.LOC_CD.Text,
                    ORDER_NO = this.INVOICENO.Text,
                    RCV_STATUS = "1",
                    ITEM_CD = this.ITEM_CD.Text,
                    ORDER_UNIT = this.QTY.Text,
                    IO_QTY = Convert.ToDecimal(list.Rows[0]["IO_QTY"].ToString()),
                    IN_QTY = Convert.ToDecimal(list.Rows[0]["IN_QTY"].ToString())
                }
                  ;

                await App.Database.CreateSTCOPY(new_data); // 저장

                this.QTY.Text = "";
                this.ITEM_CD.Text = "";
                this.LOC_CD.Text = "";
                this.PO_NO.Text = "";
                this.INVOICENO.Text = "";
                this.LOTNO.Text = "";
                this.LOT_NO.Text = "";

            }


        }



        #endregion

        #region 4. 컨트롤 이벤트

        public async void EQUIP_INIT()
        {
            CommonFunction.set_EQUIP_List();
        }

       



        public async void EQUIP_SEARCH()
        {

            CommonFunction.set_EQUIP_List();
        }

        public async void PO_NOScanner_Clicked(object sender, EventArgs e)
        {
        }


        public async void ScannerInvoiceNo_Clicked(object sender, EventArgs e)
        {
            popupwindow.PONo p = new popupwindow.PONo();
            p.POSelected += P_CBOSelected_StockInvoiceNo;
            await Navigation.PushPopupAsync(p);
        }



        private async void P_CBOSelected_StockInvoiceNo(object sender, popupwindow.PONoEventArgs e)
        {

            if (e.PONumber.Trim() != "" && e.PONumber.Trim().Length >= 1)
            {
                this.LOT_NO.Text = e.PONumber;

            }
            else
            {
                await RepickCodeDataAlert("발주 번호를 다시 확인 바랍니다.", "");
            }
        }

        public async void Scanner_Clicked(object sender, EventArgs e)
        {


            var scanPage = new MM0110();
            scanPage.Disappearing += (sendera, ee) =>
            {
                if (scanPage.ScannedItemLoc != null)
                {
                    this.LOC_CD.Text = scanPage.ScannedItemLoc;
                    this.WH_CD.Text = scanPage.ScannedItemWH;
                    Preferences.Set("LOCNAME", scanPage.ScannedItemLoc);
                    Preferences.Set("WHNAME", scanPage.ScannedItemWH);
                }
            };

            await Navigation.PushAsync(scanPage);


        }


        public async void LOCScanner_Clicked(object sender, EventArgs e) //scan
        {

            var scanPage = new MM0110();
            scanPage.Disappearing += (sendera, ee) =>
            {
                if (scanPage.ScannedItemLoc != null)
                {
                    this.LOC_CD.Text = scanPage.ScannedItemLoc;
                    this.WH_CD.Text = scanPage.ScannedItemWH;
                    Preferences.Set("LOCNAME", scanPage.ScannedItemLoc);
                    Preferences.Set("WHNAME", scanPage.ScannedItemWH);
                }
            };

            await Navigation.PushAsync(scanPage);
        }


        public async void LOCBCDScanner_Clicked(object sender, EventArgs e) //scan
        {

            var scanPage = new MM0110();
            scanPage.Disappearing += (sendera, ee) =>
            {
                if (scanPage.ScannedItemLoc != null)
                {
                    this.LOC_CD.Text = scanPage.ScannedItemLoc;

                    if (Preferences.Get("LOCKEY", 0) == 0)
                    {
                        Preferences.Set("WHNAME", scanPage.ScannedItemWH);
                        this.WH_CD.Text = scanPage.ScannedItemWH;
                    }
                }
            };

            await Navigation.PushAsync(scanPage);
        }


        public async void LOCCD_Completed(object sender, EventArgs e)
        {
            var list = await GetData(this.LOC_CD.Text, "LOC");


            if (list.Rows.Count > 0)
            {

                if (Preferences.Get("LOCKEY", 0) == 0)
                {
                    Preferences.Set("LOCNAME", list.Rows[0]["LOC_CD"].ToString());
                    Preferences.Set("WHNAME", list.Rows[0]["WH_CD"].ToString());
                    this.WH_CD.Text = list.Rows[0]["WH_CD"].ToString();
                }

                this.LOC_CD.Text = list.Rows[0]["LOC_CD"].ToString();

                await InvoicNoFocus();
            }
            else
            {
                await RepickCodeDataAlert("해당 위치의 값을 확인바랍니다.", "");
                this.LOC_CD.Text = "";
                this.LOC_CD.Focus();
            }

        }

        public async void InvoicNoCompleted(object sender, EventArgs e)
        {
           
            var list = await GetData(this.INVOICENO.Text, "G");

            if (list.Rows.Count > 0)
            {
                this.INVOICENO.Text = list.Rows[0]["INVOICENO"].ToString();
                this.ITEM_CD.Text = list.Rows[0]["ITEM_CD"].ToString();
                this.QTY.Text = list.Rows[0]["QTY"].ToString();
                this.PO_NO.Text = list.Rows[0]["PO_NO"].ToString();



                if (list.Rows[0]["ITEM_TRACK"].ToString() == "yes" )
                {
                    await lotNoFocus();
                }else
                {
                    await ItemFocus();
                }
            }
            else
            {
                await RepickCodeDataAlert("지시번호 및 품목 또는 이력번호 확인바랍니다.", "");

                this.INVOICENO.Text = "";
                this.INVOICENO.Focus();
            }

        }





        public async void LOTNO_Completed(object sender, EventArgs e)
        {

            if (end_key_check > 0)
            {
                return;
            }

            string[] strArray;
            var scanlist = new List<string>();
            strArray = CommonFunction.GetCodeArray(this.LOTNO.Text, '_');

            DataTable list =await  GetData(this.LOTNO.Text, "LOTNO");
            if (list.Rows.Count > 0)
            {
                if (list.Rows[0]["WH_CD"].ToString() != "" && WH_CD.Text != "" )
                {
                    if (list.Rows[0]["WH_CD"].ToString() != WH_CD.Text.ToString().Trim())
                    {
                        await CommonFunction.DisplayActionMessage("현재 위치의 자산이 아닙니다. 위치를 변경해주세요.");
                        LOTNO.Text = "";
                        LOTNO.Focus();
                        return;
                    }
                }
            }

          

                        end_key_check = 0;
            if (strArray.Length == 10 )
            {

                this.LOT_NO.Text     = strArray[0].Trim() + 
                                       strArray[1].Trim() ;
                this.LOTNO.Text = "";
                await ItemFocus();

                return;
            }
            else
            {
                await RepickCodeDataAlert("묶음 번호를 다시 확인 바랍니다.", "");
                this.LOT_NO.Text = "";
                this.LOTNO.Focus();
            }
        }


        public async void INTERFACE_Clicked(object sender, EventArgs e)
        {

            OrderWebService.OrderWebServiceClient wmsService =
            new OrderWebService.OrderWebServiceClient();

            var headerDetailErrTable = new myDataTable();
            var headerCol = new string[] { "CONTROL_CD", "CONTROL_NM", "ORIGINDELIVERYDATE", "PO_SEQ", "PO_NO", "QTY", "RECE_NO", "RECE_SEQ", "RECE_COUNT", "RECE_DATE" };

            headerDetailErrTable.TableName = "Result";
            foreach (string columnName in headerCol)
                headerDetailErrTable.Columns.Add(columnName);

            var row = headerDetailErrTable.NewRow();
            row[0] = "1304";
            row[1] = "1";
            row[2] = "20231028";
            row[3] = "60";
            row[4] = "P01230829-1";
            row[5] = "300";
            row[6] = "3";
            row[7] = "1";
            row[8] = "75";
            row[9] = "";


            headerDetailErrTable.Rows.Add(row);
            headerDetailErrTable.AcceptChanges();

            wmsService.UploadStatusAsync(App.Setting.Oracle, "" ,  headerDetailErrTable);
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

        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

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
