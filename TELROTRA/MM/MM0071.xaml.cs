/*
 * A handheld scanning page that loads an order and posts scanned lots against it through database
 * web-service procedures. While the page is visible, scanner text arrives by MessagingCenter and
 * goes to the focused text box, or else into ORDERNO or LOTNO depending on ClsModule.GfCheckOrder.
 * Entering an order fills the header fields, the SEQ choices and the detail grid. Entering a lot
 * loads its unit quantity and, with CHECK_AUTO ticked, posts it at once. Process posts a lot only
 * after PROC_DIV and SEQ are chosen and keeps a running WORKTOTAL count, and ProcessConfirm sends
 * the order and clears the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0071 : ContentPage
    {
        /// <summary>
        /// Holds the page's two scan targets, ORDERNO and LOTNO, which are added in InitForm. The
        /// scan handler searches this list for the focused box, and the menu popup receives the
        /// same list.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0071()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it reads controls created there. InitForm is
            // async void, so the constructor does not wait for GetCommonData to finish.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing limits scan delivery to the
            // time this page is on screen.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // Scanned text is uppercased before any use, matching the ToUpper calls on typed
                // input elsewhere in the page.
                string Result = arg.ToUpper();
                // If a registered box has focus, the scan goes there whatever its content.
                // Otherwise GfCheckOrder picks the target: a value it accepts fills ORDERNO, and
                // any other value fills LOTNO.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    var TextEdit = TextEditList.Where(x => x.IsFocused).FirstOrDefault() as TextEdit;
                    if (TextEdit != null)
                    {
                        TextEdit.Text = Result;
                        // Selecting the new text lets the next scan or keystroke replace the whole
                        // value instead of appending to it.
                        TextEdit.SelectAll();
                    }
                }
                else
                {
                    if (ClsModule.GfCheckOrder(Result))
                    {
                        ORDERNO.Text = Result;
                        ORDERNO.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = Result;
                        LOTNO.SelectAll();
                    }
                }

                // Called for every scan, whichever box received the text.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            // Without this, scans made on other pages would keep writing into this page's boxes.
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }
        protected override bool OnBackButtonPressed()
        {
            this.BackButton_Clicked(null, null);
            // Returning true marks the hardware back press as handled, so leaving the page goes
            // only through ClsModule.BackBtnClick.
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
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Posts the current lot, then reloads the detail grid so result quantities
                    // reflect the post. Process catches its own errors, so the grid reload still
                    // runs when the post fails.
                    await Process(LOTNO.Text.ToUpper());
                    await GetORD_DETAIL(ORDERNO.Text.ToUpper());
                }
                catch (Exception x)
                {
                    ClsModule.GpMsgBox(x.Message, "OK_Clicked");
                }
            });
        }

        private async void ORDERNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // Fills the header and SEQ list first, then the grid, then moves focus to LOTNO
                // for the next scan. Both helpers catch their own errors, so focus moves even
                // after a failed lookup.
                await GetORD_ORDERNO(ORDERNO.Text.ToUpper());
                await GetORD_DETAIL(ORDERNO.Text.ToUpper());
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "ORDERNO_Completed");
            }
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // GetLotNo returns true only when the lot query returns data, and it sets QTY in
                // that case. Only then, and only with CHECK_AUTO ticked, is the lot posted without
                // pressing OK.
                if (await GetLotNo(LOTNO.Text.ToUpper()))
                {
                    if (CHECK_AUTO.IsChecked == true)
                    {
                        await Process(LOTNO.Text.ToUpper());
                        await GetORD_DETAIL(ORDERNO.Text.ToUpper());
                    }
                }
                // Focus returns to LOTNO whether or not the lot was found, ready for the next
                // scan.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "LOTNO_Completed");
            }
        }

        private async void ORDER_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Pushes the MM0071_1 page and awaits PopupClosedTask for the chosen order. A
                    // null or empty result leaves the current order fields unchanged.
                    var popup = new MM0071_1();
                    await ClsModule.NavigationPushAsync(popup);
                    var result = await popup.PopupClosedTask;
                    if (!string.IsNullOrEmpty(result))
                    {
                        ORDERNO.Text = result.ToUpper();
                        await GetORD_ORDERNO(ORDERNO.Text);
                        await GetORD_DETAIL(ORDERNO.Text);
                    }
                }
                catch (Exception x)
                {
                    ClsModule.GpMsgBox(x.Message, "ORDER_Clicked");
                }
            });
        }

        private async void Confirm_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await ProcessConfirm();
                }
                catch (Exception x)
                {
                    ClsModule.GpMsgBox(x.Message, "Confirm_Clicked");
                }
            });
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so this handler only works on TextEdit events.
                // Any other sender type throws InvalidCastException, which is caught and shown.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "Scan error");
            }
        }
        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // Stored under the page type name plus "_CHK", for example "MM0071_CHK", and read back
            // in InitForm so the auto setting carries over to later visits.
            Xamarin.Essentials.Preferences.Set(this.GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);
        }
        #region User Method

        public async void InitForm()
        {
            try
            {
                // The IsChecked value set in XAML serves as the default when nothing has been
                // stored yet.
                CHECK_AUTO.IsChecked = Xamarin.Essentials.Preferences.Get(this.GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);
                TextEditList.Add(ORDERNO);
                TextEditList.Add(LOTNO);

                // Process adds to and subtracts from this counter with Convert.ToInt32, so it must
                // hold an integer string.
                WORKTOTAL.Text = "0";
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // Loads the PROC_DIV choices; Process later reads the selected item's CODE.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "Init");
            }
        }

        private async Task<bool> GetLotNo(string ReaderData)
        {
            try
            {
                string[] sErrorDataSet = { "PDA_MM0071_GET_LOTNO_INFO" };
                string[] _Parameters = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] _values = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                // Parameter names and values are matched by position, so the two arrays must keep
                // the same order and length.
                DataSet dataset = await ClsModule.ExecuteDBWebService_PDA(sErrorDataSet[0], _Parameters, _values);
                if (ClsModule.GfCheckDataSet(dataset))
                {
                    // Only the first row's UNIT_QTY is used, and it becomes the QTY value that
                    // Process sends.
                    QTY.Text = dataset.Tables[0].Rows[0]["UNIT_QTY"].ToString();
                    return true;
                }
                else
                {
                    // On an empty result QTY keeps its previous value, so a later post would send
                    // the last found quantity.
                    ClsModule.GpPlaySound(Sound.NG);
                    return false;
                }
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "PDA_MM0071_GET_LOTNO_INFO");
                return false;
            }
        }
        private async Task GetORD_ORDERNO(string ReaderData)
        {
            try
            {
                // Writes the passed value back into the box, so the box holds the uppercased text
                // that callers pass in.
                ORDERNO.Text = ReaderData;
                //Order Info
                string[] sErrorDataSet = { "PDA_MM0071_GET_ORDERNO" };
                string[] _Parameters = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET" };
                object[] _values = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet dataset = await ClsModule.ExecuteDBWebService_PDA(sErrorDataSet[0], _Parameters, _values);
                if (ClsModule.GfCheckDataSet(dataset))
                {
                    OUT_TYPE.Text = dataset.Tables[0].Rows[0]["OUT_TYPE"].ToString();
                    LINE_NAME.Text = dataset.Tables[0].Rows[0]["LINE_NAME"].ToString();
                    int iSEQ;
                    // A MAX_SEQ of "3" builds the choices "1", "2", "3" and preselects "3". If
                    // MAX_SEQ is not an integer, SEQ keeps its previous list and selection.
                    if(int.TryParse(dataset.Tables[0].Rows[0]["MAX_SEQ"].ToString(), out iSEQ))
                    {
                        //Seq
                        ObservableCollection<string> SEQ_List = new ObservableCollection<string>();

                        for (int i = 0; i < iSEQ; i++)
                        {
                            SEQ_List.Add((i + 1).ToString());
                        }

                        SEQ.ItemsSource = SEQ_List;
                        SEQ.SelectedItem = dataset.Tables[0].Rows[0]["MAX_SEQ"].ToString();
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "PDA_MM0071_GET_ORDERNO");
            }
        }
        private async Task GetORD_DETAIL(string ReaderData)
        {
            try
            {
                string[] sErrorDataSet = { "PDA_MM0071_GET_ORD_DETAIL" };
                string[] _Parameters = { "COCD", "PLANT_CD", "ORDERNO", "USER_ID", "LANG_SET" };
                object[] _values = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet dataset = await ClsModule.ExecuteDBWebService_PDA(sErrorDataSet[0], _Parameters, _values);

                if (ClsModule.GfCheckDataSet(dataset))
                {
                    // The grid is rebuilt from every returned row. When the query returns no data,
                    // the previous grid contents stay on screen.
                    TABLE.ItemsSource = GetTableData(dataset.Tables[0]);
                    // Clears any row selection carried over from the previous grid.
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "PDA_MM0071_GET_ORD_DETAIL");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;
                var procItem = PROC_DIV.SelectedItem as TELROTRA.Data.CommonData;
                var SEQ_Item = SEQ.SelectedItem;

                // A choice counts only when both an item is selected and its display text is
                // non-empty. If either is missing, an alert is shown and nothing is sent.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                if (SEQ_Item == null || string.IsNullOrEmpty(SEQ.DisplayText))
                {
                    ClsModule.DisplayAlert("", "SEQ");
                    return;
                }

                string[] sErrorDataSet = { "PDA_MM0071_PROCESS1" };
                string[] _Parameters = { "COCD", "PLANT_CD", "PROC_DIV", "LOTNO", "ORDERNO", "QTY", "MV_CNT" ,"USER_ID", "LANG_SET" };
                // The selected SEQ item is sent as MV_CNT, and QTY passes through GfCheckNumeric
                // before sending.
                object[] _values = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, LOTNO.Text.ToUpper(), ORDERNO.Text.ToUpper(), ClsModule.GfCheckNumeric(QTY), SEQ_Item.ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet dataset = await ClsModule.ExecuteDBWebService_PDA(sErrorDataSet[0], _Parameters, _values);

                if (ClsModule.GfCheckDataSet(dataset))
                {
                    // Code "I" raises the count by one per successful post. Any other code lowers
                    // it but never below zero: for example, 2 becomes 1 and 0 stays 0.
                    if (procItem.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text.ToString()) + 1).ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(WORKTOTAL.Text.ToString()) - 1 > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text.ToString()) - 1).ToString();
                        }
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "PDA_MM0071_PROCESS1");
            }
        }        

        private async Task ProcessConfirm()
        {
            try
            {
                // Needs an order number. SEQ is also checked even though only the order is sent to
                // the procedure.
                if (string.IsNullOrEmpty(ORDERNO.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                var SEQ_Item = SEQ.SelectedItem;

                if (SEQ_Item == null || string.IsNullOrEmpty(SEQ.DisplayText))
                {
                    ClsModule.DisplayAlert("", "SEQ");
                    return;
                }

                string[] sErrorDataSet = { "PDA_MM0071_CONFIRM_MV_CNT" };
                string[] _Parameters = { "COCD", "PLANT_CD", "ORDNO", "USER_ID", "LANG_SET" };
                object[] _values = { Global_Variable.Cocd, Global_Variable.PlantCd, ORDERNO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet dataset = await ClsModule.ExecuteDBWebService_PDA(sErrorDataSet[0], _Parameters, _values);

                if (ClsModule.GfCheckDataSet(dataset))
                {
                    // The sequence appears on both sides of the dash, for example "A1: 2-2
                    // OK!!!!!".
                    ClsModule.GpMsgBox(ORDERNO.Text +": " + SEQ_Item + "-" + SEQ_Item + " OK!!!!!", "Confirm");
                    // Resets the order, lot, SEQ list and grid for the next order. WORKTOTAL and
                    // QTY are not reset here.
                    ORDERNO.Text = "";
                    OUT_TYPE.Text = "";
                    SEQ.ItemsSource = null;
                    LINE_NAME.Text = "";
                    TABLE.ItemsSource = null;
                    LOTNO.Text = "";

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception x)
            {
                ClsModule.GpMsgBox(x.Message, "PDA_MM0071_CONFIRM_MV_CNT");
            }
        }
        /// <summary>
        /// Copies four columns of each row into a TableData as strings. An empty table yields an
        /// empty collection, and a missing column throws, which GetORD_DETAIL catches.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            var tableData = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                var item = new TableData()
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    ORD_QTY = row["ORD_QTY"].ToString(),
                    RST_QTY = row["RST_QTY"].ToString()
                };
                tableData.Add(item);
            }

            return tableData;
        }
        #endregion
    }
}
