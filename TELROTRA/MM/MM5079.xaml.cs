/*
 * Looks up stock for a lot number and shows the matching rows in the TABLE grid. The lot number is
 * typed or scanned into the LOTNO editor. While the page is shown, it subscribes to "ScanReceived"
 * messages and passes each scanned text, together with TextEditList (filled with LOTNO by
 * InitForm), to ClsModule.ScanEditText; it unsubscribes when hidden. Both the query button and
 * completing LOTNO run Process. Process sends company, plant, the upper-cased lot number, user and
 * language to PDA_MM5079_GET_ITEM_STOCK, turns the first returned table into TableData rows and
 * plays an OK or NG sound.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /* 품목별 재고 조회 */
    public partial class MM5079 : ContentPage
    {
        #region 1. 인스턴스

        /// <summary>
        /// Editors that take scanner input and are handed to the menu popup; InitForm adds LOTNO
        /// here, so it must run before any scan arrives.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        #endregion

        #region 2. 생성자
        public MM5079()
        {
            InitializeComponent();
            // InitForm reads the named controls, so it has to follow InitializeComponent.
            InitForm();
        }
        #endregion

        #region 3. 화면 이벤트
        protected override void OnAppearing() // 화면이 호출될때
        {
            /*Regist the event handling for the scanning process.*/
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // Every scan message's text goes to ClsModule.ScanEditText along with the editor
                // list, which decides where it lands.
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing() // 화면이 닫혔을때
        {
            // Matches the subscription made in OnAppearing, so scans stop reaching this page while
            // it is not shown.
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        /// <summary>
        /// 디바이스 백버튼 오버라이드
        /// </summary>
        protected override bool OnBackButtonPressed() // 백버튼 클릭시
        {
            BackButton_Clicked(null, null);

            // Returning true tells Xamarin.Forms the press is handled, so its default back
            // navigation does not also run; leaving is left to ClsModule.BackBtnClick.
            return true;
        }

        /// <summary>
        /// 백버튼 이벤트
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// 메뉴 버튼 이벤트
        /// </summary>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        /// <summary>
        /// 조회 버튼 클릭시
        /// </summary>
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The button path wraps Process in RunIsBusyTaskAsync, while the LOTNO completion path
            // calls Process directly without it.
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

        /// <summary>
        /// LOTNO 입력 완료시 조회
        /// </summary>
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await Process();
                // Focus returns to LOTNO after each lookup, including the empty-input case, so the
                // next lot number can be entered or scanned at once.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; a different sender type throws here and is shown
                // through the catch below.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion

        #region 4. 화면 초기화
        /// <summary>
        /// 화면초기화
        /// </summary>
        public void InitForm()
        {
            try
            {
                TextEditList.Add(LOTNO);

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
            }
            catch (Exception fe)
            {
                ClsModule.GpMsgBox(fe.Message, "Init");
            }
        }
        #endregion

        #region 5. 화면 Logic
        /// <summary>
        /// 재고 데이터 가져오기
        /// </summary>
        private async Task Process()
        {
            try
            {
                // An empty lot number shows message MSG313 and returns without calling the
                // service.
                if (string.IsNullOrEmpty(LOTNO.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }
                // key and value are parallel arrays: the n-th name pairs with the n-th value, so
                // both must be edited together in the same order.
                string[] key = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, Global_Variable.PlantCd, LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet gds = await ClsModule.ExecuteDBWebService_PDA("PDA_MM5079_GET_ITEM_STOCK", key, value, null);

                // Only a data set accepted by GfCheckDataSet replaces the grid; otherwise the
                // previous rows stay on screen and the NG sound plays.
                if (ClsModule.GfCheckDataSet(gds))
                {
                    TABLE.ItemsSource = GetTableData(gds.Tables[0]);
                    // Clears any selection carried over from the previous result.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5079_GET_ITEM_STOCK");
            }
        }
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> oTableData = new ObservableCollection<TableData>();

            // Each row becomes one TableData. Every column is read with ToString, so a DBNull
            // value becomes an empty string, while a missing column makes the indexer throw.
            foreach (DataRow dr in dt.Rows)
            {
                TableData td = new TableData()
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    LOC_NAME = dr["LOC_NAME"].ToString(),
                    WH_NAME = dr["WH_NAME"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    BCD_CNT = dr["BCD_CNT"].ToString(),
                    INP_DATE = dr["INP_DATE"].ToString(),
                    LOC_CD = dr["LOC_CD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                };

                oTableData.Add(td);

            }

            return oTableData;
        }

        #endregion

        #region 6. 테이블 데이터
        /// <summary>
        /// Row model bound to the grid; every value, quantity and date included, is held as the
        /// string produced by ToString.
        /// </summary>
        public class TableData
        {
            public string ITEMCD
            {
                get;
                set;
            }
            public string LOC_NAME
            {
                get;
                set;
            }
            public string WH_NAME
            {
                get;
                set;
            }
            public string QTY
            {
                get;
                set;
            }
            public string BCD_CNT
            {
                get;
                set;
            }
            public string INP_DATE
            {
                get;
                set;
            }
            public string LOC_CD
            {
                get;
                set;
            }
            public string ITEM_NAME
            {
                get;
                set;
            }
        }
        #endregion
    }

}
