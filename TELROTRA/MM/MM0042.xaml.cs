/*
 * Drives a handheld screen that books scanned lots against an order. Choosing or typing an order
 * number loads its header fields and its detail lines into the grid. Each scanned lot is first
 * looked up to fill QTY. It is then sent with the order, the selected PROC_DIV code and QTY to a
 * booking procedure, either at once in auto mode or when OK is pressed. A successful booking moves
 * the WORKTOTAL counter and refreshes the affected grid rows; every remote call goes through
 * ClsModule, and its errors surface as message boxes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0042 : ContentPage
    {
        /// <summary>
        /// Editors that scanner input and the menu popup act on; InitForm fills it with ORDERNO
        /// then LOTNO, and the list is passed to ClsModule.ScanEditText for each received scan.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();
        /// <summary>
        /// Written only by GetLotNo: cleared at the start of every lookup and set true only when
        /// the lookup returns data, so a thrown error or an empty result both leave it false.
        /// </summary>
        private bool lotNoFound;
        public MM0042()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the PROC_DIV options
            // finish loading.
            this.InitForm();
        }
        #region 각종Override
        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means this page receives
            // "ScanReceived" messages only while it is shown.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true stops the platform's own back navigation, so leaving always goes
            // through ClsModule.BackBtnClick.
            return true;
        }
        #endregion

        #region UI Event
        void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }
        void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Books whatever LOTNO holds now; the QTY sent is the field's current text,
                    // which GetLotNo last filled.
                    await Process(LOTNO.Text.ToUpper());
                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }
        #region ENTRY Completed EVENT
        async void ORDERNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // Each call catches its own errors, so the detail is still requested even when the
                // header lookup fails.
                await GetORD_ORDERNO(ORDERNO.Text.ToUpper());
                await GetORD_DETAIL(ORDERNO.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "ORDERNO_Completed");
            }
        }

        async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");

                // The converted barcode is written back into LOTNO, so the lookup, auto booking
                // and a later OK all use the converted form.
                LOTNO.Text = BARCODE;
                await GetLotNo(BARCODE);
                // With auto mode on, a scan whose lookup finds the lot is booked at once; otherwise
                // the user confirms with OK, which books whatever LOTNO then holds.
                if (CHECK_AUTO.IsChecked == true && lotNoFound) await Process(BARCODE);
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }
        #endregion



        private async void ORDER_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    var popup = new MM0042_1();
                    await ClsModule.NavigationPushAsync(popup);

                    // Completes when the popup closes; a null or empty result leaves the current
                    // order and grid untouched.
                    string ORDERNO = await popup.PopupClosedTask;

                    if (!string.IsNullOrEmpty(ORDERNO))
                    {
                        this.ORDERNO.Text = ORDERNO.ToUpper();
                        await GetORD_ORDERNO(this.ORDERNO.Text);
                        await GetORD_DETAIL(this.ORDERNO.Text);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "ORDER_Clicked");
                    return;
                }
            });
        }

        void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // A tap that lands on no row arrives with a null item and is ignored.
            if (e.Item == null) return;

            try
            {
                TableData data = e.Item as TableData;
                ORD_SEQ.Text = data.SEQ.Trim();
                ClsModule.SetFocus(LOTNO);
            }
            catch
            {
            }
        }

        void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a TextEdit throws here and is reported as "Scan error".
                DevExpress.XamarinForms.Editors.TextEdit textEdit = (DevExpress.XamarinForms.Editors.TextEdit)sender;

                ClsModule.LoadCameraScanner(textEdit);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the page class name plus "_CHK", for example "MM0042_CHK", the same key
            // InitForm reads back.
            Preferences.Set(this.GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);
        }
        #endregion
        #region Function
        public async void InitForm()
        {
            try
            {
                // When nothing is stored yet, the checkbox keeps its current state.
                CHECK_AUTO.IsChecked = Preferences.Get(this.GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);

                this.TextEditList.Add(ORDERNO);
                this.TextEditList.Add(LOTNO);

                // WORKTOTAL must stay an integer string because Process parses it with
                // Convert.ToInt32.
                this.ORD_SEQ.Text = "0";
                this.WORKTOTAL.Text = "0";
                this.TITLE.Text = Global_Variable.gsPageTitle;
                this.WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the PROC_DIV selector whose selected CODE GetLotNo and Process send.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetLotNo(string ReaderData)
        {
            lotNoFound = false;
            try
            {
                // With no PROC_DIV selection this is null, and procItem.CODE below throws; the
                // catch then shows the message and lotNoFound stays false.
                var procItem = PROC_DIV.SelectedItem as Data.CommonData;

                string P_PROCID = "PDA_MM0042_GET_LOTNO_INFO";
                string[] parameter = { "COCD", "PLANT_CD", "PROC_DIV", "LOTNO", "WH_DIV", "USER_ID", "LANG_SET" };
                string[] val = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, ReaderData, Global_Variable.gsWhDiv, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(P_PROCID, parameter, val, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first result row's UNIT_QTY is used.
                    QTY.Text = ds.Tables[0].Rows[0]["UNIT_QTY"].ToString();
                    lotNoFound = true;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0042_GET_LOTNO_INFO");
            }
        }

        private async Task GetORD_ORDERNO(string ReaderData)
        {
            try
            {
                this.ORDERNO.Text = ReaderData;

                string P_PROCID = "PDA_MM0042_GET_ORDERNO";
                string[] parameter = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET" };
                string[] val = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(P_PROCID, parameter, val, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    this.OUT_TYPE.Text = ds.Tables[0].Rows[0]["INP_TYPE"].ToString();
                    this.VENDCD.Text = ds.Tables[0].Rows[0]["VENDCD"].ToString();
                    this.VEND_NAME.Text = ds.Tables[0].Rows[0]["VEND_NAME"].ToString();
                    // A new order resets ORD_SEQ to "0"; WORKTOTAL is not reset.
                    this.ORD_SEQ.Text = "0";
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0042_GET_ORDERNO");
            }
        }

        private async Task GetORD_DETAIL(string ReaderData)
        {
            try
            {
                string P_PROCID = "PDA_MM0042_GET_ORD_DETAIL";
                string[] parameter = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET" };

                string[] val = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(P_PROCID, parameter, val, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The grid gets a fresh ObservableCollection, which Process relies on when it
                    // patches RST_QTY in place after an "I" booking.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                    // On an empty result the previous grid stays and focus returns to ORDERNO for
                    // another entry.
                    ClsModule.SetFocus(ORDERNO);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0042_GET_ORD_DETAIL");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                // Overwriting LOTNO first means the LOTNO parameter below is ReaderData
                // uppercased.
                this.LOTNO.Text = ReaderData;

                var procItem = PROC_DIV.SelectedItem as Data.CommonData;

                // Both a selected item and non-empty display text are required; otherwise an alert
                // is shown and nothing is sent.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                string P_PROCID = "PDA_MM0042_PROCESS";
                string[] parameter = { "COCD", "PLANT_CD", "PROC_DIV", "LOTNO", "ORDERNO", "WH_DIV", "QTY", "USER_ID", "LANG_SET" };
                object[] val = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, this.LOTNO.Text.ToUpper(), this.ORDERNO.Text.ToUpper(), Global_Variable.gsWhDiv, ClsModule.GfCheckNumeric(this.QTY), Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(P_PROCID, parameter, val, null);

                if (ClsModule.GfCheckDataSet(ds))
                {

                    // "I" increments the counter and patches the matching row. For example,
                    // WORKTOTAL "3" becomes "4". Any other code decrements the counter and reloads
                    // the whole detail.
                    if (procItem.CODE == "I")
                    {
                        this.WORKTOTAL.Text = (Convert.ToInt32(this.WORKTOTAL.Text) + 1).ToString();

                        // If the grid was never loaded, an empty collection is used, so the loop
                        // finds nothing and only the counter changes.
                        var items = TABLE.ItemsSource as ObservableCollection<TableData>;

                        if (items == null)
                            items = new ObservableCollection<TableData>();

                        foreach (var item in items)
                        {
                            // SEQ values are compared after uppercasing both sides, and only the
                            // first result row supplies SEQ and RST_QTY.
                            if (item.SEQ.ToUpper() == ds.Tables[0].Rows[0]["SEQ"].ToString().ToUpper())
                            {
                                item.RST_QTY = ds.Tables[0].Rows[0]["RST_QTY"].ToString();
                                continue;
                            }
                        }
                        // Forces the grid to redraw the changed RST_QTY values.
                        TABLE.RefreshData();
                    }
                    else
                    {
                        // Keeps the counter from going negative: "3" becomes "2", but "0" stays
                        // "0" because 0 - 1 is -1, which is not greater than -1.
                        if (Convert.ToInt32(this.WORKTOTAL.Text) - 1 > -1)
                        {
                            this.WORKTOTAL.Text = (Convert.ToInt32(this.WORKTOTAL.Text) - 1).ToString();
                        }
                        // Reloading the detail here also resets the grid selection and focus and
                        // plays its own OK or NG sound before the sound below.
                        await GetORD_DETAIL(this.ORDERNO.Text);
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0042_PROCESS");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Maps every row to a TableData; an empty table yields an empty collection, and DBNull
            // values become empty strings through ToString.
            ObservableCollection<TableData> datas = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData()
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    ORD_QTY = dr["ORD_QTY"].ToString(),
                    RST_QTY = dr["RST_QTY"].ToString(),
                    SEQ = dr["SEQ"].ToString()
                };

                datas.Add(data);
            }

            return datas;
        }

        #endregion

    }

}
