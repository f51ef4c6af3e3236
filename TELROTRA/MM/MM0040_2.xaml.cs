/*
 * Shows a list of locations for the warehouse code passed to the constructor, loaded from a
 * database web service, and returns the chosen location to the caller through an awaitable task.
 * Each time the page appears, it creates a new TaskCompletionSource and loads the grid. Pressing
 * back, by hardware or button, copies the selected row's LOC into result before navigating away.
 * When the page disappears, the task completes with that value, or with an empty string if no row
 * with a LOC was selected.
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
    public partial class MM0040_2 : ContentPage
    {
        private string whcd;
        /// <summary>
        /// A new source is created in OnAppearing and completed in OnDisappearing, so callers
        /// should read PopupClosedTask only after the page has appeared.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        string result = string.Empty;
        public MM0040_2(string _whcd)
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
            // Sends hardware back through the same handler so the selection is captured; returning
            // true stops default navigation and leaves it to ClsModule.BackBtnClick.
            BackButton_Clicked(null, null);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // result must be set before BackBtnClick so that OnDisappearing completes the task
            // with it.
            if (TABLE != null && TABLE.SelectedItem != null)
            {

                var selected = TABLE.SelectedItem as TableData;
                if (!string.IsNullOrEmpty(selected.LOC))
                {
                    result = selected.LOC;
                }

            }
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// As async void, this method catches every exception from the load itself and shows it in
        /// a message box.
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
                // Clearing the source first means the grid stays empty if the service call fails
                // or returns no usable data.
                TABLE.ItemsSource = null;
                var nRtn = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0050_GET_POP_LOC", new string[] {
                                "COCD",
                                "PLANT_CD",
                                "WH_CD",
                                "USER_ID",
                                "LANG_SET"
                            }, new object[] {
                                Global_Variable.Cocd,
                                Global_Variable.PlantCd,
                                whcd,
                                Global_Variable.gsUserID,
                                Global_Variable.gsLangSet
                            }, null);
                if (ClsModule.GfCheckDataSet(nRtn))
                {
                    TABLE.ItemsSource = GetTableData(nRtn.Tables[0]);
                    // Clears the selection after rebinding, so back returns nothing until the user
                    // picks a row.
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception e)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(e.Message, "PDA_MM0044_GET_POP_LOC");
            }
        }

        /// <summary>
        /// Turns each row's LOC, LOCNM and WH_CD columns into strings; an empty table gives an
        /// empty collection.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> lists = new ObservableCollection<TableData>();
            foreach (DataRow item in dt.Rows)
            {
                TableData list = new TableData()
                {
                    LOC = item["LOC"].ToString(),
                    LOCNM = item["LOCNM"].ToString(),
                    WH_CD = item["WH_CD"].ToString(),
                };
                lists.Add(list);
            }
            return lists;
        }

        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }
        }
    }
}
