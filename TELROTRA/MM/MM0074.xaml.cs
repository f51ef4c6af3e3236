/*
 * A Xamarin.Forms page that loads an order's item list and then posts scanned lot numbers against
 * that order. Scans arrive through MessagingCenter only while the page is visible. A scan goes to
 * the focused editor if there is one. Otherwise it goes to ORDERNO or LOTNO, depending on whether
 * it passes the order check. Posting a lot calls the process service with the chosen PROC_DIV
 * code, then reloads the order list so TABLE reflects the change, and keeps a per-page count in
 * WORKTOTAL.
 */
using Rg.Plugins.Popup.Services;
using BarcodeScanner.Mobile;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TELROTRA.Data;
using TELROTRA.Resx;
using Xamarin.CommunityToolkit.Extensions;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0074 : ContentPage
    {
        /// <summary>
        /// Editors that the scan handler and the menu popup work with; InitForm fills it with
        /// ORDERNO and then LOTNO.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();


        public MM0074()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing keeps scans away from hidden
            // pages; each appearance subscribes again after the previous removal.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string ReaderData = arg.ToUpper();

                // A focused editor takes the scan as is; only when neither editor is focused does
                // GfCheckOrder decide which field receives it.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    var Entry = TextEditList.Where(x => x.IsFocused).FirstOrDefault();
                    if (Entry != null)
                    {
                        Entry.Text = ReaderData;
                        Entry.SelectAll();
                    }
                }
                else
                {
                    if (ClsModule.GfCheckOrder(ReaderData))
                    {
                        ORDERNO.Text = ReaderData;
                        ORDERNO.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = ReaderData;
                        LOTNO.SelectAll();
                    }
                }
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }



        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back navigation, so leaving the page always goes
            // through ClsModule.BackBtnClick.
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
        /// GetOrderList catches its own exceptions, so focus moves to LOTNO even when the lookup
        /// fails.
        /// </summary>
        private async void ORDER_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetOrderList(ORDERNO.Text);
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "ORDER_Completed");
            }
        }


        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The lot text is upper-cased and converted with mode "A", and the converted value
                // is written back so the field shows what is posted.
                string ReaderData = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(),"A");

                LOTNO.Text = ReaderData;

                await Process(ReaderData);

                // Focus returns to LOTNO after each attempt so the next lot can be scanned
                // straight away.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        private async void List_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    MM0074_1 popup = new MM0074_1();
                    await ClsModule.NavigationPushAsync(popup);

                    // Waits until the popup closes; a null or empty result leaves ORDERNO and the
                    // table unchanged.
                    string ReaderData = await popup.PopupClosedTask;
                    if (!string.IsNullOrEmpty(ReaderData))
                    {
                        ORDERNO.Text = ReaderData.ToUpper();
                        await GetOrderList(ORDERNO.Text);
                        ClsModule.SetFocus(LOTNO);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "List_Clicked");
                }
            });
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a TextEdit; any other control makes the cast throw, which is
                // reported as "Scan error".
                var Entry = (DevExpress.XamarinForms.Editors.TextEdit)sender;

                ClsModule.LoadCameraScanner(Entry);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #region << 사용자 함수 >>
        /// <summary>
        /// Runs as async void from the constructor, so the constructor returns before PROC_DIV is
        /// loaded; failures are caught and shown rather than thrown.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(ORDERNO);
                TextEditList.Add(LOTNO);

                TITLE.Text = Global_Variable.gsPageTitle;

                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // The count restarts at zero for each new page instance and changes only on
                // successful postings in Process.
                WORKTOTAL.Text = "0";

                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// A process division must be chosen first; with an empty PROC_DIV the alert is shown and
        /// no service call is made.
        /// </summary>
        private async System.Threading.Tasks.Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                if (string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                CommonData procDiv = PROC_DIV.SelectedItem as CommonData;

                string hdlrCd = "PDA_MM0074_PROCESS";
                // Names are matched to parameterValues by position, so both arrays must keep the
                // same order and length.
                string[] parameterst = {
                    "COCD", 
                    "PLANT_CD", 
                    "PROC_DIV", 
                    "LOTNO", 
                    "WH_DIV",
                    "ORDERNO",
                    "USER_ID", 
                    "LANG_SET"
                };
                object[] parameterValues = { 
                    Global_Variable.Cocd, 
                    Global_Variable.PlantCd, 
                    procDiv.CODE,
                    LOTNO.Text.ToUpper(), 
                    Global_Variable.gsWhDiv,
                    ORDERNO.Text.ToUpper(), 
                    Global_Variable.gsUserID, 
                    Global_Variable.gsLangSet
                };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(hdlrCd, parameterst, parameterValues, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // After a successful posting, the order list is reloaded so TABLE shows the
                    // server's updated rows.
                    await GetOrderList(ORDERNO.Text);

                    // Code "I" adds one, and any other code subtracts one without going below
                    // zero: 3 becomes 2, 1 becomes 0, and 0 stays 0.
                    if (procDiv.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                    }
                    // GetOrderList has already played its own OK or NG sound, so a successful
                    // posting plays two sounds.
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0074_PROCESS");
            }
        }


        #region 프로시져 처리

        /// <summary>
        /// OrderNo is sent exactly as passed; callers that read ORDERNO.Text directly send it
        /// without upper-casing it here.
        /// </summary>
        private async System.Threading.Tasks.Task GetOrderList(string OrderNo)
        {
            try
            {
                string hdlrCd = "PDA_MM0074_GET_ORD_LIST";
                string[] parameterst = {
                    "COCD",
                    "PLANT_CD",
                    "ORDERNO",
                    "USER_ID",
                    "LANG_SET"
                };
                object[] parameterValues = {
                    Global_Variable.Cocd,
                    Global_Variable.PlantCd,
                    OrderNo,
                    Global_Variable.gsUserID,
                    Global_Variable.gsLangSet
                };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(hdlrCd, parameterst, parameterValues, null);

                // If the check fails, TABLE keeps its previous items and only the NG sound is
                // played.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection after replacing ItemsSource leaves no row highlighted
                    // from the earlier list.
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {

                ClsModule.GpMsgBox(ex.Message, "PDA_MM0074_GET_ORD_LIST");
            }
        }


        #endregion

        #region 테이블 데이터 관련

        /// <summary>
        /// One row of TABLE; quantities are kept as the strings the service returned, not as
        /// numbers.
        /// </summary>
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ORD_QTY { get; set; }
            public string ITEM_NAME { get; set; }
            public string QTY { get; set; }
        }

        /// <summary>
        /// Maps each row of the first result table in order, so an empty table gives an empty
        /// collection. A missing column makes the DataRow indexer throw, and DBNull values become
        /// empty strings through ToString.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> TableData = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                var item = new TableData()
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ORD_QTY = row["ORD_QTY"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    QTY = row["QTY"].ToString()
                };
                TableData.Add(item);
            }
            return TableData;
        }

        #endregion
        #endregion
    }
}
