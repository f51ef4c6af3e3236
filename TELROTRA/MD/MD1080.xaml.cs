/*
 * Records equipment downtime from a handheld screen. The operator picks a date, enters or scans an
 * equipment code, chooses a downtime code and saves, and each step calls a named web-service
 * procedure through ClsModule.ExecuteDBWebService_PDA. The equipment lookup fills the mould name,
 * the start time and the mDOCNO/mSEQ keys, and tapping a history row overwrites those keys.
 * Process sends the keys with the chosen code, shows the end time the server returns and reloads
 * the history grid. Scan input reaches the page through MessagingCenter between OnAppearing and
 * OnDisappearing, and each button handler runs its work inside RunIsBusyTaskAsync, catching
 * exceptions into a message box.
 */
using DevExpress.XamarinForms.DataGrid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1080 : ContentPage
    {
        /// <summary>
        /// mDOCNO and mSEQ identify the downtime record the next save or detail view acts on; they
        /// are set by the equipment lookup or by selecting a grid row, and reset to "" and 0 when
        /// the lookup fails or finds no row.
        /// </summary>
        private string mDOCNO = "";
        private int mSEQ;
        /// <summary>
        /// Editors handed to ClsModule for scanned text and the menu popup; InitForm adds EQUIP_CD
        /// to it.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();
        public MD1080()
        {
            InitializeComponent();

            // InitForm is async void, so the constructor returns before the downtime codes finish
            // loading; its errors are caught inside it.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing keeps one handler registered,
            // even after returning from the MD1080_1 detail page.
            MessagingCenter.Subscribe<Object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<Object, string>(this, "ScanReceived");
        }

        /// <summary>
        /// 물리적 뒤로가기 버튼 이벤트
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true tells Xamarin.Forms the press is handled, so the default pop is
            // skipped and navigation goes through ClsModule.BackBtnClick instead.
            return true;
        }

        /// <summary>
        /// Back button Click Event
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// 메뉴 버튼 Click Event
        /// </summary>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        private async void Search_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Reloads history for the chosen date and the current equipment text, then
                    // puts focus back on the equipment field for the next scan.
                    await GetHist();
                    ClsModule.SetFocus(EQUIP_CD);
                }
                catch (Exception sf)
                {
                    ClsModule.GpMsgBox(sf.Message, "Search_Clicked");
                }
            });
        }

        /// <summary>
        /// 세부이력 Click 이벤트 
        /// </summary>
        private async void Sper_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Passes the current keys, which are "" and 0 if no lookup or row selection
                    // has set them; Date.Value throws if no date is set, and that is shown in the
                    // message box.
                    await ClsModule.NavigationPushAsync(new MD1080_1(PROC_DATE.Date.Value.ToString("yyyyMMdd"), EQUIP_CD.Text, mDOCNO, mSEQ));
                }
                catch (Exception sf)
                {
                    ClsModule.GpMsgBox(sf.Message, "Sper_Clicked");
                }
            });
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Delete does nothing unless a grid row is selected.
                    await Delete();
                }
                catch (Exception sf)
                {
                    ClsModule.GpMsgBox(sf.Message, "Delete_Clicked");
                }
            });
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // GetHist below still runs when Process returns early for a missing downtime
                    // code or reports NG, so the grid is refreshed either way.
                    await Process();
                    await GetHist();
                    ClsModule.SetFocus(EQUIP_CD);
                }
                catch (Exception sf)
                {
                    ClsModule.GpMsgBox(sf.Message, "Save_Clicked");
                }
            });
        }

        private async void EQUIP_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // Upper-casing makes a typed code match a scanned one; GetEquipInfo writes this
                // upper-cased value back into the field.
                await GetEquipInfo(EQUIP_CD.Text.ToUpper());
                ClsModule.SetFocus(EQUIP_CD);
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "EQUIP_CD_Completed");
            }
        }

        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            // A tap that lands on no row gives a null item, and the keys are left as they were.
            if (e.Item == null)
                return;

            try
            {
                TableData data = e.Item as TableData;

                // mSEQ is converted first, so if the row's SEQ is not numeric the empty catch
                // leaves every key and time unchanged.
                mSEQ = Convert.ToInt32(data.SEQ);
                mDOCNO = data.DOCNO;
                S_TIME.Text = data.DW_S_TIME;
                E_TIME.Text = data.DW_E_TIME;
            }
            catch
            { }
        }

        private void DATE_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(EQUIP_CD);
        }

        private void DWTMCD_SelectionChanged(object sender, EventArgs e)
        {
            ClsModule.SetFocus(EQUIP_CD);
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The handler expects its sender to be the editor whose button was tapped; any
                // other sender throws InvalidCastException, which is shown as a scan error.
                ClsModule.LoadCameraScanner((DevExpress.XamarinForms.Editors.TextEdit)sender);
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "Scan error");
            }
        }

        /// <summary>
        /// Init
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TextEditList.Add(EQUIP_CD);

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the DWTMCD picker with the common codes of group "EQ_DWTMCD"; Process
                // later reads the picked item's CODE.
                await ClsModule.GetCommonData(DWTMCD, "", "EQ_DWTMCD");

                ClsModule.SetFocus(EQUIP_CD);
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "Init");
            }
        }

        private async System.Threading.Tasks.Task GetEquipInfo(string ReaderData)
        {
            try
            {
                string pUrl = "PDA_MD1080_GET_EQUIP";
                string[] pKey = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "EQUIP_CD", "USER_ID", "LANG_SET"};
                // PROC_DATE goes to the server as an eight-digit yyyyMMdd string, the same form
                // GetHist and Process use.
                object[] pVal = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, PROC_DATE.Date.Value.ToString("yyyyMMdd"), ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pUrl, pKey, pVal);

                // The field shows the upper-cased code whether or not the lookup succeeds.
                EQUIP_CD.Text = ReaderData;
               
                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    // A valid data set with no rows still plays OK but clears the previous mould,
                    // start time and record keys, so a save does not send them with this code.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        MOLD_NM.Text = ds.Tables[0].Rows[0]["MOLD_NAME"].ToString();
                        mDOCNO = ds.Tables[0].Rows[0]["DOCNO"].ToString();
                        // SEQ is parsed from text, so a non-numeric value throws into the catch
                        // below after MOLD_NM and mDOCNO have already changed.
                        mSEQ = Convert.ToInt32(ds.Tables[0].Rows[0]["SEQ"].ToString());
                        S_TIME.Text = ds.Tables[0].Rows[0]["DW_S_TIME"].ToString();
                    }
                    else
                    {
                        MOLD_NM.Text = "";
                        mDOCNO = "";
                        mSEQ = 0;
                        S_TIME.Text = "";
                    }
                    ClsModule.GpPlaySound(Sound.OK);
                    
                }
                else
                {
                    // A failed check clears the mould name and keys but leaves S_TIME as it was,
                    // unlike the empty-row case above.
                    MOLD_NM.Text = "";
                    mDOCNO = "";
                    mSEQ = 0;
                    MOLD_NM.Text = "";
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "PDA_MD1080_GET_EQUIP");

            }
        }

        private async System.Threading.Tasks.Task Delete()
        {
            try
            {
                if (TABLE != null && TABLE.SelectedItem != null)
                {
                    TableData data = TABLE.SelectedItem as TableData;

                    string pUrl = "PDA_MD1080_DELETE";
                    string[] pKey = new string[] { "COCD", "PLANT_CD", "REQ_DATE", "REQ_DIV", "SEQ", "DOCNO", "USER_ID", "LANG_SET" };
                    // REQ_DIV is fixed to "R", and the date comes from the selected row's
                    // REQ_DATE, not from the date picker.
                    object[] pVal = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, data.REQ_DATE, "R", data.SEQ, data.DOCNO, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                    DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pUrl, pKey, pVal);

                    // On success the grid is reloaded, so the deleted row disappears and the
                    // selection is cleared.
                    if (ClsModule.GfCheckDataSet(ds) == true)
                    {
                        await GetHist();
                        ClsModule.SetFocus(EQUIP_CD);
                        ClsModule.GpPlaySound(Sound.OK);
                    }
                    else
                    {
                        ClsModule.GpPlaySound(Sound.NG);
                    }
                }
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "PDA_MD1080_DELETE");
            }
        }

        private async System.Threading.Tasks.Task GetHist()
        {
            try
            {
                string pUrl = "PDA_MD1080_GET_HIST";
                string[] pKey = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "EQUIP_CD", "USER_ID", "LANG_SET" };
                object[] pVal = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, PROC_DATE.Date.Value.ToString("yyyyMMdd"), EQUIP_CD.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pUrl, pKey, pVal);

                // If the check fails the grid keeps its previous rows.
                if (ClsModule.GfCheckDataSet(ds,true) == true)
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection means Delete needs a fresh tap, but mDOCNO and mSEQ
                    // keep the values from the last tapped row.
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "PDA_MD1080_GET_HIST");
            }
        }

        private async System.Threading.Tasks.Task Process()
        {
            try
            {
                TELROTRA.Data.CommonData data = DWTMCD.SelectedItem as TELROTRA.Data.CommonData;

                // Both a picked item and visible display text are required; without them the alert
                // is shown and nothing is sent.
                if (data == null || string.IsNullOrEmpty(DWTMCD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "DWTMCD");
                    return;
                }

                string pUrl = "PDA_MD1080_PROCESS";
                string[] pKey = new string[] { "COCD", "PLANT_CD", "PROC_DATE", "DOCNO", "SEQ", "EQUIP_CD", "DWTMCD", "DW_S_TIME", "DW_E_TIME", "USER_ID", "LANG_SET" };
                // Both times are sent empty; the start time comes from the lookup or row, and the
                // end time comes back from this call.
                object[] pVal = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, PROC_DATE.Date.Value.ToString("yyyyMMdd"), mDOCNO, mSEQ, EQUIP_CD.Text, data.CODE, "", "", Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pUrl, pKey, pVal);

                if (ClsModule.GfCheckDataSet(ds) == true)
                {
                    ClsModule.GpPlaySound(Sound.OK);
                   
                    // Reads the first column of the first row as the end time; an empty table
                    // makes Rows[0] throw IndexOutOfRangeException, which ends in the message box
                    // after the OK sound.
                    E_TIME.Text = ds.Tables[0].Rows[0][0].ToString();
                    await GetHist();
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception sf)
            {
                ClsModule.GpMsgBox(sf.Message, "PDA_MD1080_PROCESS");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> list = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                // ToString turns DBNull columns into "", so every TableData field is a non-null
                // string and SEQ is parsed later when a row is tapped.
                TableData dataItem = new TableData
                {
                    REQ_DATE = dr["REQ_DATE"].ToString(),
                    MOLDCD = dr["MOLDCD"].ToString(),
                    MOLD_NAME = dr["MOLD_NAME"].ToString(),
                    DWTMCD = dr["DWTMCD"].ToString(),
                    DW_S_TIME = dr["DW_S_TIME"].ToString(),
                    DW_E_TIME = dr["DW_E_TIME"].ToString(),
                    DOCNO = dr["DOCNO"].ToString(),
                    SEQ = dr["SEQ"].ToString(),
                };

                list.Add(dataItem);
            }

            // A new collection is built on each load and replaces the grid's ItemsSource rather
            // than updating the old one.
            return list;
        }

    }
}
