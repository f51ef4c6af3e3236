/*
 * A page for creating a barcode: the user checks a lot number against the server, searches for an
 * item, picks a row in the grid, enters a quantity and submits. Each call to the server goes
 * through ClsModule.ExecuteDBWebService_PDA, which takes a procedure name plus parallel arrays of
 * parameter names and values. The page hands the lot number back through PopupClosedTask when it
 * disappears. OnAppearing must run before that task is read, and the value is set in result by the
 * back path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

using System.Data;
using System.Collections.ObjectModel;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;

using static TELROTRA.MM.MM0080_2;
using TELROTRA.Resx;

using BarcodeScanner.Mobile;

namespace TELROTRA.MM
{
    public partial class MM0080_3 : ContentPage
    {
        /// <summary>
        /// Null until OnAppearing runs, so read PopupClosedTask only after the page has appeared.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        
        /// <summary>
        /// Stays empty unless the back path runs while LOTNO has text; OnDisappearing passes it to
        /// the caller.
        /// </summary>
        private string result = string.Empty;
        /// <summary>
        /// The editors that receive scanned text; InitForm adds LOTNO as the only one.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0080_3()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            // A new source is made on each appearing, so each showing of the page gives the caller
            // its own task.
            _taskCompletionSource = new TaskCompletionSource<string>();
            // Scans are routed to the editors only while the page is visible; OnDisappearing
            // removes this subscription.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) => {
                // 스캔 내용 받아서 조건 확인하기
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            // Completes the awaiting caller with the lot number, or with an empty string if none
            // was recorded.
            _taskCompletionSource.SetResult(result);
            MessagingCenter.Unsubscribe<object,string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back key goes through the same path so the lot number is recorded;
            // returning true stops the default back navigation.
            BackButton_Clicked(null, null);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The result is set before BackBtnClick, so it is already in place when OnDisappearing
            // completes the task.
            if (!string.IsNullOrEmpty(LOTNO.Text))
            {
                result = LOTNO.Text;
            }
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        private async void ITEM_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                await GET_ITEM();
            });
        }
        private async void SUBMIT_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                await Process();
            });
        }
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // This handler is async void, so exceptions must be caught here or they would
                // escape the event.
                await GetEmptyBarCode(LOTNO.Text);
           }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; any other sender type throws, and the error is
                // shown as a scan error.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #region 함수
        public void InitForm()
        {
            try
            {
                // Called from the constructor after InitializeComponent, so the controls already
                // exist.
                TextEditList.Add(LOTNO);

                TITLE.Text = AppResources.CREATE_BCD;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
            }
            catch(Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");  
            }
        }

        private async Task Process()
        {
            // 확인
            try
            {
                string sItemCd = "";
                // A selected row is required; if that row has an empty item code, sItemCd stays
                // "".
                if (TABLE != null && TABLE.SelectedItem != null)
                {
                    TableData item = TABLE.SelectedItem as TableData;
                    if (!string.IsNullOrEmpty(item.ITEMCD))
                        sItemCd = item.ITEMCD;
                }
                else
                {
                    ClsModule.GpMsgBox("Select PARTNO", "Error");
                    return;
                }

                // The quantity must pass the integer check. For example, "abc" shows "Wrong QTY"
                // and nothing is sent.
                if (!ClsModule.GfCheckInt(QTY.Text)) { ClsModule.GpMsgBox("Wrong QTY", "Error"); return;}
                
                string pName = "PDA_MM0080_PROCESS_ITEMCD";

                string[] pSqlParameter = { "COCD", "PLANT_CD", "LOTNO", "QTY", "ITEMCD", "USER_ID", "LANG_SET" };

                // The values must line up position by position with the names in pSqlParameter.
                object[] pValue = { Global_Variable.Cocd, Global_Variable.PlantCd, LOTNO.Text, ClsModule.GfCheckNumeric(QTY), sItemCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pName, pSqlParameter, pValue, null);

                // On a successful result the page goes back, which also returns LOTNO to the
                // caller.
                if (ClsModule.GfCheckDataSet(ds)) BackButton_Clicked(null, null);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_PROCESS_ITEMCD");
            }
        }

        private async Task GetEmptyBarCode(string ReaderData)
        {
            try
            {
                string pName = "PDA_MM0080_GET_EMPTY_BCD";

                string[] pSqlParameter = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] pValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pName, pSqlParameter, pValue, null);
                // The quantity is reset to "0" whatever the lookup returns.
                QTY.Text = "0";
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // LOTNO is rewritten only when the lookup succeeds; otherwise only the NG
                    // sound plays.
                    LOTNO.Text = ReaderData;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
                // Focus returns to LOTNO so the next scan or entry lands there.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_GET_EMPTY_BCD");
            }
        }

        private async Task GET_ITEM()
        {
            try
            {
                string pName = "PDA_MM0080_GET_ITEM";

                string[] pSqlParameter = { "COCD", "PLANT_CD", "ITEMCD", "USER_ID", "LANG_SET" };
                // The item code is upper-cased before it is sent.
                object[] pValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ITEMCD.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pName, pSqlParameter, pValue, null);
                QTY.Text = "0";
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection makes the user pick a row from the new results before
                    // Process accepts a submit.
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_GET_ITEM");
            }
        }

        /// <summary>
        /// Builds one TableData per row; a DBNull field becomes an empty string, and a missing
        /// column throws, which GET_ITEM catches.
        /// </summary>
        ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> item = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    CLASSIFY1 = dr["CLASSIFY1"].ToString()
                };
                item.Add(data);
            }
            return item;
        }
        #endregion

        /// <summary>
        /// The row model bound to the grid; Process reads ITEMCD from the selected row.
        /// </summary>
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string CLASSIFY1 { get; set; }
        }
    }
}
