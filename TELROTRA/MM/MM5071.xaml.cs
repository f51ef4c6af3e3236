/*
 * Looks up stock detail for a handheld scanner by warehouse, location code and lot number, and
 * shows the matching rows in a grid. The intended flow is: pick a warehouse in WH_CD, which moves
 * focus to LOC_CD. Then enter a location, which PDA_MM5071_GET_LOC_CD checks. Then enter a lot
 * number, which runs PDA_MM5071_GET_DETAIL_STOCK and binds the result to TABLE as TableData rows.
 * Both queries stop with MSG226 unless a warehouse is selected, and both pass their parameters as
 * parallel name and value arrays to ClsModule.ExecuteDBWebService_PDA. While the page is visible,
 * barcode scans arrive through MessagingCenter and are handed to ClsModule together with
 * TextEditList.
 */
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using System.Collections.ObjectModel;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM5071 : ContentPage
    {
        #region PreDefinition
        //화면내부에서 사용할 테이블 형식을 Class로 정의
        public class TableData
        {
            /// <summary>
            /// One grid row. Every column holds the text from DataRow ToString, so QTY and INP_DATE
            /// are display strings, not numbers or dates.
            /// </summary>
            public string LOTNO { get; set; }
            public string LOC_NAME { get; set; }
            public string QTY { get; set; }
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string INP_DATE { get; set; }
            public string VEND_LOT { get; set; }
        }
        /// <summary>
        /// InitForm fills this list in the order LOC_CD, LOTNO. The same list goes to ClsModule for
        /// incoming scans and for the menu popup.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<TextEdit>();
        #endregion
        public MM5071()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor does not wait for it, and the warehouse
            // list may finish loading after the page is built.
            InitForm();
        }
        #region Form Event
        //PDA BarCode Reader가 Active 상태일 때 읽어온 Message처리
        protected override void OnAppearing()
        {
            // The subscription lives only between OnAppearing and OnDisappearing, so scans reach
            // this page only while it is shown.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        //PDA BarCode Reader가 Deactive 된 경우 처리 이벤트
        protected override void OnDisappearing()
        {
            // Unsubscribing with the same message name and subscriber removes the handler added in
            // OnAppearing, so it is not registered twice when the page appears again.
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true marks the hardware back press as handled, so navigation is left
            // entirely to ClsModule.BackBtnClick.
            return true;
        }
        #endregion
        #region Controll Event
        //화면 상단 [◀] 버튼 클릭시 발생
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();//저장된 화면 개수를 읽어와 한개 전 화면으로 이동
        }

        //화면 상단 메뉴 버튼 클릭시 발생
        private void Menu_Clicked(object sender, EventArgs e)
        {
            //메뉴 Popup 화면 오픈(화면과 Module 연동개수를 결정 bool 문으로)
            ClsModule.MenuPopup(TextEditList);
        }

        //프로그램 Busy 상태로 변경 후 실제 작업 로직 처리
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Process catches its own exceptions and reports them under the procedure
                    // name, so this catch only sees errors raised outside it.
                    await Process();
                }
                catch (Exception err)
                {
                    ClsModule.GpMsgBox(err.Message, "BUTTON_OK_Clicked");
                }
            });
        }

        //LOT# Entry에 Focus가 옮겨진 후 BarCode 입력 또는 입력 한 후 Enter KeyInput 한 경우 발생
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await Process();

                // Focus returns to LOTNO whether or not rows were found, ready for the next lot
                // barcode.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "LOTNO_Completed");
            }
        }

        //LOC_CD# Entry에 Focus가 옮겨진 후 BarCode 입력 또는 입력 한 후 Enter KeyInput 한 경우 발생
        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            // GetLOC_CD does not report success, so Process runs whenever LOTNO has text, even
            // after a rejected location. Process then repeats its own warehouse check.
            try
            {
                //입력된 LOC_CD 확인
                await GetLOC_CD(LOC_CD.Text.ToUpper());

                //LOT#정보가 있으면 재고 조회 실행
                if (LOTNO.Text.Length > 0) await Process();
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "LOC_CD_Completed");
            }
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            // Choosing a warehouse moves the user straight to the location field.
            ClsModule.SetFocus(LOC_CD);
        }

        //QR READER일때 스켄된 결과 적용 처리
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's sender is passed as the target editor, so each scanner button fills
                // its own TextEdit.
                ClsModule.LoadCameraScanner(sender as TextEdit);
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "Scan error");
            }
        }
        #endregion
        #region InitForm/GetExechange/Process
        //화면 TEXT 설정 및 콤보박스 DataBinding
        public async void InitForm()
        {
            try
            {
                //사용하는 레이아웃 내의 TextEdit를 Manage하는 List
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                //Title
                TITLE.Text = Global_Variable.gsPageTitle;
                // gsWhDiv is shown as the label and is also passed to GetCommonData as the filter
                // for the warehouse list.
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                //콤보박스 데이터 바인딩 
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "Init");
            }
        }

        //실제 수행 로직 구현 => 재고 상세 정보를 읽어와 Display
        private async Task Process()
        {
            try
            {
                //창고가 선택되지 않은 경우 체크
                CommonData whItem = WH_CD.SelectedItem as CommonData;
                // A warehouse counts as chosen only if the selected item is a CommonData and the
                // combo box shows text.
                if (whItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");//창고를 선택하세요.
                    return;
                }

                DataSet ds;
                DataTable dt = new DataTable();
                string spName;
                string[] arrColumn;
                object[] arrValue;

                //input data
                spName = "PDA_MM5071_GET_DETAIL_STOCK";
                arrColumn = new string[] { "COCD", "PLANT_CD", "LOTNO", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                // Values pair with names by position, so both arrays must keep the same order and
                // length of seven. For example, whItem.CODE goes out as WH_CD.
                arrValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, LOTNO.Text, whItem.CODE, LOC_CD.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                ds = await ClsModule.ExecuteDBWebService_PDA(spName, arrColumn, arrValue);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    //바코드 읽어서 검색
                    dt = ds.Tables[0];

                    // A new collection replaces the whole grid, and clearing the selection stops
                    // an old row from staying highlighted.
                    TABLE.ItemsSource = GetTableData(dt);
                    TABLE.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On a failed check only the NG sound plays, and TABLE keeps the rows from the
                    // previous query.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "PDA_MM5071_GET_DETAIL_STOCK");
            }
        }

        //입력된 LOC_CD 정보를 확인
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                //창고가 선택되지 않은 경우 체크
                CommonData whItem = WH_CD.SelectedItem as CommonData;
                if (whItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");//창고를 선택하세요.
                    return;
                }

                DataSet ds;
                string spName;
                string[] arrColumn;
                object[] arrValue;

                //input data
                spName = "PDA_MM5071_GET_LOC_CD";
                arrColumn = new string[] { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                // LOC_CD.Text is upper-cased by the caller before it arrives here as ReaderData.
                arrValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, whItem.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                ds = await ClsModule.ExecuteDBWebService_PDA(spName, arrColumn, arrValue);

                // On success the selected warehouse is set again from its own code and focus moves
                // on to LOTNO. On failure focus goes back to LOC_CD for a rescan.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    //바코드 읽어서 검색
                    ClsModule.GpSetWhcd(WH_CD, whItem.CODE);

                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception err)
            {
                ClsModule.GpMsgBox(err.Message, "PDA_MM5071_GET_LOC_CD");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableData = new ObservableCollection<TableData>();

            // An empty table gives an empty collection, which clears the grid. A DBNull cell
            // becomes an empty string, and a missing column throws ArgumentException, which the
            // catch in Process reports.
            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData()
                {
                    LOTNO = dr["LOTNO"].ToString(),
                    LOC_NAME = dr["LOC_NAME"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    INP_DATE = dr["INP_DATE"].ToString(),
                    VEND_LOT = dr["VEND_LOT"].ToString()
                };

                tableData.Add(data);
            }

            // Returns a fresh collection that Process binds directly as the grid's ItemsSource.
            return tableData;
        }
        #endregion
    }
}
