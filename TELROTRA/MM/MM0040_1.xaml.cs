/*
 * Shows the receive codes a web service returns for one vendor code and hands the chosen code back
 * to whoever awaits PopupClosedTask. The constructor stores the vendor code and starts loading the
 * grid. OnAppearing creates the completion source, and back navigation copies the selected row's
 * RECEIVE_CD into result. OnDisappearing then completes the task with that code, or with an empty
 * string if nothing was chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using DevExpress.XamarinForms.DataGrid;
using Xamarin.Forms.PlatformConfiguration;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0040_1 : ContentPage
    {
        private String mVendCd;

        /// <summary>
        /// Recreated on each appearance, so PopupClosedTask has no source to read before the page
        /// first appears.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        string result = string.Empty;

        public MM0040_1(String vendCd)
        {
            InitializeComponent();
            mVendCd = vendCd;   
            InitForm();
        }

        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        protected override void OnDisappearing()
        {
            // SetResult throws if the same source is completed twice, so each disappearance relies
            // on the source made at the preceding appearance.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null,null);
            // Returning true cancels the default back navigation; BackButton_Clicked records the
            // selection and then navigates through ClsModule.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                var data = TABLE.SelectedItem as TableData;

                // A null or empty code leaves result as it was, which starts as an empty string.
                if (!string.IsNullOrEmpty(data.RECEIVE_CD))
                {
                    result = data.RECEIVE_CD;
                }
            }

            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// 폼로드시 초기화 이벤트
        /// </summary>
        public async void InitForm()
        {
            TITLE.Text = Global_Variable.gsPageTitle;
            WH_TITLE.Text = Global_Variable.gsWhDiv;

            // InitForm is async void, so the constructor returns before the rows arrive;
            // GetRECEIVE_CD catches its own exceptions.
            await GetRECEIVE_CD();
        }

        private async Task GetRECEIVE_CD()
        {
            try
            {
                String strUrl = "PDA_MM0040_GET_RECEIVE_CD";
                String[] arrParam = { "COCD", "PLANT_CD", "VENDCD", "USER_ID", "LANG_SET" };
                Object[] arrVal = { Global_Variable.Cocd, Global_Variable.PlantCd, mVendCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strUrl, arrParam, arrVal);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clears any selection, so going back returns an empty string unless the user
                    // picks a row.
                    TABLE.SelectedItem = null;
                    return;
                }
                // Reached only when the data set check fails; no rows are bound and the NG sound
                // plays.
                ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_GET_RECEIVE_CD");
                return;
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> data = new ObservableCollection<TableData>();

            // Each row becomes one TableData; a DBNull cell becomes an empty string through
            // ToString.
            foreach (DataRow dr in dt.Rows)
            {
                TableData newData = new TableData()
                {
                    RECEIVE_CD = dr["RECEIVE_CD"].ToString(),
                    VEND_NAME = dr["VEND_NAME"].ToString(),
                    VENDCD = dr["VENDCD"].ToString()
                };

                data.Add(newData);
            }

            return data;

        }

        public class TableData
        {

            public String RECEIVE_CD { get; set; }
            public String VEND_NAME { get; set; }
            public String VENDCD { get; set; }
        }
    }
}
