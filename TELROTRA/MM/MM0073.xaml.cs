/*
 * Runs a page where a lot number, typed, scanned by camera or received as a "ScanReceived"
 * message, is looked up and then sent to the PDA_MM0073_PROCESS procedure through ClsModule's
 * web-service call. InitForm fills the PROC_DIV, DEF_TYPE and OUT_TYPE pickers when the page is
 * built, and choosing an out type reloads the VENDCD picker. A lot is processed either by the OK
 * button or, when the auto box is checked, right after LOTNO is completed. In both paths the
 * lookup fills the item, quantity, warehouse and location fields before the process call reads
 * QTY. A successful call moves the WORKTOTAL counter up or down by one, depending on the PROC_DIV
 * code.
 */
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Grid;
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0073 : ContentPage
    {
        /// <summary>
        /// Holds only LOTNO, added in InitForm; the same list goes to the scan handler and the menu
        /// popup, so any edit meant to take scanned text must be added here.
        /// </summary>
        public System.Collections.Generic.List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0073()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the picker lists arrive
            // from the web service.
            InitForm();
        }

        #region "Form Event 선언"

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means scan messages reach this
            // page only while it is on screen.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Passing nulls is safe because BackButton_Clicked ignores its arguments; returning
            // true stops the default back navigation, so only ClsModule.BackBtnClick handles it.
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
        #endregion "Form Event 선언"

        #region "Control Event 선언"
        // Set while an issue is running, so a repeated OK tap is ignored until it ends.
        private bool isProcessing;

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The lambda becomes an Action, so it is async void: the busy wrapper cannot await the
            // lookup and issue and may end before they finish; isProcessing covers the rest.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                if (isProcessing)
                {
                    return;
                }
                isProcessing = true;

                try
                {
                    // The lookup must come first: Process sends QTY as read from the QTY field,
                    // which this call refills. Both helpers catch their own exceptions, so
                    // anything reaching the catch below is raised before or between those calls.
                    await this.GetLOTNO_INFO(this.LOTNO.Text.ToUpper());
                    await this.Process(this.LOTNO.Text.ToUpper());
                }
                catch (System.Exception exception)
                {
                    ClsModule.GpMsgBox(exception.Message, "Exception");
                    return;
                }
                finally
                {
                    isProcessing = false;
                }
            });
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The raw text is converted with mode "A" and written back to LOTNO, so the field,
                // the lookup and Process all use the converted value.
                string BARCODE = ClsModule.GetConvertBarcode(this.LOTNO.Text.ToUpper(), "A");
                this.LOTNO.Text = BARCODE; await GetLOTNO_INFO(BARCODE);
                // Unless auto is checked, the lot is only looked up here, and the OK button must
                // be tapped to process it.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await this.Process(BARCODE);
                }
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private async void OUT_TYPE_SelectionChanged(object sender, EventArgs e)
        {
            // An empty display text means nothing is selected, so neither the vendor list nor
            // DEF_TYPE is touched.
            if (OUT_TYPE.DisplayText == "")
            {
                return;
            }
            try
            {
                // If the selection is not a CommonData, OUTTYPE is null, and the resulting
                // exception is swallowed by the empty catch.
                CommonData OUTTYPE = OUT_TYPE.SelectedItem as CommonData;
                await this.GetVendCD(OUTTYPE.CODE);
                // DEF_TYPE is shown only for the "IG" out type; it is hidden again for any other
                // code and starts hidden from InitForm.
                if (OUTTYPE.CODE == "IG")
                {
                    DEF_TYPE.IsVisible = true;
                }
                else
                {
                    DEF_TYPE.IsVisible = false;
                }
            }
            catch
            {
            }
        }

        private void VENDCD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(LOTNO);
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
            // The key is the class name plus "_CHK" (here "MM0073_CHK"), the same key InitForm
            // reads, so the auto setting survives page reloads.
            Xamarin.Essentials.Preferences.Set(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }
        #endregion "Control Event 선언"

        #region "Function 선언"
        public async void InitForm()
        {
            try
            {
                // The current checkbox value is the fallback when no preference has been stored
                // yet.
                CHECK_AUTO.IsChecked = Xamarin.Essentials.Preferences.Get(this.GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
                TextEditList.Add(LOTNO);

                this.TITLE.Text = Global_Variable.gsPageTitle;
                this.WH_TITLE.Text = Global_Variable.gsWhDiv;

                // The pickers are loaded one after another; OUT_TYPE comes last, and VENDCD stays
                // empty until an out type is chosen.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await ClsModule.GetCommonData(DEF_TYPE, "", "P_DEF_TYPE", "", "");
                await this.GetOutType();

                // The counter starts at zero each time the page is built, because it is kept only
                // in this field's text.
                WORKTOTAL.Text = "0";
                DEF_TYPE.IsVisible = false;
            }
            catch (System.Exception exception)
            {
                ClsModule.GpMsgBox(exception.Message, "Init");
                return;
            }
        }

        async System.Threading.Tasks.Task GetVendCD(string outType)
        {
            try
            {
                // The name array and the value array are matched by position, so both must keep
                // the same count and order.
                DataSet dataSet = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0073_GET_VENDCD", new string[5]
                {
                    "COCD",
                    "PLANT_CD",
                    "OUT_TYPE",
                    "USER_ID",
                    "LANG_SET"
                }, new object[5]
                {
              Global_Variable.Cocd,
              Global_Variable.PlantCd,
              outType,
              Global_Variable.gsUserID,
              Global_Variable.gsLangSet
                }, null);
                // On a failed check the VENDCD list keeps whatever it held for the previous out
                // type.
                if (!ClsModule.GfCheckDataSet(dataSet))
                    return;
                ClsModule.GetCommonData(this.VENDCD, dataSet, "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0073_GET_VENDCD");
            }
        }

        async System.Threading.Tasks.Task GetOutType()
        {
            try
            {
                DataSet dataSet = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0073_GET_OUT_TYPE", new string[5]
                {
              "COCD",
              "PLANT_CD",
              "WH_DIV",
              "USER_ID",
              "LANG_SET"
                }, new object[5]
                {
              Global_Variable.Cocd,
              Global_Variable.PlantCd,
              Global_Variable.gsWhDiv,
              Global_Variable.gsUserID,
              Global_Variable.gsLangSet
                }, null);
                if (!ClsModule.GfCheckDataSet(dataSet))
                    return;
                ClsModule.GetCommonData(this.OUT_TYPE, dataSet, "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0073_GET_OUT_TYPE");
            }
        }

        async System.Threading.Tasks.Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                DataSet dataSet = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0073_GET_LOTNO_INFO", new string[6]
                {
              "COCD",
              "PLANT_CD",
              "LOTNO",
              "WH_DIV",
              "USER_ID",
              "LANG_SET"
                }, new object[6]
                {
              Global_Variable.Cocd,
              Global_Variable.PlantCd,
              ReaderData,
              Global_Variable.gsWhDiv,
              Global_Variable.gsUserID,
              Global_Variable.gsLangSet
                }, null);
                // Only the first row of the first table is read. When the check fails the
                // quantity is cleared and the other fields are left untouched.
                if (!ClsModule.GfCheckDataSet(dataSet))
                {
                    this.QTY.Text = "";
                    return;
                }
                // Each field is copied with ToString, so a null column becomes an empty string
                // rather than an error.
                this.ITEMCD.Text = dataSet.Tables[0].Rows[0]["ITEMCD"].ToString();
                this.ITEM_NAME.Text = dataSet.Tables[0].Rows[0]["ITEM_NAME"].ToString();
                this.QTY.Text = dataSet.Tables[0].Rows[0]["QTY"].ToString();
                this.WH_CD.Text = dataSet.Tables[0].Rows[0]["WH_CD"].ToString();
                this.WH_NAME.Text = dataSet.Tables[0].Rows[0]["WH_NAME"].ToString();
                this.LOC_CD.Text = dataSet.Tables[0].Rows[0]["LOC_CD"].ToString();
                this.LOC_NAME.Text = dataSet.Tables[0].Rows[0]["LOC_NAME"].ToString();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0073_GET_LOTNO_INFO");
            }
        }

        async System.Threading.Tasks.Task Process(string ReaderData)
        {
            try
            {
                // Writing the value back keeps LOTNO showing the lot that was processed, even when
                // Process is called with text that was converted elsewhere.
                this.LOTNO.Text = ReaderData;
                CommonData selectedItem1 = this.PROC_DIV.SelectedItem as CommonData;
                CommonData selectedItem2 = this.OUT_TYPE.SelectedItem as CommonData;
                CommonData selectedItem3 = this.VENDCD.SelectedItem as CommonData;
                // Only PROC_DIV is checked before the call; the alert is shown instead of calling
                // the service, and no sound is played.
                if (selectedItem1 == null || string.IsNullOrEmpty(this.PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                }
                else
                {
                    DataSet dataSet = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0073_PROCESS", new string[10]
                    {
              "COCD",
              "PLANT_CD",
              "PROC_DIV",
              "LOTNO",
              "OUT_TYPE",
              "VENDCD",
              "WH_DIV",
              "QTY",
              "USER_ID",
              "LANG_SET"
                    }, new object[10]
                    {
              Global_Variable.Cocd,
              Global_Variable.PlantCd,
              selectedItem1.CODE,
              this.LOTNO.Text.ToUpper(),
              selectedItem2.CODE,
              selectedItem3.CODE,
              Global_Variable.gsWhDiv,
              ClsModule.GfCheckNumeric(this.QTY),
              Global_Variable.gsUserID,
              Global_Variable.gsLangSet
                    }, null);
                    if (ClsModule.GfCheckDataSet(dataSet))
                    {
                        // Code "I" adds one, for example 3 becomes 4. Any other code subtracts one
                        // only when the result stays at zero or above, so 2 becomes 1 and 0 stays
                        // 0.
                        if (selectedItem1.CODE == "I")
                            this.WORKTOTAL.Text = (Convert.ToInt32(this.WORKTOTAL.Text) + 1).ToString();
                        else if (Convert.ToInt32(this.WORKTOTAL.Text) - 1 > -1)
                            this.WORKTOTAL.Text = (Convert.ToInt32(this.WORKTOTAL.Text) - 1).ToString();
                        // The OK or NG sound is the only feedback on the result; the counter
                        // changes only on success.
                        ClsModule.GpPlaySound(Sound.OK);
                    }
                    else
                        ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0073_PROCESS");
            }
        }
        #endregion "Function 선언"
    }
}
