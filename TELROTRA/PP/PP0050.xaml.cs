/*
 * Drives a handheld page for returning a scanned lot to stock: a lot number fills the item fields,
 * a location code is checked against the chosen stock warehouse, and an OK tap sends the return
 * through a stored procedure by way of ClsModule's web service call. While the page is visible,
 * scans arrive through MessagingCenter and go into the focused editor, or are placed by their
 * length. InitForm fills the three warehouse and location pickers before use. After each
 * successful return, WORKTOTAL goes up by one and the lot is looked up again to refresh its
 * quantities.
 */
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TELROTRA.Data;
using TELROTRA.PP;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0050 : ContentPage
    {
        /// <summary>
        /// Editors that take scanned text, filled in InitForm with LOTNO and M_LOC_CD; the same
        /// list is handed to the menu popup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        public PP0050()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the pickers are loaded;
            // its errors are shown by its own catch.
            InitForm();
        }

        #region 바코드 스캔
        //ScanReceived Event
        protected override void OnAppearing()
        {
            // Paired with the Unsubscribe in OnDisappearing, so scans reach this page only while
            // it is on screen.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // Scanned text is upper-cased, like every value read from the editors before a
                // query.
                var ReaderData = arg.ToUpper();

                // 스캔처리
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    // If more than one editor reports focus, only the first in list order gets the
                    // scan.
                    var FocusedTextEdit = TextEditList.Where(x => x.IsFocused).FirstOrDefault();

                    if (FocusedTextEdit != null)
                    {
                        FocusedTextEdit.Text = ReaderData;
                        // Selecting all lets the next scan or keystroke replace the text instead
                        // of appending to it.
                        FocusedTextEdit.SelectAll();
                    }
                }
                else
                {
                    // With no editor focused, length picks the field: a 6-character code such as
                    // "A01-02" goes to the location, and a 12-character code goes to the lot
                    // number; exactly 10 characters still counts as a location.
                    if (ReaderData.Length <= 10)
                    {
                        M_LOC_CD.Text = ReaderData;
                        M_LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = ReaderData;
                        LOTNO.SelectAll(); 
                    }
                }

                Global_Variable.DroidSvr.EnterKeyboard();

            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so only
            // ClsModule.BackBtnClick closes the page; the null arguments are fine because the
            // handler ignores them.
            BackButton_Clicked(null, null);
            return true;
        }
        #endregion
        #region 툴바 버튼
        ////////////////////////////////////////// Tool Bar 버튼 ///////////////////////////////////////
        // 닫기버튼
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }
        // 메뉴버튼
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }
        #endregion
        #region 버튼 이벤트 처리
        // Set while a return request is running, so a repeated OK tap is ignored until it ends.
        private bool isProcessing;

        // 작업처리
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The lambda becomes an Action, so it is async void: the busy wrapper cannot await the
            // inner Process call and may end before the return finishes; isProcessing covers the rest.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                // A tap during a running return leaves here without doing anything.
                if (isProcessing)
                {
                    return;
                }
                isProcessing = true;

                try
                {
                    await Process(LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
                finally
                {
                    // Reset in finally so that an exception does not block later taps.
                    isProcessing = false;
                }
            });
        }

        #region 입력 이벤트 처리
        // LotNo 스캔
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                // Focus goes back to LOTNO even after a failed lookup, because GetLOTNO_INFO
                // handles its own errors.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        // 창고 위치 스캔
        private async void M_LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOC_CD(M_LOC_CD.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
        }

        // 이동요청창고 처리시
        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            // After a warehouse is chosen, the location editor gets focus for the next scan.
            ClsModule.SetFocus(M_LOC_CD);
        }

        // 바코드 스캔 이벤트
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes the event comes from the TextEdit itself; any other sender
                // throws, and the catch shows the message.
                ClsModule.LoadCameraScanner((TextEdit)sender);

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion
        #endregion

        #region 사용자 정의 함수
        //////////////////////////////////////////// 사용자 정의 함수 ////////////////////////////////////////
        // 폼초기화
        public async void InitForm()
        {
            try
            {
                //  텍스트에디트목록(바코드 스캔시 사용)에 텍스트에디터 추가
                TextEditList.Add(LOTNO);
                TextEditList.Add(M_LOC_CD);
                // Starts at "0" so that Process can parse it with Convert.ToInt32 and add one.
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                // The same warehouse division shown here also filters the RET_WH_CD list loaded
                // into M_WH_CD.
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // 이동요청창고
                await ClsModule.GetCommonData(WH_CD, "LINE_WH_CD", "", "", "");
                // 이동창고위치
                await ClsModule.GetCommonData(LOC_CD, "LOC_CD", "", "", "");
                // 재고창고
                await ClsModule.GetCommonData(M_WH_CD, "RET_WH_CD", Global_Variable.gsWhDiv, "", "");

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        // LotNo 스캔
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string PROCEDURE = "PDA_PP0050_GET_LOTNO_INFO";
                string[] PARAM = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] VALUE = { Global_Variable.Cocd,  Global_Variable.PlantCd,
                                   ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                // PARAM names and VALUE entries are paired by position, so both arrays must keep
                // the same order.
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROCEDURE, PARAM, VALUE);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first row is used; an empty table returns with no sound and leaves
                    // the fields as they were.
                    var dr = GetTableData(ds.Tables[0]).FirstOrDefault();

                    if (dr == null)
                    {
                        return;
                    }

                    ITEMCD.Text = dr.ITEMCD;
                    ITEMNM.Text = dr.ITEMNM;
                    CLASSIFY.Text = dr.CLASSIFY1;
                    // This UNIT_QTY value is later sent as the QTY parameter of the return.
                    UNITY_QTY.Text = dr.UNIT_QTY;
                    R_QTY.Text = dr.QTY;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                    return;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0050_GET_LOTNO_INFO");
            }
        }

        // 반납처리
        private async Task Process(string ReaderData)
        {
            try
            {
               // The upper-cased lot number is written back so that the field matches what is
               // sent.
               LOTNO.Text = ReaderData;

                // A location must be scanned before anything else is checked; MSG313 is also the
                // message for a missing LOC_CD pick.
                if(string.IsNullOrEmpty(M_LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                // The as-casts yield null when no item is selected, which the checks below turn
                // into messages.
                CommonData WH_CD_ITEM = WH_CD.SelectedItem as CommonData;
                CommonData LOC_CD_ITEM = LOC_CD.SelectedItem as CommonData;
                CommonData M_WH_CD_ITEM = M_WH_CD.SelectedItem as CommonData;

                if (WH_CD_ITEM == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                if (LOC_CD_ITEM == null || string.IsNullOrEmpty(LOC_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                if (M_WH_CD_ITEM == null || string.IsNullOrEmpty(M_WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string PROCEDURE = "PDA_PP0050_PROCESS_RETURN_STOCK"; //프로시저명
                string[] PARAM = { "COCD", "PLANT_CD", "PROC_DIV",
                                   "WH_CD", "LOC_CD",  "MOVE_WH_CD", "MOVE_LOC_CD",
                                   "LOTNO", "QTY", "R_QTY", "USER_ID", "LANG_SET" }; //파라미터
                // Order must match PARAM: the WH_CD and LOC_CD picks fill WH_CD and LOC_CD, while
                // the stock warehouse and the scanned location fill MOVE_WH_CD and MOVE_LOC_CD;
                // PROC_DIV is "I", and both quantities pass through GfCheckNumeric.
                object[] VALUE = { Global_Variable.Cocd,  Global_Variable.PlantCd, "I",
                                   WH_CD_ITEM.CODE, LOC_CD_ITEM.CODE, M_WH_CD_ITEM.CODE, M_LOC_CD.Text.ToUpper(),
                                   LOTNO.Text.ToUpper(), ClsModule.GfCheckNumeric(UNITY_QTY), ClsModule.GfCheckNumeric(R_QTY), Global_Variable.gsUserID, Global_Variable.gsLangSet }; //파라미터값


                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROCEDURE, PARAM, VALUE);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Counts successful returns, for example "3" becomes "4".
                    WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                    // Looking up the lot again refreshes R_QTY and the other fields from the
                    // server; that lookup plays its own sound before the OK sound below.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                    return;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0050_PROCESS_RETURN_STOCK");
            }
        }

        // 재고 창고 위치
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                // The stock warehouse must be chosen first, because its code is a parameter of the
                // location lookup.
                CommonData M_WH_CD_ITEM = M_WH_CD.SelectedItem as CommonData;

                if (M_WH_CD_ITEM == null || string.IsNullOrEmpty(M_WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string PROCEDURE = "PDA_PP0050_GET_LOC_CD";
                string[] PARAM = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] VALUE = { Global_Variable.Cocd, Global_Variable.PlantCd, M_WH_CD_ITEM.CODE,
                                    ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROCEDURE, PARAM, VALUE);

                // The text is set before the result is checked, so a rejected code stays visible
                // for correction.
                M_LOC_CD.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only row 0 is read; it must have LOC_NM and WH_CD columns.
                    M_LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();

                    // The warehouse picker is moved to the warehouse the server returned for this
                    // location.
                    ClsModule.GpSetWhcd(M_WH_CD, ds.Tables[0].Rows[0]["WH_CD"].ToString());

                    ClsModule.SetFocus(LOTNO);

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On failure, focus stays on the location editor so it can be scanned again.
                    ClsModule.SetFocus(M_LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                    return;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0050_GET_LOC_CD");
            }
        }
        #endregion

        #region DataTable Method //프로시저 처리 결과값을 변환
        /// <summary>
        /// Copies each row into a TableData object column by column; a missing column throws, and a
        /// DBNull value becomes an empty string through ToString.
        /// </summary>
        ObservableCollection<TableData> GetTableData(DataTable dt)   //프로시저 처리 결과값을 변환
        {
            ObservableCollection<TableData> rtnValue = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData td = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEMNM = dr["ITEMNM"].ToString(),
                    CLASSIFY1 = dr["CLASSIFY1"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    UNIT_QTY = dr["UNIT_QTY"].ToString()
                };
                rtnValue.Add(td);
            }
            return rtnValue;
        }
        #endregion
    }
}
