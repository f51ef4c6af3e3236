/*
 * Shows the locations of one warehouse code in a list and hands the picked location code back to
 * whoever opened the page. The constructor fills the list through a web-service call to a stored
 * procedure. Each row is mapped into a TableData item. A caller awaits PopupClosedTask after the
 * page appears. The task is created in OnAppearing and completed in OnDisappearing with the LOC of
 * the selected row at the time back was pressed.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0044_1 : ContentPage
    {
        /// <summary>
        /// Row model for the list, built from one data row, where LOC is the value returned to the
        /// caller.
        /// </summary>
        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }

            public TableData() { }
        }

        string whcd;

        /// <summary>
        /// Replaced on every OnAppearing and completed on OnDisappearing, so each showing of the
        /// page yields its own task.
        /// </summary>
        TaskCompletionSource<string> _taskCompletionSource;

        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        /// <summary>
        /// Stays empty unless back is pressed while a row with a non-empty LOC is selected, so an
        /// awaiting caller receives an empty string when nothing was chosen.
        /// </summary>
        string result = string.Empty;

        public MM0044_1(string _whcd)
        {
            InitializeComponent();
            whcd = _whcd;

            InitForm();
        }

        protected override void OnAppearing()
        {
            // A fresh source is needed on each appearance because SetResult on an already
            // completed source throws.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back button takes the same path as the on-screen one, and returning
            // true suppresses the default navigation so that ClsModule.BackBtnClick does the
            // closing.
            BackButton_Clicked(null, null);
            return true;
        }

        #region EVENTS
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                var selectedItem = TABLE.SelectedItem as TableData;
                if (!string.IsNullOrEmpty(selectedItem.LOC))
                {
                    result = selectedItem.LOC;
                }
            }
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }
        #endregion

        #region FORM DESIGN
        /// <summary>
        /// FORM 초기화
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Resx.AppResources.LOCATION;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // InitForm is async void and started from the constructor, so any failure has to
                // be caught and shown here instead of reaching the caller.
                await GET_POP_LOC();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// 조회
        /// </summary>
        private async Task GET_POP_LOC()
        {
            try
            {
                // Cleared first so rows from an earlier load do not remain if this query fails.
                TABLE.ItemsSource = null;

                var strProc = "PDA_MM0050_GET_POP_LOC";
                var strPara = new string[] { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                var objParam = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                var dataSet = await ClsModule.ExecuteDBWebService_PDA(strProc, strPara, objParam, null);

                if (ClsModule.GfCheckDataSet(dataSet))
                {
                    TABLE.ItemsSource = GetTableData(dataSet.Tables[0]);
                    // Clearing the selection means pressing back without tapping a row returns an
                    // empty result.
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
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0044_GET_POP_LOC");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            var tableView = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                // DBNull values become empty strings through ToString, and a missing column
                // throws, which is caught in GET_POP_LOC.
                var model = new TableData()
                {
                    LOC = row["LOC"].ToString(),
                    LOCNM = row["LOCNM"].ToString(),
                    WH_CD = row["WH_CD"].ToString()
                };

                tableView.Add(model);
            }

            return tableView;
        }
        #endregion
    }
}
