/*
 * Shows the locations of one warehouse in a data grid and hands the chosen location code back to
 * the page that opened it. The constructor stores the warehouse code and loads rows from a stored
 * procedure into TABLE as TableData items. A TaskCompletionSource created in OnAppearing is
 * completed in OnDisappearing with the result field, which the back handler sets from the selected
 * row's LOC. The opener awaits PopupClosedTask to receive that value, and leaving with no
 * selection completes the task with an empty string.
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
    public partial class MM0041_1 : ContentPage
    {
        string whcd = "";
        /// <summary>
        /// A new source is created on each appearance and completed on each disappearance, so
        /// PopupClosedTask must be read after the page has appeared; the opener does this by
        /// awaiting PushAsync first.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        /// <summary>
        /// Starts empty and is replaced only by a non-empty LOC, so the opener sees an empty string
        /// when nothing was chosen.
        /// </summary>
        string result = string.Empty;
        public MM0041_1(string _whcd)
        {
            InitializeComponent();
            whcd = _whcd;
            InitForm();
        }

        protected override void OnAppearing() 
        {
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        protected override void OnDisappearing() 
        {
            // Completing the task here lets the opener resume however the page is left, whether by
            // the back button, the hardware back key or other navigation.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            return true;
        }

        /// <summary>
        /// Picking a row does not close the page by itself; the selection is taken only when going
        /// back.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                // The grid's items all come from GetTableData, so the selected item is a
                // TableData.
                var selectedItem = TABLE.SelectedItem as TableData;
                if(!string.IsNullOrEmpty(selectedItem.LOC))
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
                string procedureName  = "PDA_MM0050_GET_POP_LOC";
                string[] parameterName = { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                object[] parameterVal = { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameterName, parameterVal);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection after binding means no row counts as chosen until the
                    // user picks one.
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                    return;
                }

                ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_POP_LOC");
            }
        }

        /// <summary>
        /// Copies the LOC, LOCNM and WH_CD columns of each row into a TableData. A missing column
        /// throws, which GET_POP_LOC catches and reports, and an empty table gives an empty grid.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> collection = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                var user = new TableData()
                {
                    LOC = row["LOC"].ToString(),
                    LOCNM = row["LOCNM"].ToString(),
                    WH_CD = row["WH_CD"].ToString()
                };

                collection.Add(user);
            }

            return collection;
        }

        /// <summary>
        /// Row model bound to the grid; its LOC value is what gets passed back to the opener.
        /// </summary>
        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }
        }
    }
}
