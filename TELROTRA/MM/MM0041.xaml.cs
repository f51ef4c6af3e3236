/*
 * A Xamarin.Forms page that books a scanned lot into or out of a warehouse location through
 * database web service procedures. The user picks a warehouse, then enters or scans a location
 * code; the location lookup fills the location name and can change the selected warehouse. A
 * scanned lot number is looked up to fill the item fields and set lotInfoFound, and that flag
 * decides whether the booking procedure may run. Scans arriving through MessagingCenter while the
 * page is visible go into the focused editor, or else into the location or lot field by length.
 * WORKTOTAL counts bookings made on this page, rising for process code "I" and falling otherwise,
 * but not below zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using TELROTRA.Data;
using DevExpress.XamarinForms.Editors;
using System.Threading.Tasks;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0041 : ContentPage
    {
        /// <summary>
        /// Editors that take scanner input when focused, in the order they are added in InitForm
        /// (LOC_CD, then LOTNO); the same list is handed to the menu popup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        /// <summary>
        /// Result of the latest GetLOTNO_INFO call; it is reset to false at the start of each
        /// lookup, so a failed or throwing lookup leaves it false and blocks Process.
        /// </summary>
        private bool lotInfoFound = false;

        public MM0041()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the dropdown data has
            // finished loading.
            InitForm();
        }
        protected override void OnAppearing()
        {
            // The subscription is made when the page appears and removed when it disappears, so
            // only the visible page receives scans.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string scanner = arg.ToUpper();
                // A focused editor in TextEditList takes the scan as it is, whatever its length.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    TextEdit txtControl = TextEditList.FirstOrDefault(x => x.IsFocused);

                    if (txtControl != null)
                    {
                        txtControl.Text = scanner;
                        txtControl.SelectAll();
                    }
                }
                else
                {
                    // With no editor focused, length picks the target: a 6-character value goes to
                    // LOC_CD as a location code, while a 12-character value goes to LOTNO.
                    if (scanner.Length <= 10)
                    {
                        LOC_CD.Text = scanner;
                        LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = scanner;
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
            //Back Key 동작.
            BackButton_Clicked(null, null);
            // Returning true marks the press as handled, so the default navigation does not also
            // run after BackBtnClick.
            return true;    //pop-up 방지.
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
            //OK 체크
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Refreshes the item details before booking. GetLOTNO_INFO catches its own
                    // errors, so Process runs only when the lot lookup found the lot.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    if (lotInfoFound)
                        await Process(LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                //변수선언
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = BARCODE;
                await GetLOTNO_INFO(BARCODE);

                // With auto mode on, a completed lot scan whose lookup succeeds books immediately;
                // otherwise the OK button must be pressed.
                if (CHECK_AUTO.IsChecked == true && lotInfoFound)
                {
                    await Process(BARCODE);
                }

                // Focus goes back to LOTNO for the next scan, whether or not a booking was made.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }
        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOC_CD(LOC_CD.Text.ToUpper());

                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(LOC_CD);
        }
        private async void LOC_Clicked(object sender, EventArgs e)
        {
            try
            {
                //변수선언
                CommonData commonData = WH_CD.SelectedItem as CommonData;
                // The popup is built from the selected warehouse code, so without a warehouse the
                // message is shown and nothing opens.
                if (commonData == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                MM0041_1 popup = new MM0041_1(commonData.CODE);
                await ClsModule.NavigationPushAsync(popup);
                // Waits until the popup completes its task; a null or empty result means no
                // location was chosen and LOC_CD is left unchanged.
                string returnStr = await popup.PopupClosedTask;

                if (!string.IsNullOrEmpty(returnStr))
                {
                    LOC_CD.Text = returnStr.ToUpper();
                    await GetLOC_CD(LOC_CD.Text);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_Clicked");
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; any other sender type throws
                // InvalidCastException, which the catch below reports.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the runtime page type name plus "_CHK" (for this page "MM0041_CHK"), the
            // same key that InitForm reads.
            Preferences.Set(base.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        public async void InitForm()
        {
            //화면Loading
            try
            {
                // Restores the saved auto mode, falling back to the checkbox's current state when
                // nothing has been saved.
                CHECK_AUTO.IsChecked = Preferences.Get(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);

                // Only these two editors receive scans routed by focus.
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // The three dropdowns are loaded one after another: process kinds first, then
                // warehouses filtered by the warehouse division, then input types.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
                await GetInpType();

                // The booking count starts from zero each time the page is built.
                WORKTOTAL.Text = "0";
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        private async Task GetInpType()
        {
            try
            {
                string strQuery = "PDA_MM0041_GET_INP_TYPE";
                string[] parameter = { "COCD", "PLANT_CD", "WH_DIV", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsWhDiv, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                // The parameter and value arrays are paired by position, so both must keep the
                // same order.
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, parameter, value, null);
                
                // INP_TYPE is filled only when the result passes GfCheckDataSet; otherwise it
                // stays empty and Process will stop at the input-type check.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GetCommonData(INP_TYPE, ds, "");
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0041_GET_INP_TYPE");
            }
        }
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                // Cleared before the query so that no earlier success carries over to this lot.
                lotInfoFound = false;
                string strQuery = "PDA_MM0041_GET_LOTNO_INFO";
                string[] parameter = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, 
                                   Global_Variable.PlantCd, 
                                   ReaderData, 
                                   Global_Variable.gsUserID, 
                                   Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, parameter, value, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The item fields are read from the first row of the last table in the
                    // returned DataSet.
                    ITEMCD.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["ITEMCD"].ToString();
                    ITEMNM.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["ITEMNM"].ToString();
                    CAR_TYPE.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["CAR_TYPE"].ToString();
                    UNIT_QTY.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["UNIT_QTY"].ToString();
                    // Set only after all four fields have been read, so an exception while reading
                    // them leaves the flag false.
                    lotInfoFound = true;
                }
                else
                {
                    // On a failed lookup the item fields keep their earlier values; only the sound
                    // and the false flag signal the failure.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0041_GET_LOTNO_INFO");
            }
        }
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                //화면Data
                LOC_CD.Text = ReaderData;
                // The location is checked against the selected warehouse, so without a warehouse
                // the query is skipped and LOC_NM is left unchanged.
                CommonData WMSActItem = WH_CD.SelectedItem as CommonData;

                if (WMSActItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                //SQL조건
                string strQuery = "PDA_MM0041_GET_LOC_CD";
                string[] parameter = { "COCD","PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, 
                                   Global_Variable.PlantCd, 
                                   WMSActItem.CODE,
                                   ReaderData, 
                                   Global_Variable.gsUserID, 
                                   Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, parameter, value, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    LOC_NM.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["LOC_NM"].ToString();
                    // The warehouse dropdown is set to the warehouse returned for this location,
                    // which may differ from the one chosen before.
                    ClsModule.GpSetWhcd(WH_CD, ds.Tables[ds.Tables.Count - 1].Rows[0]["WH_CD"].ToString());

                    // Focus moves to LOTNO only when the location was found; LOC_CD_Completed also
                    // sets it afterward in every case.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0041_GET_LOC_CD");
            }
        }
        private async Task Process(string ReaderData)
        {
            try
            {
                //화면Data
                LOTNO.Text = ReaderData;
                // The three dropdowns are checked in order and the method returns at the first one
                // that is missing, without calling the service.
                CommonData procItem = PROC_DIV.SelectedItem as CommonData;
                CommonData WMSActItem = WH_CD.SelectedItem as CommonData;
                CommonData typeItem = INP_TYPE.SelectedItem as CommonData;

                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                if (WMSActItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                if (typeItem == null || string.IsNullOrEmpty(INP_TYPE.DisplayText))
                {
                    ClsModule.DisplayAlert("", "INP_TYPE");
                    return;
                }

                //SQL조건
                string strQuery = "PDA_MM0041_PROCESS";
                string[] parameter = { "COCD",
                                       "PLANT_CD",
                                       "PROC_DIV",
                                       "INP_TYPE",
                                       "WH_CD",
                                       "LOC_CD",
                                       "QTY",
                                       "LOTNO",
                                       "USER_ID",
                                       "LANG_SET" };
                // QTY is taken from UNIT_QTY, which the lot lookup fills, so Process relies on
                // GetLOTNO_INFO having run first.
                object[] value = { Global_Variable.Cocd, 
                                   Global_Variable.PlantCd, 
                                   procItem.CODE,
                                   typeItem.CODE,
                                   WMSActItem.CODE,
                                   LOC_CD.Text.ToUpper(),
                                   ClsModule.GfCheckNumeric(UNIT_QTY),
                                   LOTNO.Text.ToUpper(),
                                   Global_Variable.gsUserID,
                                   Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, parameter, value, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Code "I" raises the count by one; any other code lowers it only when the
                    // result stays non-negative, so 3 becomes 2 while 0 stays 0.
                    if (procItem.CODE == "I")
                        WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();
                    else
                    {
                        if ((Convert.ToInt32(WORKTOTAL.Text) - 1) > -1)
                            WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) - 1).ToString();
                    }

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                // Errors are reported with the procedure name as the message title, so the booking
                // is neither retried nor counted.
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0041_PROCESS");
            }
        }
    }

}
