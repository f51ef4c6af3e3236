/*
 * Runs a handheld check-entry page for a mold code. The user types or scans a code, the page looks
 * up its name, lists check items for the chosen date and check division, and posts a judgment for
 * the selected row. Scanner text arrives through the "ScanReceived" message while the page is
 * visible. MOLD_CD_Completed leads to GetMoldInfo, which on a hit fills the code and name and then
 * calls GetData. Save runs Process on the selected row and then GetData again. Most handlers
 * return focus to MOLD_CD so the next scan lands there.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;

using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using TELROTRA;
using System.Data;
using TELROTRA.Data;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1041 : ContentPage
    {
        /// <summary>
        /// Editors that ScanEditText and MenuPopup work on; InitForm adds only MOLD_CD, so that is
        /// the one field scans can fill.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        public MD1041()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the CHK_DIV and JUDGMENT
            // lists finish loading, and InitForm reports its own errors instead of throwing them
            // here.
            InitForm();
        }
         protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing limits scans to the time this
            // page is shown, and stops a second handler from being added each time the page
            // reappears.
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
            // Returning true marks the hardware back press as handled, so the default navigation
            // is skipped and BackButton_Clicked decides what happens.
            return true;
        }

        #region ----- Menu Event ----

        // ▼= Back Btn
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }
        // ▼= Menu Btn
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }
        // ▼= Search Btn
        private async void Search_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // GetData catches and reports its own exceptions, so this catch mainly sees
                // failures from setting focus.
                await GetData();
                ClsModule.SetFocus(MOLD_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Search_Clicked");
            }
        }
        // ▼= Save Btn
        private async void Save_Clicked(object sender, System.EventArgs e)
        {
           await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Process must finish before GetData so the reloaded grid shows the posted
                    // judgment. GetData also clears the selection, so the next save needs a row
                    // picked again. With no row selected, Process does nothing but the list is
                    // still refreshed.
                    await Process();
                    await GetData();
                    ClsModule.SetFocus(MOLD_CD);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Save_Clicked");
                }
            });
        }
        #endregion

        #region ---- Event ----
        // ▼= Mold Code Event
        private async void MOLD_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                 // The code is upper-cased before the lookup, and on a hit GetMoldInfo writes this
                 // upper-cased value back into MOLD_CD.
                 await GetMoldInfo(MOLD_CD.Text.ToUpper());
                 ClsModule.SetFocus(MOLD_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "MOLD_CD_Completed");
            }
        }
        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            if (e.Item == null)
                return;

            try
            {
                // The tapped row becomes TABLE.SelectedItem, which Process reads on save. This
                // handler only sends focus back to MOLD_CD and ignores any error in doing so.
                ClsModule.SetFocus(MOLD_CD);
            }
            catch
            {
            }
        }
        /// <summary>
        /// This handler and the CHK_DIV and JUDGE handlers below only refocus MOLD_CD. The list is
        /// not reloaded until Search, Save or a mold lookup calls GetData.
        /// </summary>
        private void DATE_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(MOLD_CD);
        }
        private void CHK_DIV_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(MOLD_CD);
        }
        private void JUDGE_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(MOLD_CD);
        }

        #endregion

        # region ---- QR/Barcode Scanner ----
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast requires this handler to be attached to a TextEdit; any other sender
                // throws InvalidCastException, which is shown as a scan error.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        #endregion

        #region --- DB CONNECT ----
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(MOLD_CD);
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // Both pickers are filled from P_CODE_DEF with a group and a code argument.
                // GetData later needs a CHK_DIV item and Process needs a JUDGMENT item; each
                // alerts and stops when its item is missing.
                await ClsModule.GetCommonData(CHK_DIV, "P_CODE_DEF", "CHK_DIV", "C02", "");
                await ClsModule.GetCommonData(JUDGMENT, "P_CODE_DEF", "PM_JUDGE", "P02", "");
                ClsModule.SetFocus(MOLD_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        
        // ▼= PDA_MD1050_GET_MOLD_INFO
        private async Task GetMoldInfo(string ReaderData)
        {
            try
            {
                string sSpName = "PDA_MD1050_GET_MOLD_INFO";
                string[] sParamName = { "COCD", "PLANT_CD", "MOLDCD",
                                        "USER_ID", "LANG_SET" };
                object[] oParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData,
                                         Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sSpName, sParamName, oParamValue, null);
                // If the check passes with zero rows, the code and name fields are left as they
                // are and GetData is skipped, but the OK sound still plays. A failed check clears
                // both fields and plays NG.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        MOLD_CD.Text = ReaderData;
                        MOLD_NM.Text = ds.Tables[0].Rows[0]["MOLD_NM"].ToString();

                        await GetData();
                    }

                    ClsModule.GpPlaySound(Sound.OK);

                }
                else
                {
                    MOLD_CD.Text = "";
                    MOLD_NM.Text = "";
                    ClsModule.GpPlaySound(Sound.NG);
                }

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MD1050_GET_MOLD_INFO");
            }
        }
        private async Task GetData()
        {
            try
            {        
                CommonData Cmm = CHK_DIV.SelectedItem as CommonData;
                // A selected CommonData item and non-empty display text are both required;
                // otherwise the user is alerted and no request is sent.
                if (Cmm == null || string.IsNullOrEmpty(CHK_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "CHECK DIV");
                    return;
                }

                string sSpName = "PDA_MD1050_GET_LIST";
                string[] sParamName = { "COCD", "PLANT_CD", "CHK_DATE", "MOLDCD", "CHK_DIV",
                                        "USER_ID", "LANG_SET" };
                // PROC_DATE is sent as an eight-digit yyyyMMdd string. If the date editor has no
                // value, .Value throws and the catch below reports it.
                object[] oParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, PROC_DATE.Date.Value.ToString("yyyyMMdd"), MOLD_CD.Text, Cmm.CODE,
                                         Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sSpName, sParamName, oParamValue, null);
                // The grid is replaced only when the check passes. The selection is then cleared
                // so a row from the previous list is not left selected.
                if (ClsModule.GfCheckDataSet(ds, true))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MD1050_GET_LIST");
            }

        }
        // ▼= PDA_MD1050_PROCESS
        private async Task Process()
        {
            try
            {
                // Without a selected row the method returns silently, with no alert or sound.
                if (TABLE != null && TABLE.SelectedItem != null)
                {
                    TableData Table = TABLE.SelectedItem as TableData;

                    CommonData JudgeCmm = JUDGMENT.SelectedItem as CommonData;
                    if (JudgeCmm == null || string.IsNullOrEmpty(JUDGMENT.DisplayText))
                    {
                        ClsModule.DisplayAlert("", "JUDGMENT");
                        return;
                    }


                    string sSpName = "PDA_MD1050_PROCESS";
                    string[] sParamName = { "COCD", "PLANT_CD", "PLAN_DATE", "EQUIP_CD", "CHK_DIV", "CHK_SEQ", "CHK_DATE", "JUDGE2", "USER_ID", "LANG_SET" };
                    // EQUIP_CD takes whatever code MOLD_CD holds at save time. PLAN_DATE,
                    // CHK_DIV_CODE and CHK_SEQ come from the selected row, and CHK_DATE comes from
                    // the date editor.
                    object[] oParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, Table.PLAN_DATE, MOLD_CD.Text, Table.CHK_DIV_CODE, Table.CHK_SEQ, PROC_DATE.Date.Value.ToString("yyyyMMdd"), JudgeCmm.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                    DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sSpName, sParamName, oParamValue, null);
                    if (ClsModule.GfCheckDataSet(ds))
                    {
                        ClsModule.GpPlaySound(Sound.OK);
                    }
                    else
                    {
                        ClsModule.GpPlaySound(Sound.NG);
                    }
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MD1050_PROCESS");
            }

        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tablelist = new ObservableCollection<TableData>();
            // Each row becomes one TableData in row order, with every column converted by
            // ToString. A DBNull value becomes an empty string, and a numeric CHK_SEQ of 3 becomes
            // "3". A missing column throws and is reported by GetData's catch. An empty table
            // gives an empty collection, which clears the grid.
            foreach (DataRow dr in dt.Rows)
            {
                TableData table = new TableData
                {
                    PLAN_DATE = dr["PLAN_DATE"].ToString(),
                    CHK_DIV = dr["CHK_DIV"].ToString(),
                    CHK_ITEM = dr["CHK_ITEM"].ToString(),
                    MEAS_DETAIL = dr["MEAS_DETAIL"].ToString(),
                    CHK_BF = dr["CHK_BF"].ToString(),
                    CHK_AF = dr["CHK_AF"].ToString(),
                    AF_MEAS = dr["AF_MEAS"].ToString(),
                    CHK_DIV_CODE = dr["CHK_DIV_CODE"].ToString(),
                    CHK_SEQ = dr["CHK_SEQ"].ToString()
                };
                tablelist.Add(table);
            }

            return tablelist;
        }
        #endregion 

    }

}
