/*
 * Drives a handheld page that scans delivery order numbers (DONO) and lot or pallet numbers
 * (LOTNO), registers each lot against the order through server procedures, and finally confirms
 * the order. Scans arrive either as "ScanReceived" messages while the page is shown or as typed
 * entries. An order entry loads the vendor name and the detail grid. A lot entry normalizes the
 * barcode, looks it up, runs Process when auto mode is on, and then reloads the grid. Every server
 * call goes through ExecuteDBWebService_PDA with parallel column-name and value arrays, so both
 * arrays must keep the same order and length.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using DevExpress.XamarinForms.DataGrid;
using static TELROTRA.ClsModule;
using DevExpress.XamarinForms.Editors;
using static TELROTRA.Global_Variable;
using DevExpress.XamarinForms.DataForm;
using Rg.Plugins.Popup.Services;
using TELROTRA.Data;

namespace TELROTRA.SD
{
    public partial class SD0055 : ContentPage
    {
        /// <summary>
        /// Holds the DONO and LOTNO editors, which InitForm adds. The scan handler uses it to find
        /// the focused field, and it is also passed to MenuPopup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public SD0055()
        {
            InitializeComponent();

            InitForm();
        }
        #region 이벤트...
        protected override void OnAppearing()
        {
            // This subscription is paired with the Unsubscribe in OnDisappearing, so the page
            // handles scanner input only while it is on screen.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string ReaderData = arg.ToUpper();

                // A focused editor takes the scan as is. Otherwise GfCheckOrder decides the
                // target: a value it accepts goes to DONO, and anything else goes to LOTNO.
                if (TextEditList.Where(x => x.IsFocused == true).Count() > 0)
                {
                    var TextEdit = TextEditList.Where(x => x.IsFocused == true).FirstOrDefault();
                    if(TextEdit!=null)
                    {
                        TextEdit.Text = ReaderData;
                        TextEdit.SelectAll();
                    }    
                }
                else
                {
                    if(ClsModule.GfCheckOrder(ReaderData))
                    {
                        DONO.Text = ReaderData;
                        DONO.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = ReaderData;
                        LOTNO.SelectAll();
                    }
                }
                //서버에서 키보드 열기
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so navigation happens only through
            // BackBtnClick.
            BackButton_Clicked(null, null);

            return true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        /// <summary>
        /// Confirmation runs only after the user answers yes in the dialog. It works on whatever
        /// DONO currently holds.
        /// </summary>
        private async void BUTTON_CONFIRM_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    //ERP확정 처리
                    bool blRet = await ClsModule.GpMsgBox("Confirm ERP I/F 시키시겠습니까?", "Confirm", true);
                    if (blRet == true)
                    {
                        await ProcessConfirm(DONO.Text);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "CONFIRM_Clicked");
                }
            });
        }

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // The LOTNO.Text passed to Process is read after GetLOTNO_INFO completes, so
                    // Process gets any LOTNO value the server returned rather than the typed text.
                    // Unlike LOTNO_Completed, this button runs Process whatever CHECK_AUTO is set
                    // to.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                    await Process( LOTNO.Text.ToUpper());

                    await GetDO_DETAIL(DONO.Text.ToUpper(), false);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
            
        }

        /// <summary>
        /// Opens the order search popup and waits on PopupClosedTask for the chosen order number. A
        /// null or empty result leaves DONO and the grid unchanged.
        /// </summary>
        private async void ORDER_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    //출하팝업
                    SD0055_1 popup = new SD0055_1();
                    await ClsModule.NavigationPushAsync(popup);

                    string PopupClosed = await popup.PopupClosedTask;
                    if (string.IsNullOrEmpty(PopupClosed) == false)
                    {
                        DONO.Text = PopupClosed;

                        await GetDONO(DONO.Text);

                        await GetDO_DETAIL(DONO.Text, true);
                    }

                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message , "ORDER_Clicked");
                }
            });
        }

        /// <summary>
        /// This handler is not wrapped in RunIsBusyTaskAsync. Passing true to GetDO_DETAIL plays
        /// the OK or NG sound depending on whether the order has detail rows.
        /// </summary>
        private async void DONO_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetDONO(DONO.Text.ToUpper());

                await GetDO_DETAIL(DONO.Text.ToUpper(), true);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "DONO_Completed");
            }
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // Converts the scanned text with mode "A" before anything else, so the lookup and
                // Process both use the converted barcode. Process is given BARCODE, not any LOTNO
                // value that GetLOTNO_INFO wrote into the field.
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(),"A");
                LOTNO.Text = BARCODE;

                await GetLOTNO_INFO(BARCODE);

                if(CHECK_AUTO.IsChecked==true)
                {
                    await Process(BARCODE);
                }

                // The grid is reloaded without sound because Process has already played one. Focus
                // then returns to LOTNO for the next scan.
                await GetDO_DETAIL(DONO.Text.ToUpper(), false);
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            var item = e.Item;
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender must be the TextEdit whose scanner icon was tapped. Any other sender
                // throws InvalidCastException, which the catch below reports.
                TextEdit TEXT = (TextEdit)sender;
                ClsModule.LoadCameraScanner(TEXT);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the page type name plus "_CHK", for example "SD0055_CHK". InitForm reads
            // the same key, so auto mode persists between visits.
            Preferences.Set(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        /// <summary>
        /// InitForm is async void and starts from the constructor, so the PROC_DIV list may still
        /// be loading after construction returns. Its exceptions are shown in a message box and
        /// never propagate.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                //필요한 체크박스
                CHECK_AUTO.IsChecked = Preferences.Get(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
                
                //TextEdit 이벤트
                TextEditList.Add(DONO);
                TextEditList.Add(LOTNO);

                //작업수량
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Loads the PROC_DIV choices. The code "I" passed here is the same one Process
                // tests to decide between incrementing and decrementing.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// Writes the scanned value into LOTNO first, so the field keeps it when the lookup returns
        /// no rows. Errors are shown but not rethrown, so callers go on to the next step.
        /// </summary>
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string[] strCOL = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] obj = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet }; ;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0055_GET_LOTNO_INFO", strCOL, obj);

                LOTNO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    LOTNO.Text = ds.Tables[0].Rows[0]["LOTNO"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_GET_LOTNO_INFO");
            }
        }
        /// <summary>
        /// VEND_NAME changes only when rows come back, so an order with no match leaves the
        /// previous vendor name showing.
        /// </summary>
        private async Task GetDONO(string ReaderData)
        {
            try
            {
                string[] strCOL = { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] obj = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet }; ;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0055_GET_DONO", strCOL, obj);

                DONO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    VEND_NAME.Text = ds.Tables[0].Rows[0]["VEND_NAME"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_GET_DONO");
            }
        }

        /// <summary>
        /// IsSound is true for order lookups and false for lot flows, where Process plays its own
        /// sound. When there are no rows, the grid keeps its previous contents and focus moves to
        /// DONO for a new order.
        /// </summary>
        private async Task GetDO_DETAIL(string ReaderData , Boolean IsSound)
        {
            try
            {
                string[] strCOL = { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] obj = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet }; ;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0055_GET_DO_DETAIL", strCOL, obj);

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    // The grid source is replaced with a fresh collection and its selection
                    // cleared. Focus goes to LOTNO so the next scan is treated as a lot.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    ClsModule.SetFocus(LOTNO);

                    if(IsSound==true)
                        ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(DONO);

                    if (IsSound == true)
                        ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_GET_DO_DETAIL");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                CommonData procItem = PROC_DIV.SelectedItem as CommonData;

                // A PROC_DIV choice is required. Without one the method shows an alert and returns
                // before any server call.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText) == true)
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                string[] strCOL = { "COCD", "PLANT_CD", "PROC_DIV", "PALLETNO", "DONO", "USER_ID", "LANG_SET" };
                // The LOTNO text is sent in the PALLETNO column, and the DONO is sent as it
                // stands.
                object[] obj = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, LOTNO.Text.ToUpper(), DONO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet }; ;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0055_PROCESS", strCOL, obj);

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    // For code "I", a successful call adds one to the counter, for example 4
                    // becomes 5, and copies the grid quantity from the result. Any other code
                    // subtracts one, stopping at zero.
                    if(procItem.CODE=="I")
                    {
                        //정상처리 되면 작업수량 증가
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                        // If the grid has no ObservableCollection source yet, an empty one is
                        // used, so the loop below does nothing.
                        var TableList = TABLE.ItemsSource as ObservableCollection<TableData>;
                        if (TableList == null)
                            TableList = new ObservableCollection<TableData>();

                        foreach (TableData item in TableList)
                        {
                            // Only the first result row's CONFIRM_QTY is read, and it is written
                            // to every grid row. If the server returns 12, all rows show 12.
                            item.CONFIRM_QTY = ds.Tables[0].Rows[0]["CONFIRM_QTY"].ToString();
                        }

                        TABLE.RefreshData();
                    }
                    else
                    {
                        // The check keeps the counter from going negative: 0 stays 0 and 3 becomes
                        // 2.
                        if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        }

                        // After a non-"I" process only the vendor name is refreshed here. The
                        // callers reload the grid afterwards.
                        await GetDONO(DONO.Text);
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
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_PROCESS");
            }
        }

        /// <summary>
        /// Sends the current DONO.Text to the confirm procedure.
        /// </summary>
        private async Task ProcessConfirm(string order)
        {
            try
            {
                string[] strCOL = { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] obj = { Global_Variable.Cocd, Global_Variable.PlantCd, DONO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet }; ;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0055_PROCESS_CONFIRM", strCOL, obj);

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    // On success the order, lot, vendor and grid are cleared for the next order.
                    // WORKTOTAL is not reset.
                    ClsModule.GpMsgBox("DONO " + DONO.Text + " : OK!!!!!", "Confirm");
                    DONO.Text = "";
                    LOTNO.Text = "";
                    VEND_NAME.Text = "";
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_PROCESS_CONFIRM");
            }
        }


        /// <summary>
        /// Maps each DataRow to a TableData by column name, with every value as a string. A missing
        /// column makes the DataRow indexer throw ArgumentException, which the catch in
        /// GetDO_DETAIL reports.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> list = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                var tableData = new TableData
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    CUST_ITEMCD = row["CUST_ITEMCD"].ToString(),
                    RST_QTY = row["RST_QTY"].ToString(),
                    CONFIRM_QTY = row["CONFIRM_QTY"].ToString(),
                    SEQ = row["SEQ"].ToString()
                };

                list.Add(tableData);
            }

            return list;
        }

    }

}
