/*
 * Shows the locations of one warehouse code, loaded from a database web service, and hands the
 * location the user picked back to the caller. OnAppearing creates a new TaskCompletionSource and
 * loads the list. Leaving by the back button saves the selected row's LOC. OnDisappearing then
 * completes PopupClosedTask with that value, or with an empty string if nothing usable was
 * selected.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0055_1 : ContentPage
    {
        private string whcd;      
        /// <summary>
        /// Stays empty unless a row with a non-empty LOC is selected when the user goes back.
        /// </summary>
        private string result = string.Empty;
        private TaskCompletionSource<string> _taskCompletionSource;
        /// <summary>
        /// The source is created in OnAppearing, so this property throws a NullReferenceException
        /// if it is read before the page first appears.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;        

        public MM0055_1(string _whcd)
        {
            InitializeComponent();

            whcd = _whcd;
        }

        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();

            InitForm();            
        }

        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true blocks the platform's own back navigation, so a hardware back press
            // also records the selection before ClsModule navigates away.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The selection must be captured here, before navigation, so that OnDisappearing has
            // it to return.
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData item = TABLE.SelectedItem as TableData;

                if (!string.IsNullOrEmpty(item.LOC))
                {
                    result = item.LOC;
                }
            }
            
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// Because this is async void, no caller can await it or see its exceptions, so failures
        /// are caught and shown here.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Resx.AppResources.LOCATION;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await GET_POP_LOC();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }      

        private async Task GET_POP_LOC()
        {
            try
            {
                // Clearing the list first means a failed or empty lookup leaves no stale rows to
                // pick from.
                TABLE.ItemsSource = null;

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0055_GET_POP_LOC"
                    , new string[] { "COCD", "PLANT_CD", "WH_CD","USER_ID","LANG_SET" }
                    , new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet }
                    , null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clears any selection so that a row picked earlier is not returned by
                    // accident.
                    TABLE.SelectedItem = null;//초기화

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

        /// <summary>
        /// Each row's LOC, LOCNM and WH_CD values are copied as strings, and an empty table gives
        /// an empty collection.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> items = new ObservableCollection<TableData>();
            foreach (DataRow row in dt.Rows)
            {
                TableData tableData = new TableData()
                {
                    LOC = row["LOC"].ToString(),
                    LOCNM = row["LOCNM"].ToString(),
                    WH_CD = row["WH_CD"].ToString(),
                };
                items.Add(tableData);
            }
            return items;
        }

        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }
        }
    }
}
