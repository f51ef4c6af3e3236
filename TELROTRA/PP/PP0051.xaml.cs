/*
 * Lets the user scan or type a LOTNO and a LOC_CD, then looks both up through stored procedures
 * run by ClsModule.ExecuteDBWebService_PDA. Processing sends PDA_PP0051_PROCESS_SAL with the
 * selected WH_CD and counts each success in WORKTOTAL. Scans arrive through the MessagingCenter
 * "ScanReceived" message only while the page is shown, and are routed to the fields in
 * TextEditList. CHECK_AUTO is saved in Preferences; when it is checked, completing LOTNO processes
 * the lot at once instead of waiting for the OK button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using TELROTRA.Data;
using DevExpress.XamarinForms.Grid;
using DevExpress.XamarinForms.Editors;
using BarcodeScanner.Mobile;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace TELROTRA.PP
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0051 : ContentPage
    {
        /// <summary>
        /// Holds LOTNO then LOC_CD, filled in InitForm, and is handed to the scan and menu helpers
        /// so they can pick the field to fill or focus.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>(); // 포커스 이동

        public PP0051()
        {
            InitializeComponent();

            InitForm();
        }

        protected override void OnAppearing()
        {
            // The subscription lives only between appearing and disappearing, so a hidden page
            // does not take scans meant for another page.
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
            // Returning true stops the default back navigation, leaving it to BackButton_Clicked.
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
            // The OK button always runs lookup and Process together, whatever CHECK_AUTO says.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // GetLOTNO_INFO catches its own errors, so Process still runs after a failed
                    // lookup; a null LOTNO.Text throws on ToUpper and lands in the catch below.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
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
                await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                // IsChecked is a nullable bool, and comparing with true treats null as unchecked.
                if (CHECK_AUTO.IsChecked == true)
                    await Process(LOTNO.Text.ToUpper());

                // Focus goes back to LOTNO so the next lot can be scanned straight away.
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

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; any other sender type throws
                // InvalidCastException, which is shown by the catch.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message,"Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the page's type name plus "_CHK", so here it is "PP0051_CHK"; .Value
            // throws if IsChecked is null.
            Preferences.Set($"{this.GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);
        }

        public async void InitForm()
        {
            try
            {
                // Reads the saved state back, using the checkbox's current value as the default
                // when nothing has been stored.
                CHECK_AUTO.IsChecked = Preferences.Get($"{this.GetType().Name}_CHK", CHECK_AUTO.IsChecked.Value);

                TextEditList.Add(LOTNO);
                TextEditList.Add(LOC_CD);

                // Starting at "0" lets Process parse the counter with Convert.ToInt32.
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // InitForm is async void, so the constructor returns before the WH_CD options have
                // loaded.
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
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
                string ProcName = "PDA_PP0051_GET_LOTNO_INFO";
                string[] Params = new string[5] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] ParamValue = new object[5] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ProcName, Params, ParamValue, null);

                // The item fields change only when the check passes; otherwise the previous lot's
                // ITEMCD, ITEMNM and QTY stay on screen.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ITEMCD.Text = ds.Tables[0].Rows[0]["ITEMCD"].ToString();
                    ITEMNM.Text = ds.Tables[0].Rows[0]["ITEMNM"].ToString();
                    QTY.Text = ds.Tables[0].Rows[0]["UNIT_QTY"].ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0051_GET_LOTNO_INFO");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                // Writes the upper-cased lot back so the field matches what is sent.
                LOTNO.Text = ReaderData;

                // LOC_CD must be filled and a WH_CD item selected before the server is called;
                // either gap ends the method with a message.
                if (string.IsNullOrEmpty(LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                CommonData oData = WH_CD.SelectedItem as CommonData;
                if(oData == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }


                string ProcName = "PDA_PP0051_PROCESS_SAL";
                string[] Params = new string[7] { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] ParamValue = new object[7] { Global_Variable.Cocd, Global_Variable.PlantCd, oData.CODE, LOC_CD.Text.ToUpper(), LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ProcName, Params, ParamValue, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Counts only successful processes: for example, "3" becomes "4".
                    WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1 ).ToString();
                    // Reloads the lot so the fields show the values after processing.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0051_PROCESS_SAL");
            }
        }

        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                string ProcName = "PDA_PP0051_GET_LOC_CD";
                string[] Params = new string[5] { "COCD", "PLANT_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] ParamValue = new object[5] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ProcName, Params, ParamValue, null);

                // The field is rewritten with the upper-cased value whether or not the lookup
                // succeeds.
                LOC_CD.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();
                    ClsModule.GpSetWhcd(WH_CD, ds.Tables[0].Rows[0]["WH_CD"].ToString());
                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On a failed lookup, focus stays on LOC_CD so the location can be scanned
                    // again.
                    ClsModule.SetFocus(LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0051_GET_LOC_CD");
            }
        }
    }
}
