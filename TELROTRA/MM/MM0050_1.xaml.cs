/*
 * Shows the locations of one warehouse as a selectable table and returns the chosen location code
 * to whoever opened the page. The constructor stores the warehouse code and starts InitForm, which
 * sets the titles and has GET_POP_LOC call the PDA_MM0050_GET_POP_LOC web-service procedure and
 * bind the rows to TABLE through GetTableData. Leaving the page by either back path copies the
 * selected row's LOC into result. OnDisappearing then completes PopupClosedTask with that value.
 */
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Pages;
using System;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.ObjectModel;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0050_1 : ContentPage
    {
        public class TableData
        {
            public string LOC { get; set; }
            public string LOCNM { get; set; }
            public string WH_CD { get; set; }
        }

        private string whcd;
        /// <summary>
        /// A new source is created on each OnAppearing, so PopupClosedTask must be read only after
        /// the page has appeared, because before then this field is null.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        #region 생성자 / 메뉴버튼 클릭
        /// <summary>
        /// Stays empty unless BackButton_Clicked finds a selected row with a non-empty LOC, so the
        /// caller receives an empty string when nothing was chosen.
        /// </summary>
        string result = string.Empty;
        /// <summary>
        /// InitForm is async void and is not awaited, so the constructor returns before the
        /// location rows arrive.
        /// </summary>
        public MM0050_1(string _whcd)
        {
            InitializeComponent();
            whcd = _whcd;
            InitForm();
        }
        #endregion
        
        #region 공통 버튼 이벤트
        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        protected override void OnDisappearing()
        {
            _taskCompletionSource.SetResult(result);
        }
        /// <summary>
        /// Sends the hardware back button through the same selection capture as the on-screen
        /// button, and returning true marks the press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            return true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                var tableData = TABLE.SelectedItem as TableData;
                if (!string.IsNullOrEmpty(tableData.LOC))
                {
                    result = tableData.LOC;
                }
            }
            ClsModule.BackBtnClick();
        }
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }
        #endregion


        #region 사용자 정의 함수
        /// <summary>
        /// Exceptions are shown in a message box titled Init, because an async void method gives
        /// callers nothing to await or catch.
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
                var strSQL = "PDA_MM0050_GET_POP_LOC";
                // These field names pair by position with the values in objValue, so both arrays
                // must keep the same order and length.
                var strFields = new[] { "COCD", "PLANT_CD", "WH_CD" , "USER_ID", "LANG_SET" };
                var objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strSQL, strFields, objValue, null);

                // When the check fails, the previous ItemsSource stays bound and only the NG sound
                // plays.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Cleared so that no selection is preselected, which keeps result empty on
                    // back until the user picks a row.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_POP_LOC");
            }
        }
        /// <summary>
        /// Calls ToString on each row's LOC, LOCNM and WH_CD columns, so DBNull values become empty
        /// strings, and a missing column throws an exception that GET_POP_LOC reports.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableDatas = new ObservableCollection<TableData>();
            foreach (DataRow dataRow in dt.Rows)
            {
                TableData td = new TableData()
                {
                    LOC = dataRow["LOC"].ToString(),
                    LOCNM = dataRow["LOCNM"].ToString(),
                    WH_CD = dataRow["WH_CD"].ToString(),
                };

                tableDatas.Add(td);
            }
            return tableDatas;
        }
        #endregion
    }
}
