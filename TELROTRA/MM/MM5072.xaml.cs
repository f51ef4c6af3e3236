/*
 * Looks up stock by lot number at a warehouse location and shows the result rows in a table.
 * InitForm registers the two editors and fills the warehouse picker. Confirming a location checks
 * it with PDA_MM5072_GET_LOC_CD, and if a lot number is already present it goes on to Process.
 * Process calls PDA_MM5072_GET_LOCATION_STOCK and binds the rows to TABLE through GetTableData.
 * While the page is visible, barcode scans arrive through MessagingCenter and are routed into
 * TextEditList, and both server calls stop early unless a warehouse is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM5072 : ContentPage
    {
        /// <summary>
        /// Holds LOC_CD then LOTNO, in the order InitForm adds them, and is handed to ClsModule for
        /// scan routing and the menu popup.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();

        public MM5072()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the warehouse list has
            // loaded, and any load errors are reported inside InitForm rather than thrown here.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing limits scan handling to the
            // time the page is on screen and keeps repeated appearances from stacking handlers.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                //바코드 스캔 이벤트 수신
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so Xamarin.Forms does no
            // default navigation and ClsModule.BackBtnClick alone decides what happens.
            BackButton_Clicked(null, null);
            // 뒤로가기 버튼 사용시 필수
            return true;
        }

        /// <summary>
        /// 뒤로가기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// 메뉴 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        /// <summary>
        /// OK 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // Process reports its own failures, so this catch only sees exceptions raised outside
            // the query itself.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await Process();
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Exception");
                }
            });
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await Process();

                // Focus goes back to LOTNO so the next lot can be scanned straight away; unlike
                // the OK button, this path runs without the busy wrapper.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // GetLOC_CD shows its own message for an unknown location and does not throw, so
                // the stock query below still runs whenever a lot number is present.
                await GetLOC_CD(LOC_CD.Text.ToUpper());

                if (LOTNO.Text.Length > 0)
                {
                    await Process();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            // Choosing a warehouse moves the cursor to the location field, the next input in the
            // scan sequence.
            ClsModule.SetFocus(LOC_CD);
        }

        /// <summary>
        /// 바코드 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes the handler is attached to a TextEdit; any other sender throws
                // InvalidCastException, which is shown as "Scan error".
                ClsModule.LoadCameraScanner((DevExpress.XamarinForms.Editors.TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }                
        }

        /// <summary>
        /// 화면 초기화
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the WH_CD picker with common data of kind "WH_CD", filtered by the same
                // warehouse division shown in WH_TITLE.
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// Output
        /// </summary>
        private async System.Threading.Tasks.Task Process()
        {
            try
            {
                //Warehouse가 선택되었는가
                Data.CommonData WhItem = WH_CD.SelectedItem as Data.CommonData;
                // Both the selected item and its display text must be present; otherwise message
                // MSG226 is shown and no server call is made.
                if (WhItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                //원하는 데이터를 가져오는 로직
                string[] sJob = { "COCD"
                                , "PLANT_CD"
                                , "LOTNO"
                                , "WH_CD"
                                , "LOC_CD"
                                , "USER_ID"
                                , "LANG_SET" };

                // sJob and oValue are parallel arrays of seven entries each, so the parameter name
                // at each index pairs with the value at that index; for example, index 2 pairs
                // "LOTNO" with LOTNO.Text, and reordering only one array would send values under
                // the wrong names.
                object[] oValue = { Global_Variable.Cocd
                                  , Global_Variable.PlantCd
                                  , LOTNO.Text
                                  , WhItem.CODE
                                  , LOC_CD.Text
                                  , Global_Variable.gsUserID
                                  , Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_MM5072_GET_LOCATION_STOCK", sJob, oValue, null);

                // On a failed check only the NG sound plays, and TABLE keeps whatever rows it
                // showed before.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection keeps an earlier row from staying highlighted in the
                    // fresh result list.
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
                // The procedure name is used as the message title, so the user can tell which
                // query failed.
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5072_GET_LOCATION_STOCK");
            }
        }

        /// <summary>
        /// 재고 위치
        /// </summary>
        /// <param name="ReaderData"></param>
        private async System.Threading.Tasks.Task GetLOC_CD(string ReaderData)
        {
            try
            {
                //Warehouse가 선택되었는가
                Data.CommonData WhItem = WH_CD.SelectedItem as Data.CommonData;
                if (WhItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                //원하는 데이터를 가져오는 로직
                string[] sJob = { "COCD"
                                , "PLANT_CD"
                                , "WH_CD"
                                , "LOC_CD"
                                , "USER_ID"
                                , "LANG_SET" };

                object[] oValue = { Global_Variable.Cocd
                                  , Global_Variable.PlantCd
                                  , WhItem.CODE
                                  , ReaderData
                                  , Global_Variable.gsUserID
                                  , Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_MM5072_GET_LOC_CD", sJob, oValue, null);

                // On success the warehouse is set again to the same code and the cursor moves to
                // LOTNO; on failure the cursor stays on LOC_CD so the location can be rescanned.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpSetWhcd(WH_CD, WhItem.CODE);
                    ClsModule.SetFocus(LOTNO);

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5072_GET_LOC_CD");
            }
        }

        /// <summary>
        /// 화면 갱신
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Copies each row into a TableData of strings; an empty table yields an empty
            // collection, which clears the grid when it is bound.
            ObservableCollection<TableData> TableDataList = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                TableData Data = new TableData();
                {
                    // Each of these column names must exist in the result, or the row indexer
                    // throws ArgumentException, which Process reports under the procedure name; a
                    // DBNull value becomes an empty string through ToString.
                    Data.ITEMCD = row["ITEMCD"].ToString();
                    Data.LOC_NAME = row["LOC_NAME"].ToString();
                    Data.QTY = row["QTY"].ToString();
                    Data.BCD_CNT = row["BCD_CNT"].ToString();
                    Data.ITEM_NAME = row["ITEM_NAME"].ToString();
                };
                TableDataList.Add(Data);                
            }

            return TableDataList;
        }

        /// <summary>
        /// The display row for TABLE, with every field, including QTY and BCD_CNT, kept as the text
        /// returned by the server.
        /// </summary>
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string LOC_NAME { get; set; }
            public string QTY { get; set; }
            public string BCD_CNT { get; set; }
            public string ITEM_NAME { get; set; }
        }
    }
}
