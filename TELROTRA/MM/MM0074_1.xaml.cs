/*
 * Lets the user pick an order number and returns it to whoever opened the page. On load it fetches
 * the order numbers for the current company, plant, warehouse and user from the PDA web service
 * into TABLE. Tapping a row fetches that order's item lines into TABLE2. On back, the selected
 * row's ORDERNO is stored in result. OnDisappearing then completes PopupClosedTask with that
 * value, using the task source that OnAppearing created.
 */
using DevExpress.XamarinForms.Editors;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0074_1 : ContentPage
    {
        /// <summary>
        /// Assigned only in OnAppearing, so PopupClosedTask is available once the page has
        /// appeared. Each appearance replaces it with a new, uncompleted source.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        /// <summary>
        /// Stays empty unless a row with a non-empty ORDERNO is selected when back is pressed. In
        /// that case the caller receives an empty string.
        /// </summary>
        private string result = string.Empty;


        /// <summary>
        /// InitForm is async void, so the constructor returns before the order list has loaded.
        /// </summary>
        public MM0074_1()
        {
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// 시작시
        /// </summary>
        protected override void OnAppearing()
        {
            // A fresh source per appearance gives each opening of the page its own task for the
            // caller to await.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        /// <summary>
        /// 종료시
        /// </summary>
        protected override void OnDisappearing()
        {
            // Hands the order number captured in BackButton_Clicked, or the empty string, to the
            // code awaiting PopupClosedTask.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back key goes through the same handler, so it also captures the
            // selection. Returning true stops the default navigation, leaving
            // ClsModule.BackBtnClick to do the leaving.
            BackButton_Clicked(null, null);
            return true;
        }

        /// <summary>
        /// 이전 버튼 클릭시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The value must be captured here, before leaving, because OnDisappearing only reads
            // result. A selected row with an empty ORDERNO leaves result as it was.
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                GET_ORDERNO_TableData item = TABLE.SelectedItem as GET_ORDERNO_TableData;

                if (!string.IsNullOrEmpty(item.ORDERNO))
                {
                    result = item.ORDERNO;
                }
            }
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// 메뉴 버튼 클릭시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// 라인 선택시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            /// selected item이 null이면, return
            if (e.Item == null) return;

            try
            {
                // The number is trimmed before the lookup. Any exception thrown in this block is
                // discarded and TABLE2 is left unchanged.
                string orderNo = (e.Item as GET_ORDERNO_TableData).ORDERNO.Trim();

                await GetOrderList(orderNo);

            }
            catch { }
        }

        #region *** 초기화 ***
        /// <summary>
        /// 초기화
        /// </summary>
        public async void InitForm()
        {
            try
            {
                // Both headers come from global state set elsewhere, not from this page.
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // The order list is loaded only once, from the constructor, and is not loaded
                // again when the page reappears.
                await GetOrder();
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "Init");
            }
        }

        /// <summary>
        /// 주문번호 목록 조회
        /// </summary>
        /// <returns></returns>
        async Task GetOrder()
        {
            try
            {
                string JobType = "PDA_MM0074_GET_ORDERNO";

                // argNm and argVal are matched by position, so both arrays must keep the same
                // length and order. Here WH_DIV takes gsWhDiv.
                System.String[] argNm = { "COCD", "PLANT_CD", "WH_DIV", "USER_ID", "LANG_SET" };
                System.Object[] argVal = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsWhDiv, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(JobType, argNm, argVal, null);

                // Only when GfCheckDataSet accepts the result is the grid replaced and the OK
                // sound played. Otherwise the NG sound plays and the grid keeps its previous rows.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData_ORDERNO(ds.Tables[0]);
                    // Clearing the selection means a row from a previous list cannot become the
                    // returned order number.
                    TABLE.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "PDA_MM0074_GET_ORDERNO");
            }
        }

        /// <summary>
        /// 주문 데이터 조회
        /// </summary>
        /// <param name="OrderNo"></param>
        /// <returns></returns>
        async Task GetOrderList(string OrderNo)
        {
            try
            {
                string JobType = "PDA_MM0074_GET_ORD_LIST";

                // Same parameter layout as GetOrder, except ORDERNO takes the place of WH_DIV.
                System.String[] argNm = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET" };
                System.Object[] argVal = { Global_Variable.Cocd, Global_Variable.PlantCd, OrderNo, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(JobType, argNm, argVal, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE2.ItemsSource = GetTableData_ORD_LIST(ds.Tables[0]);
                    TABLE2.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "PDA_MM0074_GET_ORD_LIST");
            }
        }

        /// <summary>
        /// Row model for TABLE. Its ORDERNO is read both by the tap handler, for the detail query,
        /// and by the back handler, for the returned value.
        /// </summary>
        public class GET_ORDERNO_TableData
        {
            public string ORD_DATE { get; set; }
            public string ORDERNO { get; set; }
            public string MOVE_TYPE { get; set; }
            public string REQ_USER_ID { get; set; }
        }

        /// <summary>
        /// Row model for TABLE2. The quantities are kept as strings, exactly as the service
        /// returned them.
        /// </summary>
        public class GET_ORD_LIST_TableData
        {
            public string ITEMCD { get; set; }
            public string ORD_QTY { get; set; }
            public string ITEM_NAME { get; set; }
            public string QTY { get; set; }
        }

        /// <summary>
        /// 데이터 바인딩
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        ObservableCollection<GET_ORDERNO_TableData> GetTableData_ORDERNO(DataTable dt)
        {
            // Each column is converted with ToString, so a DBNull value becomes an empty string. A
            // missing column throws, and the calling query's catch shows that exception's message.
            var PresentList = new ObservableCollection<GET_ORDERNO_TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                GET_ORDERNO_TableData info = new GET_ORDERNO_TableData()
                {
                    ORD_DATE = dr["ORD_DATE"].ToString(),
                    ORDERNO = dr["ORDERNO"].ToString(),
                    MOVE_TYPE = dr["MOVE_TYPE"].ToString(),
                    REQ_USER_ID = dr["REQ_USER_ID"].ToString()
                };

                PresentList.Add(info);
            }

            return PresentList;
        }

        ObservableCollection<GET_ORD_LIST_TableData> GetTableData_ORD_LIST(DataTable dt)
        {
            // Same conversion as GetTableData_ORDERNO, applied to the item lines of one order.
            var PresentList = new ObservableCollection<GET_ORD_LIST_TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                GET_ORD_LIST_TableData info = new GET_ORD_LIST_TableData()
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ORD_QTY = dr["ORD_QTY"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    QTY = dr["QTY"].ToString()
                };

                PresentList.Add(info);
            }

            return PresentList;
        }
        #endregion
    }
}
