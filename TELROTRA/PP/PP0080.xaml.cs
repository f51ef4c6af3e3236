/*
 * Looks up the items at a location and submits a location, item, unit quantity and box count, all
 * through stored-procedure calls made by ClsModule.ExecuteDBWebService_PDA. Flow: completing
 * LOC_CD runs GET_ITEMCD, which fills ITEMCD and selects its first code. A selection change runs
 * GetITEMCD_INFO, which loads name, unit quantity and box count. BUTTON_OK runs Process, which
 * checks the inputs and submits them. Scanned text reaches the editors in TextEditList only while
 * the page is showing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data;
using BarcodeScanner.Mobile;
using Xamarin.Forms.PlatformConfiguration;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0080 : ContentPage
    {
        /// <summary>
        /// Editors that receive scanned text and are passed to the menu popup; InitForm adds only
        /// LOC_CD, so scans land in the location field.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();

        public PP0080()
        {
            InitializeComponent();
            InitForm();
        }

        #region ✅ Form processing

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisappearing limits scan delivery to the time
        /// this page is visible.
        /// </summary>
        protected override void OnAppearing()
        {
            //Raise scan reception event
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            //Release scan reception event
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so both back paths go through
            // ClsModule.BackBtnClick.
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
            // Exceptions from Process are caught inside the busy-task lambda, so none escape this
            // async void handler.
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

        private async void LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // The code is upper-cased, the same as in Process; a null Text makes ToUpper
                // throw, which the catch reports.
                await GET_ITEMCD(LOC_CD.Text.ToUpper());
                // Focus returns to the location field so the next entry or scan goes there.
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_CD_Completed");
            }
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

        private void BOX_QTY_Completed(object sender, EventArgs e)
        {
            try
            {
                double dUnit = Convert.ToDouble(UNIT_QTY.Text); //Item Unit Quantity
                double dQty = Convert.ToDouble(BOX_QTY.Text); //Number of boxes
                if (dUnit > 0 && dQty > 0)
                {
                    STOCK.Text = (dUnit * dQty).ToString();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "BOX_QTY_Completed");
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a TextEdit; any other sender makes the cast throw, which is
                // reported as a scan error.
                ClsModule.LoadCameraScanner((DevExpress.XamarinForms.Editors.TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }


        #endregion

        #region ✅ Functions

        #region ✅ Initialization related to form and object loading

        public void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);
                // Quantity fields start at "0" so that BOX_QTY_Completed converts valid numbers.
                UNIT_QTY.Text = "0";
                BOX_QTY.Text = "0";
                STOCK.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        #endregion

        #region ✅ DB Behavior
        private async Task GET_ITEMCD(string ReaderData)
        {
            try
            {
                // Selection and list are cleared first, so a failed or empty lookup leaves no item
                // from the previous location.
                ITEMCD.SelectedItem = null;
                ITEMCD.ItemsSource = null;

                string sProc_Name = "PDA_PP0080_GET_ITEM_LIST";
                string[] sKey = { "COCD", "PLANT_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] sValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProc_Name, sKey, sValue);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ObservableCollection<string> itemList = new ObservableCollection<string>();

                    // Item codes come from the last table in the DataSet, added in row order.
                    foreach (DataRow dr in ds.Tables[ds.Tables.Count - 1].Rows)
                    {
                        itemList.Add(dr["ITEMCD"].ToString());
                    }

                    ITEMCD.ItemsSource = itemList;
                    // The first returned code becomes the selection.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0080_GET_ITEM_LIST");
            }
        }

        private async Task GetITEMCD_INFO()
        {
            try
            {
                // Fields are reset before the query, so no selection or a failed query leaves a
                // blank name and zero quantities, not the previous item's data.
                ITEMNM.Text = "";
                UNIT_QTY.Text = "0";
                BOX_QTY.Text = "0";
                STOCK.Text = "0";
                if (ITEMCD.SelectedItem == null || string.IsNullOrEmpty(ITEMCD.DisplayText))
                    return;

                string sProc_Name = "PDA_PP0080_GET_ITEM_INFO";
                string[] sKey = { "COCD", "PLANT_CD", "ITEMCD", "USER_ID", "LANG_SET" };
                object[] sValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ITEMCD.SelectedItem.ToString(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProc_Name, sKey, sValue);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    //Get item name
                    ITEMNM.Text = ds.Tables[0].Rows[0]["ITEM_NAME"].ToString();
                    // STOCK stays "0" here; it is recomputed only when BOX_QTY is completed.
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
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0080_GET_ITEM_INFO");
            }
        }

        private async Task Process()
        {
            try
            {
                // A missing item and a missing location show the same message code.
                if (ITEMCD.SelectedItem == null || string.IsNullOrEmpty(ITEMCD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                if (string.IsNullOrEmpty(LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                string sProc_Name = "PDA_PP0080_PROCESS";
                string[] sKey = { "COCD", "PLANT_CD", "LOCCD", "ITEMCD", "UNIT_QTY", "BOX_CNT", "USER_ID", "LANG_SET" };
                // Unit quantity and box count are sent as the editors' text; STOCK is not sent.
                object[] sValue = { Global_Variable.Cocd, Global_Variable.PlantCd, LOC_CD.Text.ToUpper(), ITEMCD.SelectedItem.ToString(), UNIT_QTY.Text.ToUpper(), BOX_QTY.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProc_Name, sKey, sValue);
                // On success only a sound plays; the fields keep their values.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    //Notification Sound
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported here, so BUTTON_OK_Clicked's own catch is not reached by
                // failures inside this method.
                ClsModule.GpMsgBox(ex.Message, "PDA_PP0080_PROCESS");
            }
        }
        #endregion

        #endregion
    }
}
