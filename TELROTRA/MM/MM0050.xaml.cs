/*
 * A Xamarin.Forms page that moves a lot from its current warehouse and location to a target
 * location in a warehouse picked from a dropdown. A lot number, scanned or typed, is looked up
 * through a stored procedure, and the result fills the item, quantity and current location fields.
 * A target location is checked against the selected warehouse before use. Process sends the move
 * request and counts each success. Scan messages only reach the page while it is visible. The
 * persisted auto checkbox decides whether finishing a lot entry also runs the move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TELROTRA.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0050 : ContentPage
    {
        /// <summary>
        /// Entries that scan routing checks for focus, also handed to the menu popup; InitForm
        /// fills it with LOTNO, then M_LOC_CD.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();

        public MM0050()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns without waiting for the warehouse
            // list to load.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribed on each appearance and removed in OnDisappearing, so only the visible
            // page receives scans.
            MessagingCenter.Subscribe<Object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // Scans are upper-cased before use, like typed text in the handlers below.
                string ReaderData = arg.ToUpper();
                if (TextEditList.Where(x => x.IsFocused == true).Count() > 0)
                {
                    // If more than one entry reports focus, the first in list order wins, so LOTNO
                    // comes before M_LOC_CD.
                    DevExpress.XamarinForms.Editors.TextEdit FocusedObject = TextEditList.Where(x => x.IsFocused == true).FirstOrDefault();

                    if (FocusedObject != null)
                    {
                        FocusedObject.Text = ReaderData;
                        FocusedObject.SelectAll();
                    }
                }
                else
                {
                    // With no entry focused, length alone routes the scan: ten characters or fewer
                    // is taken as the target location and fills M_LOC_CD, anything longer is taken
                    // as a lot number, e.g. a 12-character code lands in LOTNO.
                    if (ReaderData.Length <= 10)
                    {
                        M_LOC_CD.Text = ReaderData;
                        M_LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = ReaderData;
                        LOTNO.SelectAll();
                    }
                }

                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<Object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back key goes through the same handler as the toolbar button. Returning
            // true stops the default back handling, so ClsModule.BackBtnClick decides what
            // happens.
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
            // Uses LOTNO text as it stands, without the GetConvertBarcode step in LOTNO_Completed,
            // and runs the move whatever the auto checkbox says.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // GetLOTNO_INFO catches its own errors, so Process still runs after a failed
                    // lookup, using whatever the fields already show.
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
                // The converted value is written back, so the field shows the same text used for
                // the lookup and the move.
                string BARCODE = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = BARCODE;

                await GetLOTNO_INFO(BARCODE);

                // IsChecked is a nullable bool, and a null value counts as off here.
                if (CHECK_AUTO.IsChecked == true)
                {
                    await Process(BARCODE);
                }

                // Focus goes back to LOTNO after each lot, so the next scan or entry lands there.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
       
        }

        private async void M_LOC_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLOC_CD(M_LOC_CD.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "M_LOC_CD_Completed");
            }
        }

        /// <summary>
        /// After a warehouse is chosen, focus moves on to the target location.
        /// </summary>
        private void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(M_LOC_CD);
        }

        private async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    CommonData PopupWhCD = M_WH_CD.SelectedItem as CommonData;

                    // Both a selected item and non-empty display text are needed; otherwise MSG226
                    // is shown.
                    if (PopupWhCD != null && !string.IsNullOrEmpty(M_WH_CD.DisplayText))
                    {
                        MM0050_1 popup = new MM0050_1(PopupWhCD.CODE);

                        await ClsModule.NavigationPushAsync(popup);

                        // Waits until the location popup closes. A null or empty result leaves the
                        // current target location as it is.
                        var result = await popup.PopupClosedTask;

                        if (!string.IsNullOrEmpty(result))
                        {
                            M_LOC_CD.Text = result.ToUpper();
                            // A location picked in the popup goes through the same check as a
                            // typed one.
                            await GetLOC_CD(M_LOC_CD.Text);
                        }
                    }
                    else
                        ClsModule.GpMsgBox("MSG226");
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "LOC_Clicked");
                }
            });
        }

        private async void Return_Material_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Any error while opening the return popup is swallowed without a message.
                    MM0050_2 popup = new MM0050_2();

                    await ClsModule.NavigationPushAsync(popup);
                }
                catch
                {
                }
            });
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit; an invalid cast ends in the catch and shows a
                // message.
                ClsModule.LoadCameraScanner(((DevExpress.XamarinForms.Editors.TextEdit)sender));
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        private void CHECK_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            // The key is the class name plus "_CHK", e.g. "MM0050_CHK". InitForm reads the same
            // key, so the setting is kept between visits.
            Xamarin.Essentials.Preferences.Set(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);
        }

        #region Function
        public async void InitForm()
        {
            try
            {
                // Falls back to the checkbox's current value when nothing has been saved yet.
                CHECK_AUTO.IsChecked = Xamarin.Essentials.Preferences.Get(GetType().Name + "_CHK", CHECK_AUTO.IsChecked.Value);

                TextEditList.Add(LOTNO);
                TextEditList.Add(M_LOC_CD);

                // The success counter starts at zero for each page instance and only Process
                // raises it.
                WORKTOTAL.Text = "0";

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the M_WH_CD dropdown with "WH_CD" common codes for the current gsWhDiv.
                await ClsModule.GetCommonData(M_WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// Calls the lot info procedure through the PDA web service and copies six fields from the
        /// first row. If the check fails or no row comes back, the fields keep the previous lot's
        /// values.
        /// </summary>
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                string SP_NAME = "PDA_MM0050_GET_LOTNO_INFO";
                string[] sKey = { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] vKey = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(SP_NAME, sKey, vKey, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TableData dr = GetTableData(ds.Tables[0]).FirstOrDefault();

                    if (dr is null)
                        return;
                    
                    ITEMCD.Text = dr.ITEMCD;
                    ITEMNM.Text = dr.ITEMNM;
                    QTY.Text = dr.UNIT_QTY;
                    WH_CD.Text = dr.WH_CD;
                    LOC_CD.Text = dr.LOC_CD;
                    LOC_NM.Text = dr.LOC_NM;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_LOTNO_INFO");
            }
        }

        /// <summary>
        /// Fills LOTNO, checks that a source and a target are present, then calls the move
        /// procedure.
        /// </summary>
        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                // Stops when the target location is empty, or when the current warehouse and the
                // current location are both empty.
                if ((string.IsNullOrEmpty(WH_CD.Text) && string.IsNullOrEmpty(LOC_CD.Text)) || string.IsNullOrEmpty(M_LOC_CD.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }
                
                // The target warehouse comes from the dropdown, not from the current WH_CD field.
                CommonData PopupWhCD = M_WH_CD.SelectedItem as CommonData;

                if (PopupWhCD is null || string.IsNullOrEmpty(M_WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string SP_NAME = "PDA_MM0050_PROCESS_MOVE_STOCK";
                string[] sKey = { "COCD", "PLANT_CD", "PROC_DIV", "WH_CD", "LOC_CD", "MOVE_WH_CD", "MOVE_LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                // PROC_DIV is always "I". The source comes from the fields filled by the lot
                // lookup; the target comes from the dropdown code and M_LOC_CD.
                object[] vKey = { Global_Variable.Cocd, Global_Variable.PlantCd, "I", WH_CD.Text, LOC_CD.Text.ToUpper(), PopupWhCD.CODE, M_LOC_CD.Text.ToUpper(), LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(SP_NAME, sKey, vKey, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The counter goes up only on success, e.g. "3" becomes "4".
                    WORKTOTAL.Text = (Convert.ToInt32(WORKTOTAL.Text) + 1).ToString();

                    // Looks the lot up again after the move, so the current location fields show
                    // where it now is.
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_PROCESS_MOVE_STOCK");
            }
        }

        /// <summary>
        /// Checks a target location code against the selected warehouse and reports the result by
        /// focus and sound.
        /// </summary>
        private async Task GetLOC_CD(string ReaderData)
        {
            try
            {
                CommonData PopupWhCD = M_WH_CD.SelectedItem as CommonData;

                if (PopupWhCD is null || string.IsNullOrEmpty(M_WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string SP_NAME = "PDA_MM0050_GET_LOC_CD";
                string[] sKey = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] vKey = { Global_Variable.Cocd, Global_Variable.PlantCd, PopupWhCD.CODE, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(SP_NAME, sKey, vKey, null);

                // The text is set before the result check, so a rejected code stays visible for
                // correction.
                M_LOC_CD.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(ds))
                {
                    LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();
                    // The returned warehouse code may change the dropdown selection to match the
                    // location.
                    ClsModule.GpSetWhcd(M_WH_CD, ds.Tables[0].Rows[0]["WH_CD"].ToString());

                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On failure, focus stays on the target location for another try.
                    ClsModule.SetFocus(M_LOC_CD);
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_LOC_CD");
            }
        }

        /// <summary>
        /// Each row must contain all six named columns. Every value is turned into a string, and
        /// DBNull becomes an empty string.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> items = new ObservableCollection<TableData>();
            foreach (DataRow dr in dt.Rows)
            {
                TableData item = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    ITEMNM = dr["ITEMNM"].ToString(),
                    UNIT_QTY = dr["UNIT_QTY"].ToString(),
                    WH_CD = dr["WH_CD"].ToString(),
                    LOC_CD = dr["LOC_CD"].ToString(),
                    LOC_NM = dr["LOC_NM"].ToString(),      
                };

                items.Add(item);
            }

            return items;
        }
        #endregion
    }
}
