/*
 * Shows the locations returned for one order and hands the chosen location code back to whoever
 * opened the page. The constructor stores the order number and starts InitForm, which sets the
 * titles and awaits GetLOC. GetLOC sends company, plant, order, user and language to the
 * PDA_MM0043_GET_POP_LOC web service and binds the first result table as TableData rows.
 * OnAppearing creates a new completion source and OnDisappearing completes it with result, which
 * the back handler fills from the selected row.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0043_2 : ContentPage
    {
        /// <summary>
        /// Created in OnAppearing and completed in OnDisappearing, so each showing of the page gets
        /// its own task.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }
        }
        /// <summary>
        /// Reads the source made in OnAppearing, so callers should await this only after the page
        /// has appeared.
        /// </summary>
        public Task<string> PopupClosedTask { get { return _taskCompletionSource.Task; } }
        /// <summary>
        /// Stays empty unless a row with a non-empty LOC is selected when the page is left.
        /// </summary>
        string result = string.Empty;
        string mORDERNO = "";
        public MM0043_2(string ORD)
        {
            InitializeComponent();
            mORDERNO = ORD;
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
        protected override bool OnBackButtonPressed()
        {
            // Sends the hardware back button through the same handler so the selection is still
            // captured; returning true stops the default back navigation.
            BackButton_Clicked(null, null);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData _item = TABLE.SelectedItem as TableData;

                if (!string.IsNullOrEmpty(_item.LOC))
                {
                    result = _item.LOC;
                }
            }

            // Leaving the page raises OnDisappearing, which completes PopupClosedTask with result.
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }
        #region [INIT BIzWEBService]
        /// <summary>
        /// Runs as async void from the constructor, so any failure is shown in a message box and
        /// never reaches the caller.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Resx.AppResources.LOCATION;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                await GetLOC();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }

        }

        private async Task GetLOC()
        {
            try
            {
                // Keys pair with the entries of _value by position, so both arrays must keep the
                // same order.
                string[] _key =
                {
                    "COCD",
                    "PLANT_CD",
                    "ORDERNO",
                    "USER_ID",
                    "LANG_SET"
                };

                object[] _value =
                {
                    Global_Variable.Cocd,
                    Global_Variable.PlantCd,
                    mORDERNO,
                    Global_Variable.gsUserID,
                    Global_Variable.gsLangSet
                };

                DataSet dsRes = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0043_GET_POP_LOC", _key, _value);
                if (ClsModule.GfCheckDataSet(dsRes))
                {
                    TABLE.ItemsSource = GetTableData(dsRes.Tables[0]);
                    // Clears the selection so that no row is chosen until the user picks one.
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
                ClsModule.GpMsgBox(ex.Message,"PDA_MM0071_GET_ORDER");
            }

        }
        /// <summary>
        /// Database nulls become empty strings through ToString, and a missing column throws, which
        /// GetLOC catches.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> items = new ObservableCollection<TableData>();
            foreach (DataRow dr in dt.Rows)
            {
                TableData item = new TableData
                {
                    LOC = dr["LOC"].ToString(),
                    LOCNM = dr["LOCNM"].ToString(),
                    WH_CD = dr["WH_CD"].ToString()
                };
                items.Add(item);
            }
            return items;
        }
        #endregion

    }
}
