/*
 * A receiving screen for scanned lots. The user picks a process type, a warehouse and a customer
 * from dropdowns loaded at start-up, enters or scans a location code and a lot number, and each
 * lot is looked up and then saved through database procedures called over a web service. While the
 * page is visible, scans arrive through a message subscription and go to the focused editor; when
 * no editor is focused, the scan's length decides the field. The lot lookup sets the shared
 * lotnoFound flag, which the OK button and the lot-number Enter handler read before saving. A
 * successful save moves the WORKTOTAL counter up or down depending on the process code. A
 * warehouse must be selected before a location lookup or a save can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;

namespace TELROTRA.MM
{
    //입구등록(LOT)
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0044 : ContentPage
    {
        /// <summary>
        /// Editors that can receive scanned text, filled in InitForm with LOC_CD and LOTNO and
        /// handed to the menu popup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        /// <summary>
        /// Reset to false at the start of every GetLOTNO_INFO call and set true only when that
        /// lookup returns data, so callers must await the lookup before reading it.
        /// </summary>
        private bool lotnoFound;

        public MM0044()
        {
            InitializeComponent();

            InitForm();
        }

        protected override void OnAppearing()
        {
            // The subscription is made on each appearance and removed in OnDisappearing, so the
            // handler runs only while this page is shown and is not registered twice.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string str = arg.ToUpper();

                // A focused editor takes priority: the scan replaces its text and stays selected,
                // so the next scan overwrites it rather than appending.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    TextEdit textEdit = TextEditList.Where(x => x.IsFocused).FirstOrDefault();

                    if (textEdit != null)
                    {
                        textEdit.Text = str;
                        textEdit.SelectAll();
                    }
                }
                else
                {
                    // With no focused editor, length picks the target field: a 10-character scan
                    // such as "ABCDEFGHIJ" goes to LOC_CD, and an 11-character one goes to LOTNO.
                    if (str.Length <= 10)
                    {
                        LOC_CD.Text = str;
                        LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = str;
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
            BackButton_Clicked(null, null);

            // Returning true suppresses the default back navigation and leaves the decision to the
            // shared back handler.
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
        /// Opens the location picker for the selected warehouse and waits on the popup's
        /// PopupClosedTask. A non-empty result is written to LOC_CD and validated through
        /// GetLOC_CD. With no warehouse selected it shows MSG226 and never opens the popup.
        /// </summary>
        private async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    CommonData WhCdItem = WH_CD.SelectedItem as CommonData;

                    if (WhCdItem == null || string.IsNullOrEmpty(WH_CD.DisplayText)) { ClsModule.GpMsgBox("MSG226"); return; }

                    MM0044_1 pop = new MM0044_1(WhCdItem.CODE);

                    await ClsModule.NavigationPushAsync(pop);

                    string result = await pop.PopupClosedTask;

                    if (!string.IsNullOrEmpty(result))
                    {
                        LOC_CD.Text = result;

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
        /// Always re-runs the lot lookup first, so lotnoFound reflects the current text rather than
        /// an earlier scan. It saves only when the lot was found, and on every path that doesn't
        /// throw, focus returns to LOTNO.
        /// </summary>
        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                    if (!lotnoFound) { ClsModule.SetFocus(LOTNO); return; }

                    await Process(LOTNO.Text.ToUpper());

                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(LOC_CD);
        }

        /// <summary>
        /// 입수바코드 엔터체크
        /// </summary>
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The raw entry is converted with mode "A" and written back to the field, so the
                // display, the lookup and the save all use the same converted value.
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");

                LOTNO.Text = BARCODE;

                await GetLOTNO_INFO(BARCODE);

                // Auto-save only saves when checked and the lot was found. Otherwise the user
                // confirms with the OK button.
                if (CHECK_AUTO.IsChecked == true && lotnoFound)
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

        /// <summary>
        /// LOT창고 엔터체크
        /// </summary>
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

        private void Scanner_Clicked(object sender, EventArgs e)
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

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The auto-save choice is stored under the page's type name plus "_CHK", for example
            // "MM0044_CHK", and InitForm restores it.
            Preferences.Set(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        #region 메소드
        /// <summary>
        /// As an async void called from the constructor, it is not awaited, so the dropdowns fill
        /// after the page is built. Steps run in order: restore the preference, register the
        /// editors, reset the counter to "0", copy the titles from globals, load the three
        /// dropdowns with the warehouse list filtered by gsWhDiv, then focus LOC_CD.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                // The checkbox's current value serves as the default when no preference has been
                // saved yet.
                CHECK_AUTO.IsChecked = Preferences.Get(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);

                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
                await ClsModule.GetCommonData(VEND_CD, "CUST", "", "", "");

                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// 품목정보조회
        /// </summary>
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            // Cleared before the call, so a lookup that returns nothing or throws leaves the flag
            // false and blocks saving.
            lotnoFound = false;

            try
            {
                string spName = "PDA_MM0044_GET_LOTNO_INFO";

                string[] sParaName = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };

                object[] sPara = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName, sParaName, sPara);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Reads the first row of the last table in the returned set. The unit quantity
                    // placed in QTY is later sent by Process as the saved quantity.
                    ITEM_CD.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["ITEMCD"].ToString();
                    ITEM_NM.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["ITEMNM"].ToString();
                    QTY.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["UNIT_QTY"].ToString();

                    lotnoFound = true;
                }
                else
                {
                    // When nothing is found, only the fail sound plays; the item fields keep
                    // whatever the previous lookup put there.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0043_GET_ORD_DETAIL");
            }
        }

        /// <summary>
        /// 로케이션정보조회
        /// </summary>
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                // Validates the location against the selected warehouse. On success it shows the
                // location name, moves focus to LOTNO and plays the OK sound; on failure it keeps
                // focus on LOC_CD for a rescan.
                CommonData WhCdItem = WH_CD.SelectedItem as CommonData;

                if (WhCdItem == null || string.IsNullOrEmpty(WH_CD.DisplayText)) { ClsModule.GpMsgBox("MSG226"); return; }

                string spName = "PDA_MM0050_GET_LOC_CD";

                string[] sParaName = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };

                object[] sPara = { Global_Variable.Cocd, Global_Variable.PlantCd, WhCdItem.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName, sParaName, sPara);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();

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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0044_GET_LOC_CD");
            }
        }

        /// <summary>
        /// 이동저장
        /// </summary>
        private async Task Process(string ReaderData)
        {
            try
            {
                // Writes the value back so the field matches what is saved when the caller passed
                // a converted barcode.
                LOTNO.Text = ReaderData;

                CommonData procItem = PROC_DIV.SelectedItem as CommonData;

                CommonData WhCdItem = WH_CD.SelectedItem as CommonData;

                CommonData VendItem = VEND_CD.SelectedItem as CommonData;

                // Each of the three dropdowns needs both a selected item and non-empty display
                // text; the first one missing stops the save with a message and nothing is sent.
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText)) { ClsModule.DisplayAlert("", "PROC_DIV"); return; }

                if (WhCdItem == null || string.IsNullOrEmpty(WH_CD.DisplayText)) { ClsModule.GpMsgBox("MSG226"); return; }

                if (VendItem == null || string.IsNullOrEmpty(VEND_CD.DisplayText)) { ClsModule.DisplayAlert("", "VEND_CD"); return; }

                string spName = "PDA_MM0044_PROCESS";

                string[] sParaName = { "COCD", "PLANT_CD", "PROC_DIV", "WH_CD", "VENDCD", "LOC_CD", "QTY", "LOTNO", "USER_ID", "LANG_SET" };

                // QTY is passed through GfCheckNumeric and the lot number is uppercased, while the
                // location code is sent exactly as it appears in LOC_CD.
                object[] sPara = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, WhCdItem.CODE, VendItem.CODE, LOC_CD.Text, ClsModule.GfCheckNumeric(QTY), LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                if (ClsModule.GfCheckDataSet(await ClsModule.ExecuteDBWebService_PDA(spName, sParaName, sPara)))
                {
                    // A successful save with process code "I" adds one to the counter; any other
                    // code subtracts one.
                    if (procItem.CODE == "I")
                    {
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();
                    }
                    else
                    {
                        // The check keeps the counter at zero or above: at "0" the test gives -1,
                        // which is not greater than -1, so the text stays "0"; at "3" it becomes
                        // "2".
                        if (Convert.ToInt32(WORKTOTAL.Text) - 1 > -1)
                        {
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                        }
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0044_PROCESS");
            }
        }  
        #endregion
    }
}
