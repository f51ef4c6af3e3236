/*
 * Drives a handheld entry page where an order number, a location code and a lot number come in by
 * typing, by camera or by a "ScanReceived" message, and each one is checked by a server procedure
 * called through ClsModule.ExecuteDBWebService_PDA. Entering an order fills VEND_NAME and loads
 * its detail rows into TABLE through GetTableData. Entering a location sends it to the server
 * together with the current order. A lot is sent to Process when CHECK_AUTO is ticked or OK is
 * pressed, using the code of the item selected in PROC_DIV. Process then either raises WORKTOTAL
 * and patches RST_QTY in place when that code is "I", or lowers WORKTOTAL and reloads the whole
 * detail. ORDERNO has to be filled first, because location lookups refuse to run on an empty
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.XamarinForms.Editors;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0043 : ContentPage
    {
        /// <summary>
        /// Filled once in InitForm with ORDERNO, LOC_CD and LOTNO; the scan handler searches it for
        /// the focused editor, and the menu popup receives it.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0043()
        {
            InitializeComponent();

            // InitForm is async void, so the constructor returns before the PROC_DIV choices have
            // loaded, and InitForm reports any failure itself instead of throwing here.
            InitForm();
        }
        protected override void OnAppearing()
        {
            // The subscription is made on each appearance and removed in OnDisappearing, so scans
            // reach this page only while it is shown; every scanned value is upper-cased before it
            // is routed.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) => {

                string readData = arg.ToUpper();
                // A focused editor in TextEditList takes the scan directly; only when none has
                // focus does the content of the scan choose the target field.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    var te = TextEditList.Where(x => x.IsFocused).FirstOrDefault();
                    if (te != null)
                    {
                        te.Text = readData;
                        te.SelectAll();
                    }
                }
                else
                {
                    // Routing by length first: a scan of 10 characters or fewer always goes to
                    // LOC_CD, so a 6-character value lands there even if GfCheckOrder would accept
                    // it; a longer value goes to ORDERNO if GfCheckOrder accepts it, otherwise to
                    // LOTNO.
                    if (readData.Length <= 10) //LOCCD인 경우
                    {

                        LOC_CD.Text = readData;
                        LOC_CD.SelectAll();
                    }
                    else if (ClsModule.GfCheckOrder(readData)) //오더번호인경우
                    {
                        ORDERNO.Text = readData;
                        ORDERNO.SelectAll();
                    }
                    else
                    {
                        LOTNO.Focus();
                        LOTNO.Text = readData;
                        LOTNO.SelectAll();
                    }
                }

                // Runs after every branch, including the focused-editor case, whichever field
                // received the text.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }
        protected override void OnDisappearing()
        {
            // Pairs with the subscription in OnAppearing so that scans stop reaching this page
            // while it is hidden.
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }


        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true suppresses the default back navigation; the same ClsModule path as
            // the on-screen back button is taken instead.
            return true;
        }

        //back button event
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        //Menu button event
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        //오더조회버튼
        private async void ORD_Clicked(object sender, EventArgs e)
        {
            // The lookup popup is pushed and its PopupClosedTask awaited, so the order fields
            // change only after the popup closes; a null result leaves every field as it was.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    MM0043_1 popup = new MM0043_1();
                    await ClsModule.NavigationPushAsync(popup);

                    Dictionary<string, string> result = await popup.PopupClosedTask;
                    if (result != null)
                    {
                        if (result.ContainsKey("ORDERNO"))
                        {
                            ORDERNO.Text = result["ORDERNO"];
                            // Header first, then detail: GetORD_ORDERNO sets ORDERNO and
                            // VEND_NAME, then GetORD_DETAIL reloads TABLE and moves focus to
                            // LOC_CD on success.
                            await GetORD_ORDERNO(ORDERNO.Text.ToUpper());
                            await GetORD_DETAIL(ORDERNO.Text.ToUpper());
                        }

                        // The customer of the picked order overwrites the vendor name that
                        // GetORD_ORDERNO may have just set; without a picked order it is ignored.
                        if (result.ContainsKey("ORDERNO") && result.ContainsKey("CUST"))
                        {
                            VEND_NAME.Text = result["CUST"];
                        }
                    }

                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "ORD_Clicked");
                }
            });
        }

        //LOC조회버튼
        private async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // An empty order number stops here with message MSG313, because the location
                    // popup is built for one specific order.
                    if (ORDERNO.Text.ToUpper().Equals(""))
                    {

                        ClsModule.GpMsgBox("MSG313");
                        return;
                    }

                    MM0043_2 popup = new MM0043_2(ORDERNO.Text);
                    await ClsModule.NavigationPushAsync(popup);

                    string result = await popup.PopupClosedTask;
                    // A non-empty pick is written to LOC_CD upper-cased, without passing through
                    // the GetLOC_CD server lookup.
                    if (!string.IsNullOrEmpty(result))
                    {
                        LOC_CD.Text = result.ToUpper();
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "LOC_Clicked");
                }
            });
        }

        //버튼이벤트
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {

            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Processes the lot as typed, without the GetConvertBarcode step that
                    // LOTNO_Completed applies, then reloads the detail, so the in-place RST_QTY
                    // patch for code "I" is replaced by fresh server rows.
                    await Process(LOTNO.Text.ToUpper());
                    await GetORD_DETAIL(ORDERNO.Text.ToUpper());
                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }

        //오더번호 입력완료시
        private async void ORDERNO_Completed(object sender, EventArgs e)
        {
            // Unlike the button handlers, this runs without RunIsBusyTaskAsync.
            try
            {
                await GetORD_ORDERNO(ORDERNO.Text.ToUpper());
                await GetORD_DETAIL(ORDERNO.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "ORDERNO_Completed");
            }
        }
        //LOT번호 입력완료시
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {

                // The detail is reloaded before the lot is converted, so TABLE shows the current
                // order even when automatic processing is off.
                await GetORD_DETAIL(ORDERNO.Text.ToUpper());

                // The lot is rewritten by GetConvertBarcode with mode "A" and put back into LOTNO,
                // so the field shows the converted value that Process will send.
                string readData = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = readData;

                // IsChecked is a nullable bool, so only an explicit true triggers processing;
                // otherwise the lot waits for the OK button.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(readData);
                }

                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        //LOC번호 입력완료시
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

        //스캔 버튼(카메라->바코드 인식)
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            // The sender is cast to TextEdit; a sender of any other type throws
            // InvalidCastException, which the catch reports as a scan error.
            try
            {
                //시작
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // Stored under the page type name plus "_CHK", the same key InitForm reads, so each
            // page type keeps its own auto flag across launches.
            Preferences.Set(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }
      


        public async void InitForm()
        {
            try
            {
                //prefrences에서 상태 가저옴.
                CHECK_AUTO.IsChecked = Preferences.Get(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);

                // When nothing is stored yet, the checkbox's current value is the default. The
                // three editors are added here, and the scan handler and menu popup depend on this
                // list.
                TextEditList.Add(ORDERNO);
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);
                // The work counter exists only in this label, starts at zero for each page
                // instance, and is parsed back with Convert.ToInt32 in Process.
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // PROC_DIV is passed to ClsModule here; Process later requires a selected
                // TELROTRA.Data.CommonData item from it and stops with an alert otherwise.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "","I");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        /// <summary>
        /// arrItem names and arrParam values pair by position, here and in the other server calls,
        /// so both arrays must keep the same order and length.
        /// </summary>
        private async Task GetORD_ORDERNO(string ReaderData)
        {
            try
            {
                //명령어
                string strMsgName = "PDA_MM0043_GET_ORDERNO";
                string[] arrItem = { "COCD",
                                     "PLANT_CD",
                                     "ORDERNO",
                                     "USER_ID",
                                     "LANG_SET"

            };
                object[] arrParam = { Global_Variable.Cocd,
                                      Global_Variable.PlantCd,
                                      ReaderData,
                                      Global_Variable.gsUserID,
                                      Global_Variable.gsLangSet
            };

                //명령어 실행
                var ds = await ClsModule.ExecuteDBWebService_PDA(strMsgName, arrItem, arrParam);

                // ORDERNO is set to the passed value whether or not the server finds the order,
                // while VEND_NAME changes only when GfCheckDataSet accepts the result, so a failed
                // lookup leaves the previous vendor name.
                ORDERNO.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first row's VEND_NAME is read.
                    VEND_NAME.Text = ds.Tables[0].Rows[0]["VEND_NAME"].ToString();

                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_GET_ORDERNO");
            }
        }


        /// <summary>
        /// Sends the same parameter set as GetORD_ORDERNO to a different procedure; its rows become
        /// TABLE's items, and its outcome decides where focus goes next.
        /// </summary>
        private async Task GetORD_DETAIL(string ReaderData)
        {
            try
            {
                //명령어
                string strMsgName = "PDA_MM0043_GET_ORD_DETAIL";
                string[] arrItem = { "COCD",
                                     "PLANT_CD",
                                     "ORDERNO",
                                     "USER_ID",
                                     "LANG_SET"

            };
                object[] arrParam = { Global_Variable.Cocd,
                                      Global_Variable.PlantCd,
                                      ReaderData,
                                      Global_Variable.gsUserID,
                                      Global_Variable.gsLangSet
            };

                //명령어 실행
                var ds = await ClsModule.ExecuteDBWebService_PDA(strMsgName, arrItem, arrParam);

                if (ClsModule.GfCheckDataSet(ds))
                {

                    // A new collection replaces the old items, and SelectedItem is cleared so that
                    // no selection points into the discarded list.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    ClsModule.SetFocus(LOC_CD);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On failure TABLE keeps its previous rows, and focus returns to ORDERNO with
                    // the NG sound.
                    ClsModule.SetFocus(ORDERNO);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_GET_ORD_DETAIL");
            }
        }


        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                // Same guard as LOC_Clicked: the location is always looked up within the current
                // order.
                if (ORDERNO.Text.ToUpper().Equals(""))
                {

                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                //명령어
                string strMsgName = "PDA_MM0043_GET_LOC_CD";
                string[] arrItem = { "COCD",
                                     "PLANT_CD",
                                     "ORDERNO",
                                     "LOC_CD",
                                     "USER_ID",
                                     "LANG_SET"

            };
                object[] arrParam = { Global_Variable.Cocd,
                                      Global_Variable.PlantCd,
                                      ORDERNO.Text,
                                      ReaderData,
                                      Global_Variable.gsUserID,
                                      Global_Variable.gsLangSet
            };

                //명령어 실행
                var ds = await ClsModule.ExecuteDBWebService_PDA(strMsgName, arrItem, arrParam);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // LOC_CD is overwritten with the first result row's value, then focus moves to
                    // LOTNO for the next scan.
                    LOC_CD.Text = ds.Tables[0].Rows[0]["LOC_CD"].ToString();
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_GET_LOC_CD");
            }
        }
        private async Task Process(string ReaderData)
        {
            try
            {
                // The lot is written back first, so the field shows what is being processed even
                // if the PROC_DIV check below stops the call.
                LOTNO.Text = ReaderData;
                var procItem = PROC_DIV.SelectedItem as TELROTRA.Data.CommonData;
                // Both a selected CommonData item and non-empty display text are required;
                // otherwise an alert names PROC_DIV and nothing is sent to the server.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                //명령어
                string strMsgName = "PDA_MM0043_PROCESS";
                string[] arrItem = { "COCD",
                                     "PLANT_CD",
                                     "PROC_DIV",
                                     "LOTNO",
                                     "ORDERNO",
                                     "LOC_CD",
                                     "QTY",
                                     "USER_ID",
                                     "LANG_SET"

            };
                // QTY goes through GfCheckNumeric; LOTNO and ORDERNO are upper-cased, while LOC_CD
                // is sent as it stands.
                object[] arrParam = { Global_Variable.Cocd,
                                      Global_Variable.PlantCd,
                                      procItem.CODE,
                                      LOTNO.Text.ToUpper(),
                                      ORDERNO.Text.ToUpper(),
                                      LOC_CD.Text,
                                      ClsModule.GfCheckNumeric(QTY),
                                      Global_Variable.gsUserID,
                                      Global_Variable.gsLangSet
            };

                //명령어 실행
                var ds = await ClsModule.ExecuteDBWebService_PDA(strMsgName, arrItem, arrParam);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Code "I" patches the table locally from the returned row; any other code
                    // reloads the whole detail from the server.
                    if (procItem.CODE == "I")
                    {
                        //4. 투입작업수량 +1
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                        //5.테이블 반영
                        var tbData = TABLE.ItemsSource as System.Collections.ObjectModel.ObservableCollection<TableData>;
                        // With no collection in TABLE yet, the loop runs over an empty new one, so
                        // no row is updated and RefreshData only redraws.
                        if (tbData == null)
                        {
                            tbData = new System.Collections.ObjectModel.ObservableCollection<TableData>();
                        }
                        foreach (var item in tbData)
                        {
                            // Every row whose ITEMCD matches the returned ITEMCD, ignoring case,
                            // takes the returned RST_QTY: a returned "ab1" with RST_QTY 5 updates
                            // a row "AB1" to 5, and with no match the table is unchanged.
                            if (item.ITEMCD.ToUpper() == ds.Tables[0].Rows[0]["ITEMCD"].ToString().ToUpper())
                            {
                                item.RST_QTY = ds.Tables[0].Rows[0]["RST_QTY"].ToString();
                            }
                        }
                        // Called after the in-place edits so the grid redraws the changed RST_QTY
                        // values.
                        TABLE.RefreshData();

                    }
                    else
                    {
                        // The counter never goes below zero: at 0, 0 - 1 = -1 is not greater than
                        // -1, so it stays 0; at 3 it becomes 2.
                        if ((Convert.ToInt32(WORKTOTAL.Text) - 1) > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        }
                        // ORDERNO.Text is passed here without ToUpper, unlike the other callers of
                        // GetORD_DETAIL.
                        await GetORD_DETAIL(ORDERNO.Text);
                    }

                    // The sound depends only on GfCheckDataSet for the process result; the counter
                    // and table changes above have already been applied by then.
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_PROCESS");
            }
        }

        /// <summary>
        /// Maps each DataRow to a TableData by column name, turning every value into a string; a
        /// DBNull value becomes "", a missing column throws ArgumentException, and an empty table
        /// gives an empty collection.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TableData> GetTableData(System.Data.DataTable dt)
        {
            System.Collections.ObjectModel.ObservableCollection<TableData> TableItems = new System.Collections.ObjectModel.ObservableCollection<TableData>();

            foreach (System.Data.DataRow dtRow in dt.Rows)
            {
                TableData addItem = new TableData
                {
                    ITEMCD = dtRow["ITEMCD"].ToString(),
                    ITEM_NAME = dtRow["ITEM_NAME"].ToString(),
                    ORD_QTY = dtRow["ORD_QTY"].ToString(),
                    RST_QTY = dtRow["RST_QTY"].ToString(),
                    SEQ = dtRow["SEQ"].ToString()
                };

                TableItems.Add(addItem);
            }

            return TableItems;
        }

    }
}
