/*
 * An order-picking page: the operator loads an order by number (typed, scanned or chosen in a
 * popup), its detail lines fill a grid, and each scanned lot is then submitted against the
 * selected grid row through the PDA_MM0072_PROCESS web-service call. While the page is visible,
 * hardware scans arrive over MessagingCenter and go to the focused input, or else to ORDERNO or
 * LOTNO. State is shared through the controls themselves: ORDERNO, LOTNO, QTY, the grid's selected
 * row and the WORKTOTAL counter. An order must be loaded and a row selected before Process will
 * submit, and PROC_DIV must have been filled by InitForm.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.UI.Views.Options;
using DevExpress.XamarinForms.Internal;
using System.Threading.Tasks;
using TELROTRA.Data;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0072 : ContentPage
    {
        /// <summary>
        /// Inputs that scans can be routed into; InitForm adds ORDERNO and LOTNO, and the same list
        /// is handed to the menu popup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

		public MM0072()
		{
			InitializeComponent();
			// InitForm is async void, so the constructor returns before the PROC_DIV choices have
			// loaded.
			InitForm();
		}

        protected override void OnAppearing()
        {
            // Paired with the Unsubscribe in OnDisappearing, so scans reach this page only while
            // it is shown.
            MessagingCenter.Subscribe<object, string>
            (
                this,
                "ScanReceived",
                (sender, arg) =>
                {
                    //입력 항목이 TextEdit포커스를 가지고 있으면
                    if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                    {
                        // If more than one input reported focus, the first in list order wins, so
                        // ORDERNO takes precedence over LOTNO.
                        TextEdit TextEditReceived = TextEditList.Where(x => x.IsFocused).FirstOrDefault();

                        if (TextEditReceived != null)
                        {
                            // Selecting the text lets the next scan overwrite it instead of
                            // appending.
                            TextEditReceived.Text = arg.ToUpper();
                            TextEditReceived.SelectAll();
                        }
                    //입력항목에 TextEdit 포커스가 없을 경우
                    }
                    else
                    {
                        // With no input focused, GfCheckOrder picks the destination, and any value
                        // it rejects is treated as a lot number.
                        if (ClsModule.GfCheckOrder(arg.ToUpper()))
                        {
                            ORDERNO.Text = arg.ToUpper();
                            ORDERNO.SelectAll();
                        }
                        else
                        {
                            LOTNO.Text = arg.ToUpper();
                            LOTNO.SelectAll();
                        }

                    }
                    // Runs after the scanned text is placed, whichever branch took it.
                    Global_Variable.DroidSvr.EnterKeyboard();
                }
            );
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Hardware back follows the toolbar back button's path; returning true marks the press
            // as handled, so the default page pop does not also run.
            BackButton_Clicked(null, null);

            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        //처리
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {    
                try
                {
                    // Submits whatever is currently in LOTNO, then returns focus there for the
                    // next label.
                    await Process(LOTNO.Text.ToUpper());
                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }

        //수주번호 선택
        private async void ORDER_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // The popup is pushed and its PopupClosedTask awaited; a null or empty result
                    // means nothing was chosen, and the form is left untouched.
                    MM0072_1 popup = new MM0072_1();
                    await ClsModule.NavigationPushAsync(popup);
                    var data = await popup.PopupClosedTask;

                    if (!string.IsNullOrEmpty(data))
                    {
                        ORDERNO.Text = data.ToUpper();
                        // Header first, then detail lines; GetORD_DETAIL decides where focus goes
                        // next.
                        await GetORD_ORDERNO(ORDERNO.Text);
                        await GetORD_DETAIL(ORDERNO.Text);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "ORDER_Clicked");
                }
            });
        }

        //수주번호
        private async void ORDERNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // GetORD_ORDERNO writes the upper-cased value back into ORDERNO, so the second
                // call reads the same text.
                await GetORD_ORDERNO(ORDERNO.Text.ToUpper());
                await GetORD_DETAIL(ORDERNO.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "ORDERNO_Completed");
            }
        }

        //LOT_NO
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The label is converted with mode "A" and written back, so LOTNO, the lookup and
                // Process all use the converted value.
                string strQrCode = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");

                LOTNO.Text = strQrCode;

                // Fills QTY, which Process sends, so the lookup must finish before an automatic
                // submit.
                await GetLotNo(strQrCode);

                //자동실행 체크면
                if (CHECK_AUTO.IsChecked == true)
                {
                    // In auto mode each scan is submitted at once; otherwise the operator presses
                    // OK.
                    await Process(strQrCode);
                }

                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        //그리드 행 선택 이벤트
        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // Gestures that hit no row carry a null item.
            if (e.Item == null)
            {
                return;
            }
            try
            {
                TableData pItem = e.Item as TableData;

                // Only the display field is set here; Process reads SEQ from TABLE.SelectedItem,
                // not from ORD_SEQ. Any exception is swallowed, and ORD_SEQ keeps its previous
                // text.
                ORD_SEQ.Text = pItem.SEQ.Trim();

            }
            catch
            {

            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so this handler must be wired to an editor's own
                // event; any other sender raises InvalidCastException, which is shown in the
                // message box.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the class name plus "_CHK", e.g. "MM0072_CHK"; InitForm reads the same
            // key, so the auto setting survives restarts.
            Preferences.Set((GetType().Name + "_CHK"), CHECK_AUTO.IsChecked.Value);
        }

        public async void InitForm() //화면 초기화
        {
            try
            {
                // The checkbox's current value is the default when nothing has been saved yet.
                CHECK_AUTO.IsChecked = Preferences.Get((this.GetType().Name + "_CHK"), CHECK_AUTO.IsChecked.Value);

                TextEditList.Add(ORDERNO);
                TextEditList.Add(LOTNO);

                // Counts lots processed on this page; Process raises or lowers it.
                WORKTOTAL.Text = "0"; //작지 전체수량

                TITLE.Text = Global_Variable.gsPageTitle;  // 페이지 타이틀
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Loads the PROC_DIV choices; Process refuses to run until one is selected.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");

                //포커스
                ClsModule.SetFocus(ORDERNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetLotNo(string ReaderData)
        {
            try
            {
                string sName = "PDA_MM0072_GET_LOTNO_INFO";
                // argNm and arrData are parallel: the i-th name pairs with the i-th value, so a
                // new parameter must be added to both at the same position.
                string[] argNm = { "COCD", "PLANT_CD", "LOTNO", "WH_DIV", "USER_ID", "LANG_SET" };
                object[] arrData = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsWhDiv, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sName, argNm, arrData);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first row of the first table is read; on a failed lookup QTY keeps
                    // its previous value.
                    QTY.Text = ds.Tables[0].Rows[0]["UNIT_QTY"].ToString();
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0072_GET_LOTNO_INFO");
            }
        }

        private async Task GetORD_ORDERNO(string ReaderData)
        {
            try
            {
                string sName = "PDA_MM0072_GET_ORDERNO";
                string[] argNm = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET"};
                object[] arrData = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet};
                
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sName, argNm, arrData);

                // ORDERNO is set even when the lookup fails, but the header fields change only on
                // success, so after a failure they still show the previous order.
                ORDERNO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    OUT_TYPE.Text = ds.Tables[0].Rows[0]["OUT_TYPE"].ToString();
                    VENDCD.Text = ds.Tables[0].Rows[0]["VENDCD"].ToString();
                    VEND_NAME.Text = ds.Tables[0].Rows[0]["VEND_NAME"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0072_GET_ORDERNO");
            }
        }

        private async Task GetORD_DETAIL(string ReaderData)
        {
            try
            {
                string sName = "PDA_MM0072_GET_ORD_DETAIL";
                string[] argNm = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET"};
                object[] arrData = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sName, argNm, arrData);
                
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // A new collection replaces the grid's rows and the selection is cleared, so a
                    // row must be picked again before Process. On failure the old rows stay and
                    // focus returns to ORDERNO.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(ORDERNO);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0072_GET_ORD_DETAIL");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                // Keeps the field in step with the converted value passed from LOTNO_Completed.
                LOTNO.Text = ReaderData; //라벨에서 읽은 LOTNO

                CommonData procItem = (PROC_DIV.SelectedItem as CommonData);
                TableData selItem = (TABLE.SelectedItem as TableData);

                // A selected item alone is not enough; the editor's display text must also be
                // non-empty.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                // Stops the submit until a grid row is selected, since its SEQ is sent.
                if (selItem == null || (TABLE.TabIndex < 0))
                {
                    ClsModule.GpMsgBox("MSG034");
                    return;
                }

                string sName = "PDA_MM0072_PROCESS";
                string[] argNm = { "COCD", "PLANT_CD", "PROC_DIV", "LOTNO", "ORDERNO", "SEQ", "WH_DIV", "QTY", "USER_ID", "LANG_SET"};
                // Order and lot are upper-cased, and QTY goes through GfCheckNumeric rather than
                // being sent as raw text.
                object[] arrData = {  Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, LOTNO.Text.ToUpper(), ORDERNO.Text.ToUpper(), selItem.SEQ, Global_Variable.gsWhDiv, ClsModule.GfCheckNumeric(QTY), Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sName, argNm, arrData);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Code "I" adds: WORKTOTAL goes from "3" to "4", and the grid row whose SEQ
                    // matches the returned SEQ (compared in upper case) takes the returned
                    // RST_QTY, then RefreshData redraws the grid.
                    if (procItem.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                        ObservableCollection<TableData> lstData = TABLE.ItemsSource as ObservableCollection<TableData>;
                        if (lstData == null) { lstData = new ObservableCollection<TableData>(); }

                        foreach (TableData item in lstData)
                        {
                            if (item.SEQ.ToUpper() == ds.Tables[0].Rows[0]["SEQ"].ToString().ToUpper())
                            {
                                item.RST_QTY = ds.Tables[0].Rows[0]["RST_QTY"].ToString();
                            }
                        }
                        TABLE.RefreshData();
                    }
                    else
                    {
                        // Any other code subtracts but never below zero: "2" becomes "1", while
                        // "0" fails the > -1 test and stays "0". The details are then reloaded
                        // from the server, which also clears the selection.
                        if ((Convert.ToInt32(WORKTOTAL.Text) - 1) > -1)
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        await GetORD_DETAIL(ORDERNO.Text);
                    }
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On failure the counter and grid are left unchanged.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0072_PROCESS");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Builds a fresh collection in row order, with every column converted to string;
            // DBNull values become empty strings.
            ObservableCollection<TableData> lstData = new ObservableCollection<TableData>();
            foreach (DataRow item in dt.Rows)
            {
                TableData pData = new TableData
                {
                    ITEMCD = item["ITEMCD"].ToString(),
                    ITEM_NAME = item["ITEM_NAME"].ToString(),
                    ORD_QTY = item["ORD_QTY"].ToString(),
                    RST_QTY = item["RST_QTY"].ToString(),
                    SEQ = item["SEQ"].ToString(),
                };
                lstData.Add(pData);
            }
            return lstData;
        }

    }

}
