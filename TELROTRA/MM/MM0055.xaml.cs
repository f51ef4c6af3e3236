/*
 * A handheld-scanner page that takes a warehouse, a storage location and lot numbers, and sends
 * each lot to the PDA_MM0055_PROCESS_BLOCK web service under the chosen process division. The page
 * then reloads the block list shown in TABLE. InitForm fills the two pickers and registers LOC_CD
 * and LOTNO in TextEditList. Scans arrive through MessagingCenter only while the page is visible.
 * A scan goes into whichever registered editor has focus; if neither does, it is routed by its
 * length. Each service call first requires a selected warehouse and reports MSG226 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using DevExpress.XamarinForms.Editors;

using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using TELROTRA.Data;
using Xamarin.Essentials;

namespace TELROTRA.MM
{
    public partial class MM0055 : ContentPage
    {
        /// <summary>
        /// Holds the editors that scans may target and that the menu popup receives; InitForm fills
        /// it with LOC_CD and LOTNO, so scan routing by focus only works after InitForm has run.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        public MM0055()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            // OnAppearing subscribes every time the page is shown, and the matching Unsubscribe in
            // OnDisappearing keeps the handler from being registered twice.
            MessagingCenter.Subscribe<object, string>(
                this, "ScanReceived",
                (sender, arg) =>
                {
                    string strKeyData = arg.ToUpper();
                    // Only editors in TextEditList count; a focused control outside the list falls
                    // through to the length-based routing below.
                    if (TextEditList.Where(x => x.IsFocused == true).Count() > 0)
                    {
                        TextEdit txtTemp = TextEditList.Where(x => x.IsFocused == true).FirstOrDefault();
                        if (txtTemp != null)
                        {
                            txtTemp.Text = strKeyData;
                            txtTemp.SelectAll();
                        }
                    }
                    else
                    {
                        // With no registered editor focused, a value of at most 10 characters is
                        // taken as a location code, and a longer one as a lot number. For example,
                        // "A01-02" (6 characters) goes to LOC_CD, while a 15-character label goes
                        // to LOTNO.
                        if (strKeyData.Length <= 10)
                        {
                            LOC_CD.Text = strKeyData;
                            LOC_CD.SelectAll();
                        }
                        else
                        {
                            LOTNO.Text = strKeyData;
                            LOTNO.SelectAll();
                        }
                    }
                    // Runs after every scan, whichever editor received the text.
                    Global_Variable.DroidSvr.EnterKeyboard();
                });
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true stops the platform's default back handling, so leaving the page goes
            // only through BackButton_Clicked.
            return true;
        }

        #region  Event
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        async void BUTTON_OK_Clicked(System.Object sender, System.EventArgs e)
        {
            // Reloads the block list before processing the lot currently typed in LOTNO; Process
            // reloads it again when the service reports success.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await GetBlockList();
                    await Process(LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "BUTTON_OK_Clicked");
                }
            });
        }

        async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    var WhCdSelectItem = WH_CD.SelectedItem as CommonData;
                    if (WhCdSelectItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                    {
                        ClsModule.GpMsgBox("MSG226");
                        return;
                    }
                    else
                    {
                        // The popup receives the warehouse code; awaiting PopupClosedTask suspends
                        // this handler until the popup returns a location.
                        MM0055_1 popup = new MM0055_1(WhCdSelectItem.CODE);
                        await ClsModule.NavigationPushAsync(popup);

                        string local_data = await popup.PopupClosedTask;

                        // A null or empty result means no location was chosen, so LOC_CD keeps its
                        // previous value; otherwise the code is checked against the server.
                        if (!string.IsNullOrEmpty(local_data))
                        {
                            LOC_CD.Text = local_data;
                            await GetLOC_CD(LOC_CD.Text.ToUpper());
                        }
                    }
                }
                catch (Exception ex1)
                {
                    ClsModule.GpMsgBox(ex1.Message, "LOC_Clicked");
                }
            });
        }

        async void LOC_Completed(System.Object sender, System.EventArgs e)
        {
            try
            {
                await GetLOC_CD(LOC_CD.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_Completed");
            }
        }

        async void LOTNO_Completed(System.Object sender, System.EventArgs e)
        {
            try
            {
                await GetBlockList();
                // With the auto checkbox ticked, pressing Enter in LOTNO processes the lot
                // immediately; otherwise only the list is refreshed and BUTTON_OK must be pressed.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(LOTNO.Text.ToUpper());
                }
                // Focus returns to LOTNO so the next lot can be scanned straight away.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void WH_CD_SelectionChanged(System.Object sender, System.EventArgs e)
        {
            ClsModule.SetFocus(LOC_CD);
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast throws InvalidCastException when the sender is not a TextEdit; the
                // catch below reports it.
                TextEdit _text = (TextEdit)sender;
                ClsModule.LoadCameraScanner(_text);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        /// <summary>
        /// Clears only the entry fields and the table; the warehouse, the process division and the
        /// auto checkbox keep their values.
        /// </summary>
        private void INIT_Clicked(object sender, EventArgs e)
        {
            LOC_CD.Text = "";
            LOC_NM.Text = "";
            LOTNO.Text = "";
            TABLE.ItemsSource = null;
        }
        void CHECK_AUTO_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // The key is built from the runtime type name, giving "MM0055_CHK"; InitForm reads the
            // same key back.
            Xamarin.Essentials.Preferences.Set($"{GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);
        }
        #endregion
        #region 초기 세팅
        /// <summary>
        /// Declared async void and called from the constructor without being awaited, so the
        /// constructor returns before the picker data has loaded.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                // The checkbox's current value is the default used when no preference has been
                // saved yet.
                CHECK_AUTO.IsChecked = Preferences.Get($"{GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);
                LOTNO.Text = "";
                LOC_CD.Text = "";
                LOC_NM.Text = "";
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");

                await ClsModule.GetCommonData(WH_CD, "PQ_WH_CD", Global_Variable.gsWhDiv, "Q11");

                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        #endregion
        #region 조회
        async Task GetBlockList()
        {
            try
            {
                var WhCdSelectItem = WH_CD.SelectedItem as CommonData;
                if (WhCdSelectItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                else
                {
                    string sURL = "PDA_MM0055_GET_BLOCK_LIST";
                    string[] sParamList = { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                    object[] oValueList = { Global_Variable.Cocd, Global_Variable.PlantCd, WhCdSelectItem.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                    DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sURL, sParamList, oValueList);

                    // If the dataset check fails, the table keeps its previous rows instead of
                    // being cleared.
                    if (ClsModule.GfCheckDataSet(ds))
                    {
                        // Only the first table of the result is shown; the selection is cleared so
                        // no stale row stays highlighted.
                        TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                        TABLE.SelectedItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0055_GET_BLOCK_LIST");
            }
        }
        async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                var WhCdSelectItem = WH_CD.SelectedItem as CommonData;
                if (WhCdSelectItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string sURL = "PDA_MM0055_GET_LOC_CD";
                // Parameter names and values match by position, so both arrays must keep the same
                // order and length (six here).
                string[] sParamList = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] oValueList = { Global_Variable.Cocd, Global_Variable.PlantCd, WhCdSelectItem.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sURL, sParamList, oValueList);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Reads the first row of the last table in the result. LOC_CD is overwritten
                    // with the server's value, so the editor shows the stored form of the code.
                    LOC_CD.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["LOC_CD"].ToString();
                    LOC_NM.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["LOC_NM"].ToString();

                    // The warehouse picker is moved to the warehouse the location belongs to,
                    // which may differ from the one selected before.
                    ClsModule.GpSetWhcd(WH_CD, ds.Tables[ds.Tables.Count - 1].Rows[0]["WH_CD"].ToString());

                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // Focus goes back to LOC_CD so a wrong location can be rescanned at once.
                    ClsModule.SetFocus(LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_GET_LOC_CD");
            }
        }

        #endregion

        async Task Process(string ReaderData)
        {
            try
            {
                // Writes the uppercased value back, so the lot the user sees matches the one sent
                // to the service.
                LOTNO.Text = ReaderData;
                var ProcDivSelectItem = PROC_DIV.SelectedItem as CommonData;
                var WhCdSelectItem = WH_CD.SelectedItem as CommonData;
                // The checks run in order: warehouse, then process division, then location. The
                // first missing value stops processing with its own message.
                if (WhCdSelectItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                if (ProcDivSelectItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                if (string.IsNullOrEmpty(LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                string sURL = "PDA_MM0055_PROCESS_BLOCK";
                string[] sParamList = { "COCD", "PLANT_CD", "PROC_DIV", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                // The eight values line up with the eight names above; the location and lot are
                // uppercased again before sending.
                object[] oValueList = { Global_Variable.Cocd, Global_Variable.PlantCd, ProcDivSelectItem.CODE, WhCdSelectItem.CODE, LOC_CD.Text.ToUpper(), LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sURL, sParamList, oValueList);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // After a successful process the table is reloaded so it reflects the change
                    // on the server.
                    await GetBlockList();
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0055_PROCESS_BLOCK");
            }
        }

        /// <summary>
        /// Converts each row into a TableData holding four string columns. An empty table yields an
        /// empty collection, and a missing column makes the DataRow indexer throw
        /// ArgumentException.
        /// </summary>
        ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> t = new ObservableCollection<TableData>();
            foreach (DataRow row in dt.Rows)
            {
                TableData tableData = new TableData
                {
                    BARCODE = row["BARCODE"].ToString(),
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    QTY = row["QTY"].ToString()
                };
                t.Add(tableData);
            }
            return t;
        }
    }

}
