/*
 * A Xamarin.Forms page that takes a before lot number (B_LOTNO) and an after lot number (A_LOTNO),
 * typed or scanned, and looks each one up through a PDA web-service query. It then sends the pair
 * to a process query together with the selected process type and warehouse. Scans arrive through
 * MessagingCenter only while the page is visible. Completing the B lot moves focus to the A lot,
 * and completing the A lot runs the process at once when the auto checkbox is set. That checkbox's
 * state is kept in Preferences. A counter on screen tracks successful operations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0051 : ContentPage
    {
        /// <summary>
        /// Filled in InitForm with B_LOTNO then A_LOTNO, and passed to the scan and menu helpers,
        /// which place scanned text into these editors.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0051()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the process-type and
            // warehouse lists have loaded; its errors are caught and shown inside InitForm.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Paired with the Unsubscribe in OnDisappearing, so a page that is hidden stops
            // receiving scanner messages.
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
            // The hardware back button goes through the same handler as the on-screen button, and
            // returning true marks the press as handled, so Xamarin.Forms does not also navigate
            // back on its own.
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

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Both lot numbers are upper-cased before the process query, so lowercase
                    // input is sent in upper case.
                    await Process(B_LOTNO.Text.ToUpper(), A_LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Exception");
                }
            });
        }

        private async void B_LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOTNO_INFO(B_LOTNO.Text.ToUpper(), "B");
                // Focus moves on even when the lookup finds nothing, since GetLOTNO_INFO catches
                // and shows its own errors.
                ClsModule.SetFocus(A_LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private async void A_LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOTNO_INFO(A_LOTNO.Text.ToUpper(), "A");
                // IsChecked is a nullable bool, so comparing it with true treats an unset box as
                // unchecked.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(B_LOTNO.Text.ToUpper(), A_LOTNO.Text.ToUpper());
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(B_LOTNO);
        }

        /// <summary>
        /// Camera 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The handler expects its sender to be the TextEdit whose scanner icon was tapped;
                // any other sender makes the cast throw, and the error is shown as "Scan error".
                TextEdit ob_mExt = (TextEdit)sender;
                ClsModule.LoadCameraScanner(ob_mExt);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is built from the runtime type name, giving "MM0051_CHK" for this page;
            // InitForm reads it back on the next load.
            Preferences.Set($"{GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);
        }

        /// <summary>
        /// Page분리에 따른 Init 함수 선언
        /// </summary>
        public async void InitForm()
        {
            try
            {
                // The saved value is restored, and when nothing is saved yet the XAML default
                // stays.
                CHECK_AUTO.IsChecked = Preferences.Get($"{GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);
                TextEditList.Add(B_LOTNO);
                TextEditList.Add(A_LOTNO);
                WORKTOTAL.Text = "0";
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // The process types load first; the warehouse list is loaded only after that call
                // has finished.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");
                await GetOutType();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        #region Data
        private async Task GetOutType()
        {
            try
            {
                string strQuery = "PDA_MM0051_GET_OUT_TYPE";
                string[] strParam = { "COCD", "PLANT_CD", "WH_DIV", "USER_ID", "LANG_SET" };
                object[] strValue = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsWhDiv, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, strParam, strValue, null);
                // The warehouse picker is filled only when the dataset passes GfCheckDataSet;
                // otherwise WH_CD keeps its current items.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GetCommonData(WH_CD, ds, "");
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0051_GET_OUT_TYPE");
            }
        }
        private async Task GetLOTNO_INFO(string ReaderData, string div)
        {
            try
            {
                string strQuery = "PDA_MM0051_GET_LOTNO_INFO";
                string[] strParam = { "COCD", "PLANT_CD", "LOTNO", "DIV", "USER_ID", "LANG_SET" };
                object[] strValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, div, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, strParam, strValue, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first row is read. When the check fails, ITEMCD, ITEMNM and QTY
                    // keep the values from the previous lookup.
                    ITEMCD.Text = ds.Tables[0].Rows[0]["ITEMCD"].ToString();
                    ITEMNM.Text = ds.Tables[0].Rows[0]["ITEM_NAME"].ToString();
                    QTY.Text = ds.Tables[0].Rows[0]["QTY"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0051_GET_LOTNO_INFO");
            }
        }
        private async Task Process(string B_LOTNO, string A_LOTNO)
        {
            try
            {
                CommonData procItem = PROC_DIV.SelectedItem as CommonData;
                CommonData whItem = WH_CD.SelectedItem as CommonData;
                // The warehouse is validated before the process type, so when both are missing
                // only the MSG226 message appears.
                if (whItem == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.DisplayAlert("", "PROC_DIV");
                    return;
                }
                string strQuery = "PDA_MM0051_PROCESS";
                string[] strParam = { "COCD", "PLANT_CD", "PROC_DIV", "B_LOTNO", "A_LOTNO", "QTY", "WH_CD", "USER_ID", "LANG_SET" };
                // QTY is the quantity shown from the last lot lookup, passed through
                // GfCheckNumeric before it is sent.
                object[] strValue = { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE, B_LOTNO, A_LOTNO, ClsModule.GfCheckNumeric(QTY), whItem.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, strParam, strValue, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Code "I" adds one to the counter, for example "0" becomes "1". Any other
                    // code subtracts one but never goes below zero: "3" becomes "2", while "0"
                    // gives -1, which fails the > -1 test, so it stays "0".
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
                }
                else
                {
                    // A failed process plays the NG sound and leaves the counter unchanged.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0051_PROCESS");
            }
        }

        #endregion
    }
}
