/*
 * A scanner page where the operator enters a location code, picks one of the item codes the web
 * service returns for it, chooses a process type, a line warehouse and a line, and then submits.
 * Scans arrive through MessagingCenter only while the page is visible and are passed to ClsModule
 * with TextEditList. Entering a location fills the item list, and selecting an item loads its name
 * and quantities. Choosing a line warehouse loads its lines. Web service results are checked with
 * GfCheckDataSet and answered with an OK or NG sound. A successful submit moves the WORKTOTAL
 * counter up for process code "I" and down for any other code, never below zero.
 */
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Grid;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0071 : ContentPage
    {
        /// <summary>
        /// Editors handed to the scan handler and the menu popup; InitForm adds only LOC_CD to it.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();
        Label TITLE, WH_TITLE, WORKTOTAL;
        ComboBoxEdit PROC_DIV, ITEMCD, LINE_WH, LINE_CD;
        TextEdit LOC_CD, ITEMNM, UNIT_QTY, BOX_QTY;
        SimpleButton BUTTON_OK;

        public PP0071()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the combo lists finish
            // loading, and InitForm reports its own errors.
            InitForm();
        }

        protected override void OnAppearing()
        {

            // Pairing this with the unsubscribe in OnDisappearing limits scan handling to the time
            // this page is on screen; each scanned string goes to ScanEditText together with
            // TextEditList.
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

            BackButton_Clicked(null, null);
            // Returning true cancels the default back navigation, leaving BackBtnClick to decide
            // what happens.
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
            // Process catches its own exceptions and reports them under its service name, so this
            // catch only covers anything that still escapes from it.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await Process();
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }
        private async void ITEMCD_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                await GetITEMCD_INFO();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "ITEMCD_SelectionChanged");
            }
        }

        private async void LINE_WH_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The warehouse's CODE is the key for the LOC_CD lookup that fills LINE_CD.
                Data.CommonData item = LINE_WH.SelectedItem as Data.CommonData;

                // An empty display text counts as no selection even when SelectedItem is set;
                // MSG226 is shown and LINE_CD is left as it was.
                if (item == null || string.IsNullOrEmpty(LINE_WH.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }
                await ClsModule.GetCommonData(LINE_CD, "LOC_CD", item.CODE);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LINE_WH_SelectionChanged");
            }
        }
        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // The location is upper-cased before the lookup, for example "a01" becomes "A01";
                // focus then returns to LOC_CD so the next code can be entered at once.
                await GET_ITEMCD(LOC_CD.Text.ToUpper());
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
        }
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; if the handler is wired to another control type
                // the cast throws, and the error is shown as a scan error.
                ClsModule.LoadCameraScanner((DevExpress.XamarinForms.Editors.TextEdit)sender);

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);

                // The counters start as "0" because Process parses WORKTOTAL with Convert.ToInt32,
                // so the text must stay a whole number.
                UNIT_QTY.Text = "0";
                BOX_QTY.Text = "0";
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;                
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // PROC_DIV and LINE_WH are loaded one after the other; LINE_CD stays empty until a
                // line warehouse is chosen.
                await ClsModule.GetCommonData(PROC_DIV, "", "PROC_DIV", "", "I");                
                await ClsModule.GetCommonData(LINE_WH, "LINE_WH_CD");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        private async Task GET_ITEMCD(string ReaderData)
        {            
            try
            {                
                // Clearing the selection and the source first means a failed or empty lookup
                // leaves no items from the previous location in the list.
                ITEMCD.SelectedItem = null;
                ITEMCD.ItemsSource = null;

                string ServiceType = "PDA_PP0071_GET_ITEM_LIST";
                string[] Columns = new string[] { "COCD", "PLANT_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] Parms = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ServiceType, Columns, Parms);
                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    ObservableCollection<string> CommCodes = new ObservableCollection<string>();
                    // Rows are read from the last table in the DataSet, and each row's ITEMCD
                    // becomes one string entry.
                    foreach (DataRow dr in ds.Tables[ds.Tables.Count - 1].Rows)
                    {
                        CommCodes.Add(dr["ITEMCD"].ToString());
                    }
                    ITEMCD.ItemsSource = CommCodes;
                    // The first returned code is selected, so an item is chosen without a tap.
                    ITEMCD.SelectedItem = ds.Tables[ds.Tables.Count - 1].Rows[0]["ITEMCD"].ToString();
                    ClsModule.GpPlaySound(Sound.OK);

                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0071_GET_ITEM_LIST");
            }
        }
        private async Task GetITEMCD_INFO()
        {
            try
            {
                // The fields are reset before the null check, so clearing the item selection also
                // blanks the name and zeroes both quantities.
                ITEMNM.Text = "";
                UNIT_QTY.Text = "0";
                BOX_QTY.Text = "0";

                object item = ITEMCD.SelectedItem;

                if (item == null || string.IsNullOrEmpty(ITEMCD.DisplayText))
                {
                    return;
                }

                string ServiceType = "PDA_PP0071_GET_ITEM_INFO";
                string[] Columns = new string[] { "COCD", "PLANT_CD", "ITEMCD", "USER_ID", "LANG_SET" };
                object[] Parms = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, item.ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ServiceType, Columns, Parms);
                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    // Unlike the item list lookup, this reads the first table; its BOX_CNT column
                    // is shown in BOX_QTY.
                    ITEMNM.Text = ds.Tables[0].Rows[0]["ITEM_NAME"].ToString();
                    UNIT_QTY.Text = ds.Tables[0].Rows[0]["UNIT_QTY"].ToString();
                    BOX_QTY.Text = ds.Tables[0].Rows[0]["BOX_CNT"].ToString();
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0071_GET_ITEM_INFO");
            }
        }

        private async Task Process()
        {
            try
            {
                // The checks run in the order item, process, line warehouse, line; the first
                // missing one shows MSG313 and returns before anything is sent.
                object getITEM = ITEMCD.SelectedItem;
                if (getITEM == null || string.IsNullOrEmpty(ITEMCD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                Data.CommonData procItem = PROC_DIV.SelectedItem as Data.CommonData;
                if (procItem == null || string.IsNullOrEmpty(PROC_DIV.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                Data.CommonData getLINE_WH = LINE_WH.SelectedItem as Data.CommonData;
                if (getLINE_WH == null || string.IsNullOrEmpty(LINE_WH.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }


                Data.CommonData getLINE_CD = LINE_CD.SelectedItem as Data.CommonData;
                if (getLINE_CD == null || string.IsNullOrEmpty(LINE_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                string ServiceType = "PDA_PP0071_PROCESS";
                string[] Columns = new string[] { "COCD", "PLANT_CD", "PROC_DIV"
                    , "ITEMCD", "UNIT_QTY", "BOX_CNT", "LINE_WH", "LINECD", "USER_ID", "LANG_SET" };
                // The quantities are sent as upper-cased editor text, not parsed numbers, while
                // the process, warehouse and line values are the CODE of each selected CommonData.
                object[] Parms = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, procItem.CODE
                    , getITEM.ToString(), UNIT_QTY.Text.ToUpper(), BOX_QTY.Text.ToUpper(), getLINE_WH.CODE, getLINE_CD.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(ServiceType, Columns, Parms);
                if (ClsModule.GfCheckDataSet(ds) == true)
                {

                    // Worked example: with WORKTOTAL at "3", code "I" gives "4" and any other code
                    // gives "2"; at "0" a non-"I" submit leaves "0", because 0 - 1 > -1 is false.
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
                    ClsModule.GpPlaySound(Sound.OK);

                }
                else
                {
                    // A failed check plays NG and leaves WORKTOTAL unchanged.
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0071_PROCESS");
            }
        }
    }
}
