/*
 * A Xamarin.Forms page for a handheld scanner that links lot numbers to an order number, warehouse
 * and location code, and registers them through server calls. Input arrives from hardware scans
 * sent through MessagingCenter, from the camera scanner, or from typing into the three editors.
 * Each editor's Completed handler calls a lookup method, and each lookup sends company, plant,
 * user and language values from Global_Variable to ClsModule.ExecuteDBWebService_PDA. Successful
 * results update the editors, the warehouse combo or the order grid. The page reads the shared
 * warehouse and processing-division selections, the editor texts and a persisted auto-process
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Core.Editors.Helpers;

using TELROTRA.Data;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0045 : ContentPage
    {
        /// <summary>
        /// Filled by InitForm with LOC_CD, ORDERNO and LOTNO, in that order. The scan handler
        /// searches it for the focused editor, and the menu popup receives it. Until InitForm has
        /// run, the list is empty, so any scan falls through to the length-based routing.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        #region 생성자 : MM0045()
        /// <summary>
        /// 생성자
        /// </summary>
        public MM0045()
        {
            InitializeComponent();

            InitForm();
        }
        #endregion

        #region 바코드 리더기 사용시 : OnAppearing(), OnDisappearing()
        protected override void OnAppearing()
        {
            // The subscription is added each time the page appears and removed in OnDisappearing,
            // so only the visible page handles scans.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string ReaderText = arg.ToUpper();

                // When an editor has focus, the scan goes into that editor whatever the text looks
                // like. Routing by content applies only when no editor is focused.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    TextEdit te = TextEditList.Where(x => x.IsFocused).FirstOrDefault();
                    if (te != null)
                    {
                        te.Text = ReaderText;
                        te.SelectAll();
                    }
                }
                else
                {
                    // Checks run in order. A scan of 10 characters or fewer goes to LOC_CD. A
                    // longer scan accepted by GfCheckOrder goes to ORDERNO. Anything else goes to
                    // LOTNO. For example, an 8-character scan always lands in LOC_CD, even if
                    // GfCheckOrder would accept it.
                    if (ReaderText.Length <= 10) // 현장코드
                    {
                        LOC_CD.Text = ReaderText;
                        LOC_CD.SelectAll();
                    }
                    else if (ClsModule.GfCheckOrder(ReaderText)) // 작업오더
                    {
                        ORDERNO.Text = ReaderText;
                        ORDERNO.SelectAll();
                    }
                    else
                    {
                        // Focus moves to LOTNO before the text is set, so the lot editor is the
                        // active field when the text arrives.
                        LOTNO.Focus();

                        LOTNO.Text = ReaderText;
                        LOTNO.SelectAll();
                    }
                }

                // Called after every scan, whichever editor received the text.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }
        #endregion

        #region 기계(뒤로가기) 버튼 : OnBackButtonPressed()
        protected override bool OnBackButtonPressed()
        {
            // The hardware back key goes through the same close handler as the on-screen button.
            // Returning true marks the press as handled, so Xamarin.Forms does not run its default
            // navigation.
            BackButton_Clicked(null, null);

            return true;
        }
        #endregion

        #region Back_Clicked : BackButton_Clicked(sender, e)
        /// <summary>
        /// 닫기
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        #endregion

        #region 메뉴 : Menu_Clicked(sender, e)
        /// <summary>
        /// 메뉴
        /// </summary>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }
        #endregion

        #region OK_Clicked : BUTTON_OK_Clicked(sender, e)
        /// <summary>
        /// 확인
        /// </summary>
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The lot lookup runs before Process. When ORDERNO is empty, the lookup can fill it
            // from the server row, and Process then sends that value.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    await Process(LOTNO.Text.ToUpper());
                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }
        #endregion

        #region 작업지시번호 입력 : ORDERNO_Completed(sender, e)
        private async void ORDERNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await Get_ORDERNO();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }
        #endregion

        #region LOTNO 입력 : LOTNO_Completed(sender, e)
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The text is converted with mode "A" and written back to LOTNO, so the lookup,
                // Process and the display all use the same string.
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = BARCODE;

                await GetLOTNO_INFO(BARCODE);

                // When auto-process is checked, completing the lot both looks it up and processes
                // it. When unchecked, only the lookup runs, and the OK button performs Process.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(BARCODE);
                }

                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }
        #endregion

        #region LOC_CD 입력 : LOCCD_Completed(sender, e)
        private async void LOCCD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOC_CD(LOC_CD.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOCCD_Completed");
            }
        }
        #endregion

        #region WH_CD SelectionChanged : WH_CD_SelectionChanged(sender, e)
        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            // After a warehouse is chosen, focus moves to the location editor.
            ClsModule.SetFocus(LOC_CD);
        }
        #endregion

        #region 대기리스트 : WaitSearch_Clicked(sender, e)
        private async void WaitSearch_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // A selected warehouse is required, because the popup is constructed with its
                    // code.
                    CommonData sccd = WH_CD.SelectedItem as CommonData;
                    if (sccd == null || String.IsNullOrEmpty(WH_CD.DisplayText))
                    {
                        ClsModule.GpMsgBox("MSG226");
                        return;
                    }

                    MM0045_1 popup = new MM0045_1(sccd.CODE);
                    await ClsModule.NavigationPushAsync(popup);
                    // The popup's closing result is awaited. A null or empty result leaves ORDERNO
                    // and the grid unchanged. Otherwise the result is upper-cased into ORDERNO and
                    // the grid is reloaded.
                    var returnResult = await popup.PopupClosedTask;
                    if (!string.IsNullOrEmpty(returnResult))
                    {
                        ORDERNO.Text = returnResult.ToUpper();
                        await Get_ORDERNO();
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "WaitSearch_Clicked");
                }
            });
        }
        #endregion

        #region 초기화 : INIT_Clicked(sender, e)
        /// <summary>
        /// 초기화
        /// </summary>
        private void INIT_Clicked(object sender, EventArgs e)
        {
            // Clears location, order, location name and quantity. LOTNO, the grid and both combo
            // selections keep their current values.
            LOC_CD.Text = "";
            ORDERNO.Text = "";
            LOC_NM.Text = "";
            QTY.Text = "";
        }
        #endregion

        #region Scanner_Clicked(sender, e)
        /// <summary>
        /// 카메라 바코드
        /// </summary>
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit. A sender of another type throws
                // InvalidCastException, which the catch below reports.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion

        #region CHECK : CHECK_AUTO_CheckedChanged(sender, e)
        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is built from the runtime type name, giving "MM0045_CHK" here, so each page
            // stores its own auto flag. InitForm reads the same key.
            string PAGE_CHK = (string)this.GetType().Name + "_CHK";
            Preferences.Set(PAGE_CHK, (bool)CHECK_AUTO.IsChecked);
        }
        #endregion

        #region Form Load : InitForm()
        /// <summary>
        /// Form Load
        /// </summary>
        public async void InitForm()
        {
            try
            {
                string PAGE_CHK = (string)this.GetType().Name + "_CHK";
                // The checkbox's current value is the default when no preference has been stored
                // yet.
                CHECK_AUTO.IsChecked = Preferences.Get(PAGE_CHK, (bool)CHECK_AUTO.IsChecked);

                TextEditList.Add(LOC_CD);
                TextEditList.Add(ORDERNO);
                TextEditList.Add(LOTNO);

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // As an async void method called from the constructor, InitForm returns to the
                // constructor at the first await, so the combos may still be loading when the page
                // is shown. Focus moves to LOC_CD only after both loads finish.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");

                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        #endregion

        #region LOTNO 정보 : GetLOTNO_INFO(ReaderData)
        /// <summary>
        /// Looks up a lot under the current ORDERNO text. Only the first row of the first table is
        /// read. When GfCheckDataSet rejects the result, ORDERNO and QTY are left unchanged.
        /// </summary>
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string _FunctionName = "PDA_MM0045_GET_LOTNO_INFO";
                string[] _sParameterName = { "COCD", "PLANT_CD", "ORDERNO", "LOTNO", "USER_ID", "LANG_SET" };
                object[] _oParameterValue = { Global_Variable.Cocd, Global_Variable.PlantCd,
                                              ORDERNO.Text, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(_FunctionName, _sParameterName, _oParameterValue);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // An order number already entered is kept. Only an empty one is filled from
                    // the server row. QTY is overwritten whenever a row is returned.
                    if (ORDERNO.Text == "")
                    {
                        ORDERNO.Text = ds.Tables[0].Rows[0]["ORDERNO"].ToString();
                    }

                    QTY.Text = ds.Tables[0].Rows[0]["QTY"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_GET_LOTNO_INFO");
            }
        }
        #endregion

        #region 입하 처리 : Process(ReaderData)
        private async Task Process(string ReaderData)
        {
            try
            {
                // The possibly converted lot value is written back to LOTNO, because the parameter
                // list below reads LOTNO.Text rather than ReaderData.
                LOTNO.Text = ReaderData;

                CommonData sPROC_DIV = PROC_DIV.SelectedItem as CommonData;
                CommonData sWH_CD = WH_CD.SelectedItem as CommonData;

                // The warehouse is checked before the processing division. Either failure shows a
                // message and returns without calling the server.
                if (sWH_CD == null || String.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                if (sPROC_DIV == null || String.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                string _FunctionName = "PDA_MM0045_PROCESS";
                string[] _sParameterName = { "COCD", "PLANT_CD", "PROC_DIV", "ORDERNO", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] _oParameterValue = { Global_Variable.Cocd, Global_Variable.PlantCd, 
                                              sPROC_DIV.CODE, ORDERNO.Text, sWH_CD.CODE, LOC_CD.Text.ToUpper(), LOTNO.Text.ToUpper(), 
                                              Global_Variable.gsUserID, Global_Variable.gsLangSet };
                // The server call uses the selected codes plus the upper-cased location and lot
                // texts. ORDERNO is sent as typed.
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(_FunctionName, _sParameterName, _oParameterValue);

                // On success, the order grid is reloaded before the OK sound plays. On failure,
                // only the NG sound plays and the grid keeps its old rows.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    await Get_ORDERNO();

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_PROCESS");
            }
        }
        #endregion

        #region ORDERNO 가져오기 : Get_ORDERNO()
        /// <summary>
        /// Loads the grid rows for the selected warehouse and the current ORDERNO text. It is
        /// called after order entry, after a popup choice and after each successful Process.
        /// </summary>
        private async Task Get_ORDERNO()
        {
            try
            {
                CommonData sccd = WH_CD.SelectedItem as CommonData;
                if (sccd == null || String.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string _FunctionName = "PDA_MM0045_GET_ORDERNO";
                string[] _sParameterName = { "COCD", "PLANT_CD", "WH_CD", "ORDERNO", "USER_ID", "LANG_SET" };
                object[] _oParameterValue = { Global_Variable.Cocd, Global_Variable.PlantCd, sccd.CODE,
                                              ORDERNO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(_FunctionName, _sParameterName, _oParameterValue);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The grid source is replaced as a whole and the selection cleared, so no row
                    // from the previous load stays selected.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_GET_ORDERNO");
            }
        }
        #endregion

        #region 랙/셀 확인 : GetLOC_CD(ReaderData)
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                CommonData sccd = WH_CD.SelectedItem as CommonData;
                if (sccd == null || String.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string _FunctionName = "PDA_MM0045_GET_LOC_CD";
                string[] _sParameterName = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] _oParameterValue = { Global_Variable.Cocd, Global_Variable.PlantCd, sccd.CODE,
                                              ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(_FunctionName, _sParameterName, _oParameterValue);
                // The raw input is shown first. When the lookup fails, LOC_CD keeps what was
                // entered. On success, it is overwritten with the server's LOC_CD, the name is
                // filled, the warehouse combo is switched to the row's WH_CD, and focus moves on
                // to LOTNO.
                LOC_CD.Text = ReaderData;
                if (ClsModule.GfCheckDataSet(ds))
                {
                    LOC_CD.Text = ds.Tables[0].Rows[0]["LOC_CD"].ToString();
                    LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();
                    ClsModule.GpSetWhcd(WH_CD, ds.Tables[0].Rows[0]["WH_CD"].ToString());
                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0045_GET_LOC_CD");
            }
        }
        #endregion

        #region 데이터테이블 => ObservableCollection : GetTableData(dt)
        /// <summary>
        /// Copies ITEMCD, ITEM_NAME and QTY from each row as strings, preserving row order. An
        /// empty table gives an empty collection. DBNull values become empty strings through
        /// ToString.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> details = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                var detail = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    QTY = dr["QTY"].ToString()
                };

                details.Add(detail);
            }

            return details;
        }
        #endregion
    }
}
