/*
 * Loads a grid of rows from a stored procedure for the date, equipment, document and sequence this
 * page was opened with, and lets the user pick a row or look up a location by scan or typed code.
 * It then posts the row's item, quantities and lot back through a second stored procedure. The
 * constructor stores its four arguments in fields that every later database call reuses, and
 * InitForm then fills the warehouse picker and loads the grid. Picking a row copies its lot number
 * and lot sequence into fields, and every successful grid reload clears them again. Scans reach
 * the page through a messaging subscription that exists only while the page is shown.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1080_1 : ContentPage
    {
        /// <summary>
        /// Editors passed to the scan and menu helpers; InitForm adds only LOC_CD.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        string mPROC_DATE = "";
        string mEQUIP_CD = "";
        string mDOCNO = "";
        string mLOTNO = "";
        /// <summary>
        /// Set when a grid row is picked and reset by each successful GetItemCd, so a save right
        /// after a reload sends an empty lot and sequence 0.
        /// </summary>
        int mSEQ;
        int mLOTNO_SEQ;
        public MD1080_1(string _date, string _equip, string doc, int seq)
        {
            InitializeComponent();
            mPROC_DATE = _date;
            mEQUIP_CD = _equip;
            mDOCNO = doc;
            mSEQ = seq;
            // InitForm is async void, so the constructor returns before the picker and grid are
            // filled; any failure is caught and shown inside InitForm.
            InitForm();
        }
        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means scans are routed to
            // LOC_CD only while this page is visible.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }
        protected override void OnDisappearing() { MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived"); }
        /// <summary>
        /// Returning true stops the platform's own back handling, so the hardware back key goes
        /// through the same helper as the toolbar button.
        /// </summary>
        protected override bool OnBackButtonPressed() { BackButton_Clicked(null, null); return true; }
        private void BackButton_Clicked(object sender, EventArgs e) { ClsModule.BackBtnClick(); }
        private void Menu_Clicked(object sender, EventArgs e) { ClsModule.MenuPopup(TextEditList); }
        private async void Search_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // A reload also drops the current row selection and the stored lot fields.
                    await GetItemCd();
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Search_Clicked");
                }
            });
        }
        private async void Save_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await SUB_M_Process();
                    // SUB_M_Process catches its own errors, so focus returns to LOC_CD whether or
                    // not the save succeeded.
                    ClsModule.SetFocus(LOC_CD);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Save_Clicked");
                }
            });
        }
        private async void Return_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Only the processing date is passed on; the equipment, document and sequence
                    // stay with this page.
                    await ClsModule.NavigationPushAsync(new MD1080_2(mPROC_DATE));
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Return_Clicked");
                }
            });
        }
        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // The typed or scanned code is upper-cased before the lookup; a null Text would
                // throw here and be shown by the catch below.
                await GetLocCd(LOC_CD.Text.ToUpper());
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
        }
        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            // A tap that lands on no row gives a null item and changes nothing.
            if (e.Item == null) return;
            try
            {
                MD1080_1.TableData SelData = e.Item as MD1080_1.TableData;
                // If LOTNO_SEQ is not an integer, this throws before any field is changed, and the
                // error is shown to the user.
                mLOTNO_SEQ = Convert.ToInt32(SelData.LOTNO_SEQ);
                mLOTNO = SelData.LOTNO;
                ITEMCD.Text = SelData.ITEMCD;
                OUT_QTY.Text = SelData.OUT_QTY;
                // The quantities are copied as display text; on save they go through
                // GfCheckNumeric before being sent.
                USE_QTY.Text = SelData.USE_QTY;
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "TABLE_Selected");
            }
        }
         private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(LOC_CD);
        }
         private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so a control of another type raises an exception
                // that is reported below.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // The warehouse picker is filled before the grid loads; GetLocCd and SUB_M_Process
                // both refuse to run until a warehouse is chosen.
                await ClsModule.GetCommonData(WH_CD, "WH_CD", "R", "", "");
                await GetItemCd();
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        private async Task GetLocCd(string ReaderData)
        {
            try
            {
                CommonData WhCd = WH_CD.SelectedItem as CommonData;
                // Both a selected CommonData item and non-empty display text are required;
                // otherwise a message is shown and no call is made.
                if (WhCd == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                string[] spName = { "PDA_MD1080_GET_LOC_CD", };
                string[] parameters = new string[] { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET"};
                object[] values = { Global_Variable.Cocd, Global_Variable.PlantCd, WhCd.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet};
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], parameters, values);
                // A passing result with zero rows leaves the fields as typed but still plays the
                // OK sound; a failed check clears all three fields and plays NG.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        LOC_CD.Text = ds.Tables[0].Rows[0]["LOC_CD"].ToString();
                        LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();
                        ITEMCD.Text = ds.Tables[0].Rows[0]["ITEMCD"].ToString();
                        // The grid is reloaded after a location match, which also clears any
                        // picked row.
                        await GetItemCd();
                    }
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    LOC_CD.Text = "";
                    LOC_NM.Text = "";
                    ITEMCD.Text = "";
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception er)
            {
                ClsModule.GpMsgBox(er.Message, "PDA_MD1080_GET_LOC_CD");
            }
        }
        private async Task GetItemCd()
        {
            try
            {
                string[] spName = { "PDA_MD1080_GET_ITEM", };
                string[] parameters = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "EQUIP_CD", "CHK_DIV", "CHK_SEQ", "SEQ", "DOCNO", "USER_ID", "LANG_SET" };
                // CHK_DIV "R" and CHK_SEQ 0 are fixed here and sent the same way by SUB_M_Process.
                object[] values = { Global_Variable.Cocd, Global_Variable.PlantCd, mPROC_DATE, mEQUIP_CD, "R", 0, mSEQ, mDOCNO, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], parameters, values);
                // The grid and the lot fields are only replaced when the check passes; on failure
                // the old rows and selection stay as they were.
                if (ClsModule.GfCheckDataSet(ds, true))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the highlighted row together with mLOTNO and mLOTNO_SEQ keeps the
                    // stored lot from pointing at a row that is no longer selected.
                    TABLE.SelectedItem = null;
                    mLOTNO_SEQ = 0;
                    mLOTNO = "";
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception er)
            {
                ClsModule.GpMsgBox(er.Message, "PDA_MD1080_GET_ITEM");
            }
        }
        private async Task SUB_M_Process()
        {
            try
            {
                CommonData WhCd = WH_CD.SelectedItem as CommonData;
                if (WhCd == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                string[] spName = { "POP_SUB_M_PROCESS" };
                string[] parameters = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "EQUIP_CD", "CHK_DIV", "CHK_SEQ", "SEQ", "DOCNO", "ITEMCD", "OUT_QTY", "USE_QTY", "REMARK", "LOTNO", "LOTNO_SEQ", "WH_CD", "USER_ID", "LANG_SET" };
                // The item and quantities come from the editors, while the lot comes from the last
                // picked row; for example, picking a row whose LOTNO_SEQ is "3" sends 3, but after
                // a reload with no new pick it sends "" and 0.
                object[] values = { Global_Variable.Cocd, Global_Variable.PlantCd, mPROC_DATE, mEQUIP_CD, "R", 0, mSEQ, mDOCNO, ITEMCD.Text, ClsModule.GfCheckNumeric(OUT_QTY), ClsModule.GfCheckNumeric(USE_QTY), "PDA", mLOTNO, mLOTNO_SEQ, WhCd.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], parameters, values);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    // After a successful save the grid is refreshed from the server, and that
                    // refresh also clears the selection and lot fields.
                    await GetItemCd();
                }
                else ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception er)
            {
                ClsModule.GpMsgBox(er.Message, "POP_SUB_M_PROCESS");
            }
        }
        /// <summary>
        /// Every cell is turned into a string with ToString, so a DBNull value becomes an empty
        /// string; a missing column throws, and GetItemCd's catch reports it.
        /// </summary>
        private ObservableCollection<MD1080_1.TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<MD1080_1.TableData> data = new ObservableCollection<MD1080_1.TableData>();

            foreach (DataRow row in dt.Rows)
            {
                TableData _Data = new TableData()
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    SPEC = row["SPEC"].ToString(),
                    LOC_NM = row["LOC_NM"].ToString(),
                    OUT_QTY = row["OUT_QTY"].ToString(),
                    USE_QTY = row["USE_QTY"].ToString(),
                    LOTNO = row["LOTNO"].ToString(),
                    LOTNO_SEQ = row["LOTNO_SEQ"].ToString(),
                };
                // Rows are added in the order the DataTable returns them, so the grid keeps the
                // stored procedure's ordering.
                data.Add(_Data);
            }
            return data;
        }
    }
}
