/*
 * Shows a list of orders for the current company, plant, user and language, fetched through the
 * PDA_MM0042_GET_ORD_LIST stored procedure, and hands the chosen order number back to the caller.
 * The constructor starts the load, and each returned row becomes a TableData item bound to TABLE.
 * When the user backs out, the selected row's ORDERNO is kept in result. OnDisappearing then
 * completes PopupClosedTask with that value, so callers await the task to learn which order was
 * picked.
 */
using DevExpress.XamarinForms.Navigation;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0042_1 : ContentPage
    {
        private TaskCompletionSource<string> _taskCompletionSource;

        /// <summary>
        /// Valid only after the page has appeared, because the source stays null until OnAppearing
        /// creates it; each appearance gets a fresh task.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        /// <summary>
        /// Stays empty unless a selected row with a non-empty ORDERNO exists when back is pressed;
        /// it is never reset, so a later appearance can report an earlier order.
        /// </summary>
        string result = string.Empty;

        public MM0042_1()
        {
            InitializeComponent();

            InitForm();
        }

        protected override void OnAppearing()
        {
            // 팝업이 OnAppearing 상황에서 초기화하는 타이밍에 사용
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            BackButton_Clicked(null, null);
            // Returning true blocks the default back handling, so the hardware key goes through
            // the same path as the on-screen button and the selection is captured first.
            return true;
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            if (this.TABLE != null && this.TABLE.SelectedItem != null)
            {
                TableData order = this.TABLE.SelectedItem as TableData;

                if (!string.IsNullOrEmpty(order.ORDERNO))
                {
                    result = order.ORDERNO;
                }
            }

            ClsModule.BackBtnClick();
        }

        void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// Being async void and called from the constructor, the load finishes after construction,
        /// and its errors surface only through the message box.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                
                await GET_ORD_LIST();
            }

            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }

        }

        private async Task GET_ORD_LIST()
        {
            try
            {
                string _strSP = "PDA_MM0042_GET_ORD_LIST";
                string[] _arrKey = { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                object[] _arrVal = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet _ds = await ClsModule.ExecuteDBWebService_PDA(_strSP, _arrKey, _arrVal, null);
                if (ClsModule.GfCheckDataSet(_ds))
                {
                    TABLE.ItemsSource = GetTableData(_ds.Tables[0]);
                    // Clearing the selection means that backing out without tapping a row returns
                    // an empty string.
                    TABLE.SelectedItem = null;
                }
                else
                {
                    // When the check fails, the list already on screen stays as it is and only the
                    // NG sound plays.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }

            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0042_GET_ORD_LIST");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> items = new ObservableCollection<TableData>();

            // Null column values become empty strings through ToString, and BackButton_Clicked
            // treats an empty ORDERNO as no selection.
            foreach (DataRow rows in dt.Rows)
            {
                var item = new TableData
                {
                    OUT_PLACE = rows["OUT_PLACE"].ToString(),
                    JOB_TYPE = rows["JOB_TYPE"].ToString(),
                    ORDERNO = rows["ORDERNO"].ToString()
                };

                items.Add(item);
            }

            return items;
        }

        public class TableData
        {
            public string OUT_PLACE { get; set; }
            public string JOB_TYPE { get; set; }
            public string ORDERNO { get; set; }
        }
              
    }
}
