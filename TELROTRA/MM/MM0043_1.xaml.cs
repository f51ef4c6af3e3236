/*
 * Shows a list of orders fetched from the PDA web service and hands the one the user picks to
 * whoever awaits PopupClosedTask. The constructor fills the grid through InitForm, GET_ORDER and
 * GetTableData, which also seeds the shared result dictionary with a CUST entry. OnAppearing
 * creates a fresh completion source and OnDisappearing completes it with result, so a caller gets
 * the dictionary once the page leaves. Hardware and on-screen back presses both go through
 * BackButton_Clicked, which adds the selected ORDERNO and CUST before navigating away.
 */
using DevExpress.XamarinForms.DataGrid;
using TELROTRA.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0043_1 : ContentPage
    {
        private TaskCompletionSource<Dictionary<string, string>> _taskCompletionSource;
        /// <summary>
        /// Read this only after OnAppearing has run, since the completion source it exposes is
        /// created there; each showing of the page gets a new task.
        /// </summary>
        public Task<Dictionary<string, string>> PopupClosedTask => _taskCompletionSource.Task;
        private Dictionary<string, string> result = new Dictionary<string, string>();

        public MM0043_1()
        {
            InitializeComponent();
            InitForm();
        }
        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();
        }

        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true marks the hardware press as handled, so the platform's default back
            // navigation is skipped and BackButton_Clicked decides how the page leaves.
            return true;
        }

        #region ButtonClickEvent

        void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData data = TABLE.SelectedItem as TableData;

                // A DBNull ORDERNO becomes an empty string in GetTableData, because
                // DBNull.ToString returns one, so such a row returns nothing here.
                if (!string.IsNullOrEmpty(data.ORDERNO))
                {
                    // Dictionary.Add throws if ORDERNO is already present, so this runs once per
                    // showing. The selected order's customer goes with it; with no selection, only
                    // the last row's CUST is returned and MM0043 ignores it.
                    result.Add("ORDERNO", data.ORDERNO);
                    result["CUST"] = data.CUST;
                }
            }

            ClsModule.BackBtnClick();
        }

        void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        #endregion

        #region InitForm

        /// <summary>
        /// Runs from the constructor as async void, so its errors must be caught here; GET_ORDER
        /// reports its own failures, which leaves this catch for the label setup.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                //라벨
                TITLE.Text = AppResources.ORDERNO;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                //데이터 조회
                await GET_ORDER();
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// Order 정보 조회
        /// </summary>
        private async Task GET_ORDER()
        {
            try
            {
                string pdaUrl = "PDA_MM0043_GET_ORD";
                // The four keys pair by position with the four values, for example COCD with
                // Global_Variable.Cocd and LANG_SET with gsLangSet.
                string[] parmKeyNames = new string[] { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                object[] parmValues = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd,
                                                    Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pdaUrl, parmKeyNames, parmValues, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection means no order is returned until the user taps a row.
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_GET_ORD");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Rows keep their DataTable order, and each load builds a new collection that replaces
            // the grid's source.
            ObservableCollection<TableData> tables = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                TableData tableData = new TableData
                {
                    CUST = row["CUST"].ToString(),
                    SEQ = row["SEQ"].ToString(),
                    PLAN_DATE = row["PLAN_DATE"].ToString(),
                    ORDERNO = row["ORDERNO"].ToString(),
                };

                tables.Add(tableData);

                // CUST is overwritten on every row, so it ends up holding the last row's customer
                // until BackButton_Clicked sets the selected order's. With no rows, CUST is never added.
                if (!result.ContainsKey("CUST"))
                {
                    result.Add("CUST", tableData.CUST);
                }
                else
                {
                    result["CUST"] = tableData.CUST;
                }
            }

            return tables;
        }

        public class TableData
        {
            public string CUST { get; set; }
            public string SEQ { get; set; }
            public string PLAN_DATE { get; set; }
            public string ORDERNO { get; set; }
        }

        #endregion
    }
}
