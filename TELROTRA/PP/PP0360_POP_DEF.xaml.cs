/*
 * A popup page that records defect quantities against one production order, passed in as a
 * DataRow. On construction it fills the header fields and loads the process and defect-type
 * pickers. It then loads the defect-code picker, with a running NG total per code, and the grid of
 * defects already registered, all from PDA web service calls. Saving posts the entered quantity
 * with the selected codes, then reloads the codes, keeping the current choice, and reloads the
 * grid. Swiping a grid row deletes that record. Callers await PopupClosedTask, which completes
 * with "OK" after the back path and with an empty string otherwise.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0360_POP_DEF : PopupPage
    {
        /// <summary>
        /// A new source is created on every appearance and completed on disappearance, so
        /// PopupClosedTask must be read after the page has appeared; before that the field is null.
        /// </summary>
        TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        List<DEF> defs = new List<DEF>();
        DEF tempDEF;
        DataRow dataRow;
        /// <summary>
        /// Sent to PopupClosedTask and set to "OK" only by BackButton_Clicked.
        /// </summary>
        string result = string.Empty;
        public PP0360_POP_DEF(DataRow dr)
        {
            InitializeComponent();
            dataRow = dr;
            // InitForm is async void, so the constructor returns before any service call finishes.
            InitForm();
        }
        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();

        }
        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }
        /// <summary>
        /// Routes the hardware back key through the same handler so result becomes "OK"; returning
        /// true suppresses the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            return true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            result = "OK";
            ClsModule.BackBtnClick();
        }
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup();
        }
        private async void SAVE_Clicked(object sender, EventArgs e)
        {
            // Process shows its own message box on errors, so this empty catch only keeps
            // exceptions from escaping the async void handler.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await Process();
                }
                catch
                {
                }
            });
        }
        public async void InitForm()
        {
            try
            {
                // Provisional value; Get_DEFCD replaces it with the server TOTAL when it returns
                // rows.
                ALL_DEF_QTY.Text = dataRow["DEF_QTY"].ToString();
                await ClsModule.GetCommonData(PROC_CD, "PROCESS_CD", dataRow["LINECD"].ToString());
                await ClsModule.GetCommonData(DEF_TYPE, "", "P_DEF_TYPE");
                ITEMCD.Text = dataRow["ITEMCD"].ToString();
                ITEMNM.Text = dataRow["ITEM_NAME"].ToString();
                await Get_DEFCD();
                await Get_DEF_LIST();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("Init", ex.Message);
            }
        }
        async Task Get_DEFCD()
        {
            try
            {
                string strMethodNm = "PDA_POP_RST_GET_DEFCD";
                string[] strParmNm = { "COCD", "PLANT_CD", "LINECD", "ORDERNO", "USER_ID", "LANG_SET" };
                object[] obValues = { Global_Variable.Cocd, Global_Variable.PlantCd, dataRow["LINECD"].ToString(), dataRow["ORDERNO"].ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet result = await ClsModule.ExecuteDBWebService_PDA(strMethodNm, strParmNm, obValues);
                // The list is emptied even when the query returns no data, but ItemsSource is
                // rebound only when rows come back.
                defs.Clear();
                if (ClsModule.GfCheckDataSet(result))
                {
                    // The total is taken from the first row alone.
                    ALL_DEF_QTY.Text = result.Tables[0].Rows[0]["TOTAL"].ToString();
                    foreach(DataRow dr in result.Tables[0].Rows)
                    {
                        // int.Parse throws on an empty or non-numeric TOT_NG_QTY, and the empty
                        // catch then skips the remaining rows and the picker binding.
                        defs.Add(new DEF { DEFCD=dr["DEFCD"].ToString(), DEF_NAME=dr["DEF_NAME"].ToString(), TOT_NG_QTY=int.Parse(dr["TOT_NG_QTY"].ToString()) });
                    }
                    DEFCD.ItemsSource = defs;
                    DEFCD.DisplayMember = "DEF_NAME";
                    DEFCD.ValueMember = "DEFCD";
                }
            }
            catch
            {

            }
        }
        async Task Get_DEF_LIST()
        {
            try
            {
                string strMethodNm = "PDA_POP_RST_GET_DEF_LIST";
                string[] strParmNm = { "COCD", "PLANT_CD", "PROC_DATE", "LINECD", "ORDERNO", "USER_ID", "LANG_SET" };
                object[] obValues = { Global_Variable.Cocd, Global_Variable.PlantCd, dataRow["PLAN_DATE"].ToString(), dataRow["LINECD"].ToString(), dataRow["ORDERNO"].ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet result = await ClsModule.ExecuteDBWebService_PDA(strMethodNm, strParmNm, obValues);

                if (ClsModule.GfCheckDataSet(result))
                {

                    // Only these columns reach the grid; PROC_DATE and DEFNO must stay because
                    // Delete_Def_Tap reads them from the tapped row.
                    var source = ClsModule.DataViewToTable(result.Tables[0], "DEF_NAME", "QTY", "DEFNO", "PROCESS_CD", "P_DEF_TYPE", "PROC_DATE", "DEF_REG_DATE");
                    ClsModule.SetDataGrid(TABLE, source);
                }
            }
            catch
            {

            }
        }
        async Task Process()
        {
            try
            {
                // Empty text or exactly "0" returns silently; other text goes to int.Parse below,
                // so a non-numeric entry ends in the message box.
                if(string.IsNullOrEmpty(txtQTY.Text) || txtQTY.Text=="0")
                {
                    return;
                }
                string strMethodNm = "PDA_POP_RST_PROCESS_ORD";
                string[] strParmNm = { "COCD", "PLANT_CD", "PROC_DATE", "DEF_QTY", "DEF_TYPE", "DEF_CD", "ORDERNO", "PROCESS_CD", "LINECD", "REMARK", "USER_ID", "LANG_SET" };
                // Any picker left unselected is sent as an empty code, and REMARK is always empty.
                object[] obValues = { Global_Variable.Cocd, Global_Variable.PlantCd, dataRow["PLAN_DATE"].ToString(), int.Parse(txtQTY.Text), DEF_TYPE.SelectedItem == null ? "" : ((Data.CommonData)DEF_TYPE.SelectedItem).CODE, DEFCD.SelectedItem == null ? "" : ((DEF)DEFCD.SelectedItem).DEFCD, dataRow["ORDERNO"].ToString(), PROC_CD.SelectedItem == null ? "" : ((Data.CommonData)PROC_CD.SelectedItem).CODE, dataRow["LINECD"].ToString(), "", Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet dsResult = await ClsModule.ExecuteDBWebService_PDA(strMethodNm, strParmNm, obValues);

                if (ClsModule.GfCheckDataSet(dsResult))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    txtQTY.Text = "";
                    // Codes are reloaded so the NG totals include the record just saved.
                    await InitDEFCD();
                    await Get_DEF_LIST();
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("PDA_POP_RST_PROCESS_ORD", ex.Message);
            }
        }
        private void DEFCD_SelectionChanged(object sender, EventArgs e)
        {
            DEF dd = DEFCD.SelectedItem as DEF;
            if (dd != null)
            {
                // Shows the accumulated NG quantity of the chosen code.
                DEF_QTY.Text = dd.TOT_NG_QTY.ToString();
            }
         }
        async void Delete_Def_Tap(object sender, DevExpress.XamarinForms.DataGrid.SwipeItemTapEventArgs e)
        {
            try
            {
                // e.Item is read as a DataRow; if it is not one, currentRow is null, the indexer
                // throws and the catch plays the NG sound.
                DataRow currentRow = e.Item as DataRow;

                string strMethodNm = "PDA_POP_RST_DELETE_PROCESS";
                string[] strParmNm = { "COCD", "PLANT_CD", "PROC_DATE", "DEFNO", "USER_ID", "LANG_SET" };
                object[] obValues = { Global_Variable.Cocd, Global_Variable.PlantCd, currentRow["PROC_DATE"].ToString(), currentRow["DEFNO"].ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet dsResult = await ClsModule.ExecuteDBWebService_PDA(strMethodNm, strParmNm, obValues);
                
                if (ClsModule.GfCheckDataSet(dsResult))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    // The row is removed from the grid locally rather than by reloading the list;
                    // when the service returns no data nothing changes and no sound plays.
                    TABLE.DeleteRow(e.RowHandle);
                    txtQTY.Text = "";
                    await InitDEFCD();
                }
            }
            catch
            {
                ClsModule.GpPlaySound(Sound.NG);
            }
        }
        async Task InitDEFCD()
        {
            // Get_DEFCD refills the list, so the chosen item is remembered, cleared before the
            // reload, and restored by its code value afterwards. For example, if code A was
            // selected, SelectedValue is then set to A, which picks the freshly loaded A entry
            // with its updated TOT_NG_QTY.
            tempDEF = (DEF)DEFCD.SelectedItem;
            if (tempDEF != null)
            {
                DEFCD.SelectedItem = null;
                await Get_DEFCD();
                DEFCD.SelectedValue = tempDEF.DEFCD;
            }
            else
            {
                await Get_DEFCD();
            }
        }
    }
}
