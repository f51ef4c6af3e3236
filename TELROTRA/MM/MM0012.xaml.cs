/*
 * Looks up a receive code through a database web service and lists its item rows in TABLE, then
 * posts that code with the selected warehouse to a processing procedure. Scans arrive through
 * MessagingCenter only while the page is visible and are passed, with TextEditList, to
 * ClsModule.ScanEditText. Completing RECEIVE_CD fetches the rows and, if the auto check box is on,
 * processes the code straight away. A successful process plays an OK sound, adds one to the
 * on-screen work total and reloads the rows. The auto setting is stored in Preferences under a key
 * built from the page's type name.
 */
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0012 : ContentPage
    {
        /// <summary>
        /// Editors handed to the scan and menu helpers; in this page InitForm adds RECEIVE_CD as
        /// the only entry.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0012()
        {
            InitializeComponent();

            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means scan messages reach the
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
            BackButton_Clicked(null, null);
            // Returning true suppresses the default back navigation, so ClsModule.BackBtnClick
            // alone decides what happens.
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
                // The empty catch swallows anything Process lets through; Process already shows
                // its own errors in a message box.
                try
                {
                    await Process(RECEIVE_CD.Text.ToUpper());
                }
                catch
                {
                }
            });
        }

        private async void PK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Unlike Process, the detail page receives the field text as typed, without
                    // upper-casing.
                    await ClsModule.NavigationPushAsync(new MM0012_1(RECEIVE_CD.Text));
                }
                catch
                {
                }
            });
        }

        private async void RECEIVE_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetRECEIVE_CD(RECEIVE_CD.Text.ToUpper());
                // Process runs only when IsChecked is exactly true; any other state just refreshes
                // the table.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(RECEIVE_CD.Text.ToUpper());
                }

                // Focus goes back to RECEIVE_CD so the next scan lands in the code field.
                ClsModule.SetFocus(RECEIVE_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so this handler must be attached to a TextEdit;
                // any other sender throws and is shown as a scan error.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(RECEIVE_CD);
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // Saved under the type name plus "_CHK", for example "MM0012_CHK", which is the same
            // key InitForm reads.
            Preferences.Set(GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);
        }

        public async void InitForm()
        {
            try
            {
                // The check box's current value is the fallback when nothing has been stored yet.
                CHECK_AUTO.IsChecked = Preferences.Get(GetType().Name + "_CHK", (bool)CHECK_AUTO.IsChecked);
                TextEditList.Add(RECEIVE_CD);
                RECEIVE_CD.Text = "";
                // Process parses this text as an integer, so it must start as a number.
                WORKTOTAL.Text = "0";
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // Loads the warehouse choices for the current warehouse division into WH_CD.
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetRECEIVE_CD(string ReaderData)
        {
            try
            {
                string sProcName = "PDA_MM0012_GET_RECEIVE_CD";
                // Names and values are parallel arrays: the name at each index pairs with the
                // value at the same index in sValueData.
                string[] sSendData = {
                    "COCD",
                    "PLANT_CD",
                    "RECEIVE_CD",
                    "USER_ID",
                    "LANG_SET"
                     };

                object[] sValueData = {
                        Global_Variable.Cocd,
                        Global_Variable.PlantCd,
                        ReaderData,
                        Global_Variable.gsUserID,
                        Global_Variable.gsLangSet
                    };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProcName, sSendData, sValueData);

                // On a dataset that passes the check, the first table replaces the grid contents
                // and the selection is cleared. Otherwise an NG sound plays and the grid keeps its
                // old rows.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0012_GET_RECEIVE_CD");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                // Writes the upper-cased code back into the field so the value sent below matches
                // what is shown.
                RECEIVE_CD.Text = ReaderData;

                // The pattern binds CMCD only when the selection is a CommonData. A missing
                // selection or empty display text shows MSG226 and sends nothing.
                if (WH_CD.SelectedItem is CommonData CMCD == false || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string sProcName = "PDA_MM0012_PROCESS";
                string[] sSendData = {
                    "COCD",
                    "PLANT_CD",
                    "WH_CD",
                    "RECEIVE_CD",
                    "USER_ID",
                    "LANG_SET"
                     };

                object[] sValueData = {
                        Global_Variable.Cocd,
                        Global_Variable.PlantCd,
                        CMCD.CODE,
                        RECEIVE_CD.Text.ToUpper(),
                        Global_Variable.gsUserID,
                        Global_Variable.gsLangSet
                    };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProcName, sSendData, sValueData);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    // For example, a total of "4" becomes "5".
                    WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                    // GetRECEIVE_CD is called once per row of the last returned table, so three
                    // rows reload the grid three times and zero rows leave it unrefreshed.
                    foreach (DataRow item in ds.Tables[ds.Tables.Count - 1].Rows)
                    {
                        await GetRECEIVE_CD(RECEIVE_CD.Text);
                    }
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0012_PROCESS");
            }
        }

        /// <summary>
        /// Row model bound to TABLE; every column is kept as text as returned.
        /// </summary>
        public class TableData
        {
            public string ITEMCD
            {
                get; set;
            }

            public string ITEM_NAME
            {
                get; set;
            }

            public string OUT_QTY
            {
                get; set;
            }

            public string REC_QTY
            {
                get; set;
            }

            public string VEND_LOT
            {
                get; set;
            }

            public string OUT_DATE
            {
                get; set;
            }
        }

        /// <summary>
        /// Maps each DataRow by column name; a missing column throws, which GetRECEIVE_CD catches
        /// and reports, and DBNull values become empty strings through ToString.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> table = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                TableData data = new TableData()
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEM_NAME = row["ITEM_NAME"].ToString(),
                    OUT_DATE = row["OUT_DATE"].ToString(),
                    OUT_QTY = row["OUT_QTY"].ToString(),
                    REC_QTY = row["REC_QTY"].ToString(),
                    VEND_LOT = row["VEND_LOT"].ToString()
                };

                table.Add(data);
            }

            return table;
        }
    }
}
