/*
 * Shows a page where the user picks a warehouse, loads one location's lots into a grid, and then
 * ticks off lots by typing or scanning their LOT numbers. InitForm runs from the constructor and
 * registers the LOC_CD and LOTNO editors in TextEditList. While the page is shown, scans arriving
 * through MessagingCenter are handed to ClsModule along with those editors. GetLocation fills
 * TABLE.ItemsSource with an ObservableCollection; Process1 later reads that same collection back
 * and marks rows. The interface button calls a separate web service and then empties the grid.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TELROTRA.Data;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;


namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MM0090 : ContentPage
    {
        /// <summary>
        /// Holds the editors that scan input and the menu popup act on. InitForm fills it with
        /// LOC_CD first and then LOTNO.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        /// <summary>
        /// 생성자
        /// </summary>
        public MM0090()
        {
            InitializeComponent();

            // InitForm is async void, so the constructor returns before the warehouse list
            // finishes loading; InitForm catches its own errors.
            InitForm();
        }

        /// <summary>
        /// Event, MessagingCenter 추가
        /// </summary>
        protected override void OnAppearing()
        {
            // Paired with the Unsubscribe in OnDisappearing, so scans only reach this page while
            // it is visible.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // Passes the scanned text and the registered editors to ClsModule.ScanEditText.
                ClsModule.ScanEditText(TextEditList, arg);    //Scan한 값 출력되데 하는 곳..
            });
        }

        /// <summary>
        /// Event, MessagingCenter 제거
        /// </summary>
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        /// <summary>
        /// BackButton 클릭 이벤트 게어
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null,null);
            // Returning true marks the hardware back press as handled, so Xamarin.Forms does not
            // navigate on its own; ClsModule.BackBtnClick decides what happens.
            return true;
        }

        /// <summary>
        /// BackButton Lick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// POP UP MENU
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        /// <summary>
        /// LOT 등록
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                Process1(LOTNO.Text);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, FunctionName: "LOTNO_Completed");
            }
        }

        /// <summary>
        /// LOCATION 조회
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void LOCCD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLocation(LOC_CD.Text);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, FunctionName: "LOCCD_Completed");
            }
        }

        /// <summary>
        /// 버튼, INTERFACE!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void INTERFACE_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    //I/F 호출
                    string IF_ID = "IF_IF0092";
                    string[] arrCol = { "COCD" };
                    object[] arrVal = { Global_Variable.Cocd };
                    // Only the company code is sent; the result is only checked, not shown in the
                    // grid.
                    var re = await ClsModule.ExecuteDBWebService_PDA(IF_ID, arrCol, arrVal, null);

                    // The grid is emptied as soon as the call returns, even when the check below
                    // fails; SCAN and TOTAL keep their old text.
                    TABLE.ItemsSource = null;

                    if (ClsModule.GfCheckDataSet(re))
                    {
                        ClsModule.DisplayAlert("", "INTERFACE COMPLITE!!");
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, FunctionName: "I/F_Clicked");
                }
            });
        }

        /// <summary>
        /// 카메라 바렖코드 스캔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Scanner_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; any other sender throws InvalidCastException,
                // which is caught and shown.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        /// <summary>
        /// Init Form
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                //Header한글
                TITLE.Text = Global_Variable.gsPageTitle;
                // The same gsWhDiv value is also passed as the filter when loading the warehouse
                // codes.
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                //창고코드
                await ClsModule.GetCommonData(WH_CD, "ALL_WH_CD", "", Global_Variable.gsWhDiv);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// LOCATION 조회
        /// </summary>
        /// <param name="Location"></param>
        private async Task GetLocation(string Location)
        {
            try
            {
                //창고코드 Null
                CommonData WH_COMM = WH_CD.SelectedItem as CommonData;
                // A query needs both a selected CommonData item and non-empty display text;
                // otherwise MSG226 is shown and no query is sent.
                if (WH_COMM == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string queryID = "PDA_MM0090_GET_LOCATION";
                string[] arrCol = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                // Values pair with arrCol by position, so both arrays must keep the same order.
                object[] arrVal = { Global_Variable.Cocd, Global_Variable.PlantCd, WH_COMM.CODE, Location, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(queryID, arrCol, arrVal, null);

                // If the check fails, the grid and TOTAL keep what they showed before.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    //Table 에 데이터 바인딩
                    var data = GetTableData(ds.Tables[0]);

                    TABLE.ItemsSource = data;
                    // TOTAL counts rows, not quantities: for example, five returned lots show "5".
                    // SCAN is not reset here.
                    TABLE.SelectedItem = null;

                    //총수량
                    TOTAL.Text = string.Format("{0}", data.Count);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, FunctionName: "PDA_MM0090_GET_LOCATION");
            }
        }

        /// <summary>
        /// LOT 등록
        /// </summary>
        /// <param name="LotNo"></param>
        private void Process1(string LotNo)
        {
            try
            {
                //Table 에 바인딩 데이터
                ObservableCollection<TableData> ls_data = TABLE.ItemsSource as ObservableCollection<TableData>;

                // Before any location is loaded there are no rows, so the loop does nothing and
                // nothing is counted.
                if (ls_data == null)
                {
                    ls_data = new ObservableCollection<TableData>();
                }

                foreach (var ls in ls_data)
                {
                    // Comparison ignores case, so a scanned "ab12" matches a row "AB12". Only the
                    // first matching row is handled.
                    if (ls.LOTNO.ToUpper() == LotNo.ToUpper())
                    {
                        if (ls.CHK == "OK")
                        {
                            break;
                        }

                        // Changes the bound row object in place; the RefreshData call below makes
                        // the grid show the new value.
                        ls.CHK = "OK";

                        // SCAN.Text must already hold a whole number, or Convert.ToInt32 throws
                        // and the catch shows the message. A row already marked OK is not
                        // counted again.
                        SCAN.Text = (Convert.ToInt32(SCAN.Text) + 1).ToString();

                        break;
                    }
                }

                // Runs even when no row matched the LOT number.
                TABLE.RefreshData();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, FunctionName: "PDA_MM0090_PROCESS_LOTNO");
            }
        }

        /// <summary>
        /// Table Data 셋팅
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> Items = new ObservableCollection<TableData>();

            // Each row must have CHK, ITEMCD, QTY and LOTNO columns, or the indexer throws and
            // GetLocation's catch reports it. A DBNull value becomes an empty string.
            foreach (DataRow dr in dt.Rows)
            {
                TableData myTableData = new TableData()
                {
                    CHK = dr["CHK"].ToString(),
                    ITEMCD = dr["ITEMCD"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    LOTNO = dr["LOTNO"].ToString(),
                };

                Items.Add(myTableData);
            }

            // Process1 reads ItemsSource back as this ObservableCollection type; any other type
            // would make that cast return null.
            return Items;
        }
    }
}
