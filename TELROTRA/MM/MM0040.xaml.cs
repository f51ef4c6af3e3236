/*
 * Drives a handheld page where a worker picks a warehouse and location, then scans lot numbers
 * that are looked up and posted through named PDA web-service programs. Scans arrive through
 * MessagingCenter only while the page is visible and are routed to a field. A location is checked
 * with GetLOC_CD, and a lot is read with GetLOTNO_INFO and posted with Process, automatically when
 * CHECK_AUTO is checked. Results fill TABLE through GetTableData, and WORKTOTAL keeps a running
 * count of successful postings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TELROTRA.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Editors;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0040 : ContentPage
    {
        /// <summary>
        /// Holds the two scannable editors, LOC_CD and LOTNO, filled in InitForm. The scan handler
        /// searches it for the focused field, and the menu popup receives it.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0040()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means only the page on screen
            // reacts to scans. Scanned text is upper-cased before use.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string strCampo = arg.ToUpper();

                // A focused editor takes the scan as-is. With no focus, the length decides: a
                // 6-character value goes to LOC_CD because it is at most 10 characters, while a
                // 12-character value goes to LOTNO. Filling a field here does not call the service
                // itself.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    TextEdit TEXTBOX;
                    TEXTBOX = TextEditList.Where(x => x.IsFocused).FirstOrDefault();
                    if (TEXTBOX != null)
                    {
                        TEXTBOX.Text = strCampo;
                        TEXTBOX.SelectAll();
                    }
                }
                else
                {
                    if (strCampo.Length <= 10)
                    {
                        LOC_CD.Text=strCampo;
                        LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text=strCampo;
                        LOTNO.SelectAll();
                    }
                }

                // Runs after every scan, whichever branch filled a field.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        /// <summary>
        /// Returning true stops the platform's default back navigation, so going back is left to
        /// ClsModule.BackBtnClick.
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

        /// <summary>
        /// Always looks up the lot and then posts it, whether or not CHECK_AUTO is set, inside
        /// ClsModule's busy wrapper.
        /// </summary>
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Both calls use the upper-cased text, and Process writes that upper-cased
                    // value back into LOTNO.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    await Process(LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "BUTTON_OK_Clicked");
                }
            });
        }

        /// <summary>
        /// Needs a selected warehouse. Opens the location popup for that warehouse code and waits
        /// on PopupClosedTask for the chosen code.
        /// </summary>
        private async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    CommonData WH = WH_CD.SelectedItem as CommonData;
                    if (WH == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                    {
                        ClsModule.GpMsgBox("MSG226");
                        return;
                    }

                    MM0040_2 popup = new MM0040_2(WH.CODE);
                    await ClsModule.NavigationPushAsync(popup);
                    string LOCCD = await popup.PopupClosedTask;

                    // A null or empty result leaves all fields unchanged. A chosen location clears
                    // LOTNO and is then validated like a typed one.
                    if (!string.IsNullOrEmpty(LOCCD))
                    {
                        LOC_CD.Text = LOCCD;
                        LOTNO.Text = "";

                        await GetLOC_CD(LOC_CD.Text.ToUpper());
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "LOC_Clicked");
                }
            });
        }

        /// <summary>
        /// Unlike the button handlers, this runs without the busy wrapper.
        /// </summary>
        private async void LOC_Completed(object sender, System.EventArgs e)
        {
            try
            {
                await GetLOC_CD(LOC_CD.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_Completed");
            }
        }

        /// <summary>
        /// GetLOTNO_INFO catches its own errors, so Process still runs when auto-posting is on even
        /// if the lookup failed. Focus then returns to LOTNO, ready for the next scan.
        /// </summary>
        private async void LOTNO_Completed(object sender, System.EventArgs e)
        {
            try
            {
                await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(LOTNO.Text.ToUpper());
                }
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        /// <summary>
        /// Needs a selected vendor. The popup returns a receipt code that is stored in REC_CD, and
        /// its items are then loaded into TABLE.
        /// </summary>
        private async void SEARCH_Clicked(object sender, System.EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                CommonData VENDOR = VEND_CD.SelectedItem as CommonData;
                if (VENDOR == null || string.IsNullOrEmpty(VEND_CD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "VEND_CD");
                    return;
                }

                MM0040_1 popup = new MM0040_1(VENDOR.CODE);
                await ClsModule.NavigationPushAsync(popup);
                string REC = await popup.PopupClosedTask;

                if (!string.IsNullOrEmpty(REC))
                {
                    REC_CD.Text = REC.ToUpper();
                    await GetRECEIVE_ITEM(REC_CD.Text);
                }
            });
        }

        private void WH_CD_SelectionChanged(object sender, System.EventArgs e)
        {
            ClsModule.SetFocus(LOC_CD);
        }

        private void Scanner_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        /// <summary>
        /// Stores the checkbox under a key built from the page type name ("MM0040_CHK"), so
        /// InitForm can restore it next time.
        /// </summary>
        private void CHECK_AUTO_CheckedChanged(object sender, System.EventArgs e)
        {
            Preferences.Set(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        /// <summary>
        /// Is async void and is called from the constructor, so the constructor returns before the
        /// dropdowns finish loading.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                // Uses the checkbox's current value as the default when nothing has been stored
                // yet.
                CHECK_AUTO.IsChecked = Preferences.Get(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);

                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                LOTNO.Text = "";
                LOC_CD.Text = "";
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // The three dropdowns load one after another, and the warehouse list uses the
                // global warehouse division. An exception in any load skips the later loads and
                // the final focus call.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
                await ClsModule.GetCommonData(VEND_CD, "M_VENDCD", "", "", "");

                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// Sends the parameter names and values as two parallel arrays whose positions must match.
        /// TABLE is replaced only when GfCheckDataSet accepts the result; otherwise the previous
        /// rows stay.
        /// </summary>
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string PROGRAMID = "PDA_MM0040_GET_LOTNO_INFO";
                string[] strDATA_ID = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] strDATA_VALUE = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROGRAMID, strDATA_ID, strDATA_VALUE);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_GET_LOTNO_INFO");
            }
        }

        /// <summary>
        /// Validates a location within the selected warehouse, and without a warehouse the service
        /// is not called.
        /// </summary>
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                CommonData WH = WH_CD.SelectedItem as CommonData;
                if (WH == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string PROGRAMID = "PDA_MM0040_GET_LOC_CD";
                string[] strDATA_ID = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] strDATA_VALUE = { Global_Variable.Cocd, Global_Variable.PlantCd, WH.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROGRAMID, strDATA_ID, strDATA_VALUE);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Reads from the last table of the result. LOC_CD is overwritten with the
                    // server's value, and the warehouse dropdown is set to the returned WH_CD.
                    LOC_CD.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["LOC_CD"].ToString();
                    LOC_NM.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["LOC_NM"].ToString();

                    ClsModule.GpSetWhcd(WH_CD, ds.Tables[ds.Tables.Count - 1].Rows[0]["WH_CD"].ToString());   //창고 셋팅

                    // On success focus moves on to LOTNO with the OK sound. On failure focus stays
                    // on LOC_CD with the NG sound.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_GET_LOC_CD");
            }
        }

        /// <summary>
        /// Called from SEARCH_Clicked and after a successful Process. In the second case REC_CD may
        /// still be empty, and the call is made with that empty value.
        /// </summary>
        private async Task GetRECEIVE_ITEM(string REC)
        {
            try
            {
                CommonData VENDOR = VEND_CD.SelectedItem as CommonData;
                if (VENDOR == null || string.IsNullOrEmpty(VEND_CD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "VEND_CD");
                    return;
                }

                string PROGRAMID = "PDA_MM0040_GET_RECEIVE_ITEM";
                string[] strDATA_ID = { "COCD", "PLANT_CD", "REC_CD", "VENDCD", "USER_ID", "LANG_SET" };
                object[] strDATA_VALUE = { Global_Variable.Cocd, Global_Variable.PlantCd, REC, VENDOR.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROGRAMID, strDATA_ID, strDATA_VALUE);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_GET_RECEIVE_ITEM");
            }
        }

        /// <summary>
        /// Validates in a fixed order: warehouse, then process division, then location. The first
        /// failure shows its message and returns before any service call. An empty lot number is
        /// not checked here.
        /// </summary>
        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;
                CommonData procItem = PROC_DIV.SelectedItem as CommonData;
                CommonData WH = WH_CD.SelectedItem as CommonData;

                if (WH == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                if (string.IsNullOrEmpty(LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");  //위치는 필수입니다.
                    return;
                }

                string PROGRAMID = "PDA_MM0040_PROCESS";
                string[] strDATA_ID = { "COCD", "PLANT_CD", "PROC_DIV", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                // Location and lot are upper-cased, and the codes come from the selected dropdown
                // items.
                object[] strDATA_VALUE = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, WH.CODE, LOC_CD.Text.ToUpper(), LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(PROGRAMID, strDATA_ID, strDATA_VALUE);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Process code "I" adds one to the counter. Any other code subtracts one but
                    // never goes below zero: "3" becomes "2", while "0" gives -1, which fails the
                    // check, so it stays "0".
                    if (procItem.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        }
                    }

                    // Clears the grid before reloading the receipt items for the current REC_CD.
                    TABLE.ItemsSource = null;

                    await GetRECEIVE_ITEM(REC_CD.Text);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // A rejected posting also lowers the counter with the same zero floor, then
                    // reloads the lot's information so the grid shows its current state.
                    if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                    }

                    TABLE.ItemsSource = null;

                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0040_PROCESS");
            }
        }

        /// <summary>
        /// Maps each row to a TableData holding four string columns. An empty table yields an empty
        /// collection, and a missing column makes the DataRow indexer throw.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> collection = new ObservableCollection<TableData>();
            foreach (DataRow dr in dt.Rows)
            {
                var item = new TableData
                {
                    REC_QTY = dr["REC_QTY"].ToString(),
                    IN_QTY = dr["IN_QTY"].ToString(),
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                };
                collection.Add(item);
            }
            return collection;
        }
    }
}
