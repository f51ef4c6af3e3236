/*
 * Loads a history list for one processing date from a database web service into a grid, lets the
 * user pick a row by typing or scanning its location code, and submits that row's lot number and
 * sequence for processing. The constructor stores the date, and InitForm registers LOC_CD as the
 * scan target before fetching the list. LOC_CD_Completed copies the matching row into the editors
 * and into mR_LOTNO and mR_LOTNO_SEQ, which Save_Clicked sends through SUB_R2_PROCESS. A
 * successful submit reloads the list, which clears both lot fields.
 */
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BarcodeScanner.Mobile;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1080_2 : ContentPage
    {
        /// <summary>
        /// Processing date from the constructor, sent as PROC_DATE with both stored-procedure
        /// calls.
        /// </summary>
        string mPROC_DATE = "";
        /// <summary>
        /// Lot number and sequence of the row last matched in LOC_CD_Completed; each successful
        /// list load resets them to "" and 0, so saving before a match sends those values.
        /// </summary>
        string mR_LOTNO = "";
        int mR_LOTNO_SEQ;
        /// <summary>
        /// Editors handed to ScanEditText and MenuPopup; InitForm adds only LOC_CD.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        protected override void OnAppearing()
        {
            // Subscribes on each appearance, and OnDisappearing removes the subscription, so
            // navigating away and back does not register the handler twice.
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
            // Sends the hardware back key through the same handler as the on-screen button;
            // returning true suppresses the default navigation.
            BackButton_Clicked(null, null);
            return true;
        }
        public MD1080_2(string _date)
        {
            InitializeComponent();
            mPROC_DATE = _date;
            InitForm();
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // SUB_R2_PROCESS catches its own exceptions, so focus returns to LOC_CD even
                    // when the submit fails.
                    await SUB_R2_PROCESS();
                    ClsModule.SetFocus(LOC_CD);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Save_Clicked");
                }
            });


        }
        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                if (null != TABLE)
                {
                    if (null != TABLE.ItemsSource)
                    {
                        // The first row whose LOC_CD equals the upper-cased input wins; for
                        // example, input "a01" matches a row holding "A01", and the editor is
                        // rewritten to "A01". The row side is not upper-cased, so a row stored in
                        // lower case never matches. If ItemsSource is another collection type, the
                        // cast yields null and foreach throws, which the catch reports.
                        foreach (TableData LABEL in TABLE.ItemsSource as ObservableCollection<TableData>)
                        {
                            if (LABEL.LOC_CD == LOC_CD.Text.ToUpper())
                            {
                                ITEMCD.Text = LABEL.ITEMCD;
                                LOC_CD.Text = LABEL.LOC_CD;
                                LOC_NM.Text = LABEL.LOC_NM;
                                RETURN_QTY.Text = LABEL.RETURN_QTY;
                                mR_LOTNO = LABEL.LOTNO;
                                // Throws FormatException for an empty or non-numeric sequence,
                                // after the editors and mR_LOTNO have already been updated; the
                                // catch shows the message.
                                mR_LOTNO_SEQ = Convert.ToInt32(LABEL.LOTNO_SEQ);
                                return;
                            }
                        }
                    }
                }

                // Reached only when no row matched; after a short pause the cursor returns to
                // LOC_CD for another try.
                await System.Threading.Tasks.Task.Delay(100);
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
        }
        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // Taps that hit no row are ignored. Selecting a row does not fill the editors; only
            // LOC_CD_Completed does that.
            if (null == e.Item)
            {
                return;
            }
            try
            {
                ClsModule.SetFocus(LOC_CD);
            }
            catch
            {

            }
        }
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes the event comes from a TextEdit; any other sender throws
                // InvalidCastException, reported as a scan error.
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

                // GetReItemCd handles its own exceptions, so focus is set even if loading fails.
                await GetReItemCd();
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        private async System.Threading.Tasks.Task GetReItemCd()
        {
            try
            {
                string ProcName = "POP_SUB_R2_GET_HIST";
                string[] aParmName = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "USER_ID", "LANG_SET" };
                object[] aParmValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, mPROC_DATE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var dsResult = await ClsModule.ExecuteDBWebService_PDA(ProcName, aParmName, aParmValue);
                if (ClsModule.GfCheckDataSet(dsResult, true))
                {
                    // On success the grid is replaced, the selection is cleared and the lot fields
                    // are reset, so a stale lot cannot be resubmitted.
                    TABLE.ItemsSource = GetTableData(dsResult.Tables[0]);
                    TABLE.SelectedItem = null;
                    mR_LOTNO_SEQ = 0;
                    mR_LOTNO = "";
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "POP_SUB_R2_GET_HIST");
            }
        }
        private async System.Threading.Tasks.Task SUB_R2_PROCESS()
        {
            try
            {
                string ProcName = "POP_SUB_R2_PROCESS";
                string[] aParmName = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "LOTNO", "LOTNO_SEQ", "USER_ID", "LANG_SET" };
                object[] aParmValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, mPROC_DATE, mR_LOTNO, mR_LOTNO_SEQ, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var dsResult = await ClsModule.ExecuteDBWebService_PDA(ProcName, aParmName, aParmValue);
                if (ClsModule.GfCheckDataSet(dsResult))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    // Reloads after success so the grid shows the processed state. On failure the
                    // lot fields stay set, so Save can be retried without rescanning.
                    await GetReItemCd();
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "POP_SUB_R2_PROCESS");
            }
        }
        private ObservableCollection<TableData> GetTableData(System.Data.DataTable dt)
        {
            ObservableCollection<TableData> oCollection = new ObservableCollection<TableData>();

            // Reads each column by name, so a missing column throws ArgumentException. A DBNull
            // value becomes an empty string, and every value, quantities included, is kept as
            // text.
            foreach (System.Data.DataRow row in dt.Rows)
            {
                TableData tableData = new TableData
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    SPEC = row["SPEC"].ToString(),
                    LOC_NM = row["LOC_NM"].ToString(),
                    OUT_QTY = row["OUT_QTY"].ToString(),
                    USE_QTY = row["USE_QTY"].ToString(),
                    RETURN_QTY = row["RETURN_QTY"].ToString(),
                    LOTNO = row["LOTNO"].ToString(),
                    LOTNO_SEQ = row["LOTNO_SEQ"].ToString(),
                    WH_CD = row["WH_CD"].ToString(),
                    LOC_CD = row["LOC_CD"].ToString(),
                };
                oCollection.Add(tableData);
            }
            return oCollection;
        }

    }
}
