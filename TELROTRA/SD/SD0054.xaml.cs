/*
 * A Xamarin.Forms page that loads an order (DONO) with its detail grid, then scans lot numbers
 * (LOTNO) against it and finally confirms the order. An order arrives by typing, by scan or from
 * the SD0054_1 popup; GetDONO fills VEND_NAME and GetDO_DETAIL refills TABLE. A lot goes through
 * GetLOTNO_INFO and, when auto mode or OK asks for it, Process, which posts it with the PROC_DIV
 * code and updates WORKTOTAL and the grid. Every query reads its keys from the DONO and LOTNO
 * fields, so those texts are the state the steps share. Scanner input arrives through
 * MessagingCenter "ScanReceived" only while the page is shown.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace TELROTRA.SD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SD0054 : ContentPage
    {
        /// <summary>
        /// Filled by InitForm with DONO then LOTNO; the scan handler searches it for the focused
        /// field, and the menu popup receives it.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        #region 페이지 관련
        public SD0054()
        {
            // Must run before InitForm, which touches the named controls; InitForm is async void,
            // so the constructor does not wait for PROC_DIV to load.
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribed here and removed in OnDisappearing, so scans reach this page only while
            // it is visible and repeated appearances do not stack handlers.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string scan = arg.ToUpper();

                // Routing order: a focused input takes the scan; otherwise text accepted by
                // GfCheckOrder goes to DONO; anything else goes to LOTNO.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0) //입력항목볌위내에 포커스가 있으면2
                {
                    TextEdit edit = TextEditList.Where(x => x.IsFocused).FirstOrDefault();

                    if (edit != null)
                    {
                        edit.Text = scan;
                        // Selecting the text lets the next scan or keystroke replace it.
                        edit.SelectAll();
                    }

                }
                else if (ClsModule.GfCheckOrder(scan))
                {
                    DONO.Text = scan;
                    DONO.SelectAll();
                }
                else
                {
                    LOTNO.Text = scan;
                    LOTNO.SelectAll();
                }

                // Runs after whichever routing branch was taken.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        /// <summary>
        /// Returning true suppresses the default back handling, so the hardware back key follows
        /// the same path as the on-screen button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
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

        #endregion

        #region ****** Button Event ******

        private async void BUTTON_CONFIRM_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // ProcessConfirm runs only when the message box returns true.
                    if (await ClsModule.GpMsgBox("Confirm ERP I/F ???????", "Confirm", true))
                    {
                        await ProcessConfirm();
                    }
                }
                catch (System.Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "CONFIRM_Clicked");
                }
            });
        }

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Runs lookup, post and grid refresh in that order whatever CHECK_AUTO says;
                    // unlike LOTNO_Completed, GetConvertBarcode is not applied here.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    await Process(LOTNO.Text.ToUpper());
                    await GetDO_DETAIL(DONO.Text.ToUpper(), false);
                }
                catch (Exception ex)
                {
                    // The called methods catch their own errors, so this mainly sees failures in
                    // the handler itself, such as ToUpper on a null Text.
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }

        private async void ORDER_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    SD0054_1 popup = new SD0054_1();

                    await ClsModule.NavigationPushAsync(popup);

                    // Waits until the popup completes its task; a null or empty result means
                    // nothing was chosen and the form is left as it was.
                    string strResult = await popup.PopupClosedTask;

                    if (!string.IsNullOrEmpty(strResult))
                    {
                        DONO.Text = strResult;

                        // The chosen value is passed without ToUpper, unlike DONO_Completed.
                        await GetDONO(DONO.Text);
                        await GetDO_DETAIL(DONO.Text, true);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "ORDER_Clicked");
                }
            });
        }

        #endregion

        #region **** Control Event ******

        private async void DONO_Completed(object sender, EventArgs e)
        {
            try
            {
                // A typed order is uppercased, its vendor loaded, then its grid with OK/NG sound
                // feedback.
                await GetDONO(DONO.Text.ToUpper());
                await GetDO_DETAIL(DONO.Text.ToUpper(), true);
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "DONO_Completed");
            }
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // Converts the raw text with mode "A" and writes it back, so the lookup and the
                // post both use the converted value.
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");

                LOTNO.Text = BARCODE;
                await GetLOTNO_INFO(BARCODE);

                // Posting happens only in auto mode; otherwise only the lookup and grid refresh
                // run and the OK button posts.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(BARCODE);                   
                }
                await GetDO_DETAIL(DONO.Text.ToUpper(), false);

                // GetDO_DETAIL moves focus to DONO when the order has no rows; this puts it back
                // on LOTNO for the next scan.
                ClsModule.SetFocus(LOTNO);
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            var t = e.Item;
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; any other sender type throws and the error is
                // shown in the message box.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        #endregion

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the type name plus "_CHK", e.g. "SD0054_CHK", and InitForm reads it back
            // so the setting persists between sessions.
            Preferences.Set(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        #region **** 개인 함수 ****

        public async void InitForm()
        {
            try
            {
                // The checkbox's current value is the default when nothing has been stored.
                CHECK_AUTO.IsChecked = Preferences.Get(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
                TextEditList.Add(DONO);
                TextEditList.Add(LOTNO);
                // Process parses this text with Convert.ToInt32, so it must start as a number.
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the PROC_DIV choices; Process refuses to post until one is selected.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string strQueryID = "PDA_SD0054_GET_LOTNO_INFO";
                string[] strParam = new string[] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var ds = await ClsModule.ExecuteDBWebService_PDA(strQueryID, strParam, objValue, null);
                // Set before the result check, so with no rows the input stays; with rows, the
                // first row's LOTNO replaces it.
                LOTNO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {                  
                    LOTNO.Text = ds.Tables[0].Rows[0]["LOTNO"].ToString();
                }
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_GET_LOTNO_INFO");
            }
        }

        private async Task GetDONO(string ReaderData)
        {
            try
            {
                string strQueryID = "PDA_SD0054_GET_DONO";
                string[] strParam = new string[] { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var ds = await ClsModule.ExecuteDBWebService_PDA(strQueryID, strParam, objValue, null);
                // VEND_NAME changes only when rows come back, so a failed lookup leaves the
                // previous vendor shown.
                DONO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    VEND_NAME.Text = ds.Tables[0].Rows[0]["VEND_NAME"].ToString();
                }

            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_GET_DONO");
            }
        }

        private async Task GetDO_DETAIL(string ReaderData, bool IsSound)
        {
            try
            {
                string strQueryID = "PDA_SD0054_GET_DO_DETAIL";
                string[] strParam = new string[] { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var ds = await ClsModule.ExecuteDBWebService_PDA(strQueryID, strParam, objValue, null);

                // Cleared before the result check, so an empty result shows an empty grid rather
                // than the previous order's rows.
                TABLE.ItemsSource = null;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only these six columns are passed to the grid.
                    ClsModule.SetDataGrid(TABLE, ClsModule.DataViewToTable(ds.Tables[0], new string[] { "SEQ", "ITEMCD", "ITEM_NAME", "CUST_ITEMCD", "DO_QTY", "RST_QTY" }));

                    ClsModule.SetFocus(LOTNO);
                    // IsSound is true on the order-entry paths and false on the lot-scan paths, so
                    // a lot scan does not play a second sound for the refresh.
                    if (IsSound)
                        ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(DONO);
                    if (IsSound)
                        ClsModule.GpPlaySound(Sound.NG);
                }

            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_GET_DO_DETAIL");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                CommonData procItem = PROC_DIV.SelectedItem as CommonData;

                // Both a CommonData selection and non-empty display text are required; otherwise
                // an alert is shown and nothing is sent.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }

                string strQueryID = "PDA_SD0054_PROCESS";
                string[] strParam = new string[] { "COCD", "PLANT_CD", "PROC_DIV", "PALLETNO", "DONO", "USER_ID", "LANG_SET" };
                // The lot text is sent under the PALLETNO parameter, uppercased; the DONO text is
                // sent as entered.
                object[] objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, LOTNO.Text.ToUpper(), DONO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var ds = await ClsModule.ExecuteDBWebService_PDA(strQueryID, strParam, objValue, null);

                #region 수량 수정
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Code "I" adds one to WORKTOTAL (e.g. "4" becomes "5") and copies RST_QTY
                    // from the first row of the last returned table into every grid row.
                    if (procItem.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                        foreach (var item in (TABLE.ItemsSource as System.Data.DataTable).Rows)
                        {
                            (item as System.Data.DataRow)["RST_QTY"] = ds.Tables[ds.Tables.Count - 1].Rows[0]["RST_QTY"].ToString();
                        }

                        TABLE.RefreshData();
                    }
                    else
                    {
                        // Any other code subtracts one but never below zero: "3" becomes "2",
                        // while "0" stays "0".
                        if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        }

                        // Reloads the vendor for the current order after the non-"I" post; the
                        // grid itself is refreshed by the callers through GetDO_DETAIL.
                        await GetDONO(DONO.Text);
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // A failed post changes neither WORKTOTAL nor the grid.
                    ClsModule.GpPlaySound(Sound.NG);
                }
                #endregion 
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_PROCESS");
            }
        }

        private async Task ProcessConfirm()
        {
            try
            {
                string strQueryID = "PDA_SD0054_PROCESS_CONFIRM";
                string[] strParam = new string[] { "COCD", "PLANT_CD", "DONO", "USER_ID", "LANG_SET" };
                object[] objValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, DONO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var ds = await ClsModule.ExecuteDBWebService_PDA(strQueryID, strParam, objValue, null);

                // On success the order, lot, vendor and grid are cleared for the next order;
                // WORKTOTAL is not reset.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpMsgBox("DONO " + DONO.Text + " : OK!!!!!", "Confirm");

                    DONO.Text = "";
                    LOTNO.Text = "";
                    VEND_NAME.Text = "";
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (System.Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_PROCESS_CONFIRM");
            }
        }
        #endregion
    }
}
