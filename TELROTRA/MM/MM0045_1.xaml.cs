/*
 * Shows the pending rows for one warehouse code in TABLE and, when a row is tapped, loads that
 * row's lot numbers into TABLE2. The constructor runs InitForm, which sets the titles from
 * Global_Variable and fills TABLE through ClsModule.ExecuteDBWebService_PDA. A tap on TABLE calls
 * the lot procedure with the row's order and item codes. The caller awaits PopupClosedTask, which
 * OnAppearing creates and OnDisappearing completes with the order number in result.
 */
using DevExpress.XamarinForms.DataGrid;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0045_1 : ContentPage
    {
        string whcd; // 창고코드
        /// <summary>
        /// A new source is made on each OnAppearing and completed on OnDisappearing, so each
        /// showing of the page yields one result.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        /// <summary>
        /// The order number handed back to the caller. It stays empty unless the back handler runs
        /// while TABLE has a selected row with a non-empty ORDERNO.
        /// </summary>
        string result = string.Empty;

        public MM0045_1(string _whcd)
        {
            InitializeComponent();

            whcd = _whcd;

            InitForm();
        }

        protected override void OnAppearing()
        {
            // PopupClosedTask has a task to return only after this has run.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            // Completes with result as it is when the page goes away, for example an empty string
            // if no row was selected.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // Sends the hardware back key through the same handler so the selected order is
            // captured. Returning true marks the press as handled, which leaves navigation to
            // ClsModule.BackBtnClick.
            BackButton_Clicked(null, null);

            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Only TABLE's selection counts; a lot chosen in TABLE2 does not change result.
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                GET_WAIT_INPUT_TableData data = TABLE.SelectedItem as GET_WAIT_INPUT_TableData;

                if (!string.IsNullOrEmpty(data.ORDERNO))
                {
                    result = data.ORDERNO;
                }
            }
            // result is already set by the time this navigation call is made.
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        private async void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            // A tap that hits no row gives a null item.
            if (e.Item == null) { return; }

            try
            {
                GET_WAIT_INPUT_TableData data = e.Item as GET_WAIT_INPUT_TableData;

                // Trim strips padding before the values are sent as parameters. A null field
                // throws here, the empty catch swallows it, and TABLE2 keeps its old contents.
                string orderNo = data.ORDERNO.Trim();
                string itemCd = data.ITEMCD.Trim();
                await GetWaitLotNo(orderNo, itemCd);
            }
            catch
            {
                // 무시
            }
        }

        // InitForm
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // InitForm is async void and is called from the constructor, so the constructor
                // returns before the grid is filled.
                await GetWaitOrderNo();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        async private Task GetWaitOrderNo()
        {
            try
            {
                string sProcedName = "PDA_MM0045_GET_WAIT_INPUT";
                // Names and values are matched by position, so both arrays must keep the same
                // order and length; here there are five of each.
                string[] sParamName = new string[] { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                object[] sSqlParam = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet _dSet = await ClsModule.ExecuteDBWebService_PDA(sProcedName, sParamName, sSqlParam, null);

                // When the check fails, the grid keeps its previous contents and only the NG sound
                // plays.
                if (ClsModule.GfCheckDataSet(_dSet))
                {
                    TABLE.ItemsSource = GetTableData_WAIT_INPUT(_dSet.Tables[0]);
                    // Clears any earlier selection so it cannot feed into the back-button result.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_GET_WAIT_INPUT");
            }
        }

        async private Task GetWaitLotNo(string orderNo, string itemCd)
        {
            try
            {
                string sProcedName = "PDA_MM0045_GET_WAIT_LOTNO";
                // Seven names match seven values, including the tapped row's order and item codes.
                string[] sParamName = new string[] { "COCD", "PLANT_CD", "WH_CD", "ORDERNO", "ITEMCD", "USER_ID", "LANG_SET" };
                object[] sSqlParam = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, orderNo, itemCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet _dSet = await ClsModule.ExecuteDBWebService_PDA(sProcedName, sParamName, sSqlParam, null);

                if (ClsModule.GfCheckDataSet(_dSet))
                {
                    TABLE2.ItemsSource = GetTableData_WAIT_LOTNO(_dSet.Tables[0]);
                    TABLE2.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_GET_WAIT_LOTNO");
            }
        }

        private ObservableCollection<GET_WAIT_INPUT_TableData> GetTableData_WAIT_INPUT(DataTable dt)
        {
            ObservableCollection<GET_WAIT_INPUT_TableData> myDataTable = new ObservableCollection<GET_WAIT_INPUT_TableData>();

            // Each data row becomes one object. Columns are read by name and turned into text, so
            // a DBNull value becomes an empty string and a missing column throws.
            foreach (DataRow _dr in dt.Rows)
            {
                GET_WAIT_INPUT_TableData tableData = new GET_WAIT_INPUT_TableData()
                {
                    ITEMCD = _dr["ITEMCD"].ToString(),
                    WH_NAME = _dr["WH_NAME"].ToString(),
                    QTY = _dr["QTY"].ToString(),
                    ORDERNO = _dr["ORDERNO"].ToString()
                };

                myDataTable.Add(tableData);
            }
            return myDataTable;
        }

        private ObservableCollection<GET_WAIT_LOTNO_TableData> GetTableData_WAIT_LOTNO(DataTable dt)
        {
            ObservableCollection<GET_WAIT_LOTNO_TableData> myDataTable = new ObservableCollection<GET_WAIT_LOTNO_TableData>();

            // Same mapping as for TABLE, but with the lot columns.
            foreach (DataRow _dr in dt.Rows)
            {
                GET_WAIT_LOTNO_TableData tableData = new GET_WAIT_LOTNO_TableData()
                {
                    ITEMCD = _dr["ITEMCD"].ToString(),
                    QTY = _dr["QTY"].ToString(),
                    LOTNO = _dr["LOTNO"].ToString()
                };

                myDataTable.Add(tableData);
            }
            return myDataTable;
        }

        // TABLE 클래스
        public class GET_WAIT_INPUT_TableData                           //발주번호 Table
        {
            public string ITEMCD { get; set; }                          //품목코드
            public string WH_NAME { get; set; }                         //수불창고
            public string QTY { get; set; }                             //수량
            public string ORDERNO { get; set; }                         //발주번호
        }

        /// <summary>
        /// The row shape bound to TABLE2; these rows are displayed only and never feed result.
        /// </summary>
        public class GET_WAIT_LOTNO_TableData                           //Lot No Table
        {
            public string ITEMCD { get; set; }                          //품목코드            
            public string QTY { get; set; }                             //수량
            public string LOTNO { get; set; }                           //LOTNO
        }

    }
}
