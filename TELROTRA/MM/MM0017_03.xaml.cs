/*
 * Loads order rows from the PDA_MM0072_GET_ORDER procedure through the web service, lists them in
 * TABLE, and hands the order number the user picked to whoever awaits PopupClosedTask. The
 * constructor runs InitForm, which sets the titles and awaits GET_ORDER; GetTableData turns the
 * returned DataTable into TableData rows. OnAppearing creates a fresh completion source and
 * OnDisappearing completes it with result, so the task is only valid after the page has appeared.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static TELROTRA.Global_Variable;

namespace TELROTRA.MM
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using static TELROTRA.ClsModule;
    using static TELROTRA.Global_Variable;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0072_1 : ContentPage
    {
        private TaskCompletionSource<String> _taskCompletionSource;
        /// <summary>
        /// Reads the field each time it is accessed, so it returns the task of the most recent
        /// appearance; before the first OnAppearing the field is still null.
        /// </summary>
        public Task<String> PopupClosedTask => this._taskCompletionSource.Task;
        /// <summary>
        /// Stays empty unless a row with a non-empty ORDERNO is selected when back is pressed.
        /// </summary>
        String result = string.Empty;

        public MM0072_1()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            this._taskCompletionSource = new TaskCompletionSource<String>();
        }
        protected override void OnDisappearing()
        {
            this._taskCompletionSource.SetResult(this.result);
        }
        protected override bool OnBackButtonPressed()  //누르면..
        {
            BackButton_Clicked(null, null);
            // Returning true marks the hardware back press as handled, so only BackButton_Clicked
            // acts on it.
            return true;
        }
        void BackButton_Clicked(object sender, EventArgs e)
        {
            // A selected row with an empty ORDERNO leaves result unchanged.
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData row = TABLE.SelectedItem as TableData;
                if (!string.IsNullOrEmpty(row.ORDERNO))
                {
                    result = row.ORDERNO;
                }
            }
            ClsModule.BackBtnClick();
        }

        void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }


        //파라메터 초기설정후 내용조회
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Awaited inside the try so an exception escaping the load is shown under the
                // "Init" caption.
                await GET_ORDER();

            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GET_ORDER()
        {
            try
            {
                string procedure = "PDA_MM0072_GET_ORDER";
                string[] ParamName = { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                // Values are matched to ParamName by position, so both arrays must keep the same
                // order.
                object[] ParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedure, ParamName, ParamValue, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clears any selection so a stale row cannot be returned as the result.
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // When the check fails the list keeps its previous items.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0072_GET_ORDER");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> collection = new ObservableCollection<TableData>();
            foreach (DataRow row in dt.Rows)
            {
                TableData Data = new TableData
                {
                    OUT_PLACE = row["OUT_PLACE"].ToString(),
                    LINECD = row["LINECD"].ToString(),
                    ORD_DATE = row["ORD_DATE"].ToString(),
                    ORDERNO = row["ORDERNO"].ToString(),
                };
                collection.Add(Data);
            }
            return collection;
        }

        public class TableData
        {
            public string OUT_PLACE { get; set; }
            public string LINECD { get; set; }
            public string ORD_DATE { get; set; }
            public string ORDERNO { get; set; }
        }
    }
}
