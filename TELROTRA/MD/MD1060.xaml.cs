/*
 * Runs a handheld page where a location code is entered first and then an equipment code.
 * Completing the equipment code or pressing Save sends both codes, with the global company, plant,
 * user and language settings, to the "PDA_MD1060_PROCESS" web-service procedure. The page then
 * reloads the grid for that location from "PDA_MD1060_GET_LOC_CD". InitForm registers both text
 * edits in TextEditList, so the scan handler and the menu popup can reach them. The "ScanReceived"
 * subscription exists only between OnAppearing and OnDisappearing, and each service result is
 * passed to GfCheckDataSet to choose the OK or NG sound.
 */
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Rg.Plugins.Popup.Services.PopupNavigation;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1060 : ContentPage
    {
        /// <summary>
        /// InitForm fills this list with LOC_CD and then EQUIP_CD, in that order, and it is handed
        /// to ClsModule for scan input and the menu popup.
        /// </summary>
        public List<DevExpress.XamarinForms.Editors.TextEdit> TextEditList = new List<DevExpress.XamarinForms.Editors.TextEdit>();

        public MD1060()
        {
                        
            InitializeComponent();

            // InitForm reads the named XAML controls, so it must run after InitializeComponent.
            InitForm();
        }

        #region 하드웨어 제어
        protected override void OnAppearing()
        {
            // The page subscribes on every appearance and unsubscribes when it disappears, so
            // scans are routed to this page only while it is shown.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(this.TextEditList,arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true stops the default back navigation, so BackButton_Clicked decides what
            // happens instead.
            return true;
        }     
        #endregion

        private void BackButton_Clicked(object sender, System.EventArgs e)
        {
            ClsModule.BackBtnClick();          
        }

        private void Menu_Clicked(object sender, System.EventArgs e)
        {
            ClsModule.MenuPopup(this.TextEditList);
        }

        private async void INIT_Clicked(object sender, System.EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(() =>
            {
                try
                {
                    // Clears the grid and both codes, then puts focus back on LOC_CD for the next
                    // location.
                    TABLE.ItemsSource = null;
                    LOC_CD.Text ="";
                    EQUIP_CD.Text = "";
                    ClsModule.SetFocus(LOC_CD);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Search_Clicked");
                }
            });
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {

            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try 
                { 
                    // Process catches and reports its own exceptions, so GetEquipInfo still runs
                    // and reloads the grid for the same location even when the process call
                    // failed.
                    await Process();
                    await GetEquipInfo(LOC_CD.Text);
                    ClsModule.SetFocus(LOC_CD);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Save_Clicked");
                }
            });
        }

        private async void LOC_Completed(object sender, EventArgs e)
        {
            try
            {
                // Completing the location only loads its grid rows; nothing is processed until an
                // equipment code is completed.
                await GetEquipInfo(LOC_CD.Text);
                ClsModule.SetFocus(EQUIP_CD);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOC_Completed");
            }
        }

        private async void EQUIP_CD_Completed(object sender, EventArgs e)
        {
            try
            {
                // Runs the same steps as Save_Clicked, but without RunIsBusyTaskAsync around them.
                await Process();
                await GetEquipInfo(LOC_CD.Text);
                ClsModule.SetFocus(LOC_CD);                
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "EQUIP_CD_Completed");
            }
        }

        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // A gesture that lands on no row is ignored.
            if (e.Item == null) return;

            try
            {
                ClsModule.SetFocus(LOC_CD);
            }
            catch { }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so any other sender type throws
                // InvalidCastException, which is reported below as "Scan error".
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {

                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }


        #region 메소드
        public void InitForm()
        {
            try 
            { 
                TextEditList.Add(LOC_CD);
                TextEditList.Add(EQUIP_CD);
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                ClsModule.SetFocus(LOC_CD);
            }
            catch (Exception e)
            {
                ClsModule.GpMsgBox(e.Message, "Init");
            }
        }

        async Task GetEquipInfo(string ReaderData)
        {
            try
            {
                // Keys and values are paired by position, so both arrays must keep the same order,
                // with LOC_CD matched to ReaderData.
                string[] key = { "COCD", "PLANT_CD", "LOC_CD", "USER_ID", "LANG_SET"  };
                object[] value = { Global_Variable.Cocd , Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var selectDS = await ClsModule.ExecuteDBWebService_PDA("PDA_MD1060_GET_LOC_CD", key, value);
                // Set after the call, so the field shows the code that was actually queried.
                LOC_CD.Text = ReaderData;

                if (ClsModule.GfCheckDataSet(selectDS))
                {
                    // TABLE is filled only when GfCheckDataSet passes; otherwise it is cleared.
                    TABLE.ItemsSource = GetTableData(selectDS.Tables[0]);
                    TABLE.SelectedItem = null;
                    // Clearing the selection before the sound leaves no row pre-selected in the
                    // reloaded grid.
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.NG);
                }

            }
            catch (Exception add)
            {
                ClsModule.GpMsgBox(add.Message, "PDA_MD1060_GET_LOC_CD");
            }
        }

        async Task Process()
        {
            try
            {
                // The six keys pair by position with the six values, and MOLDCD is filled from
                // EQUIP_CD.Text.
                string[] key = {"COCD", "PLANT_CD", "MOLDCD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, Global_Variable.PlantCd, EQUIP_CD.Text, LOC_CD.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var selectDS = await ClsModule.ExecuteDBWebService_PDA("PDA_MD1060_PROCESS", key, value);

                // Only the check result is used, to pick the sound; the returned rows are not
                // read.
                if (ClsModule.GfCheckDataSet(selectDS))
                {                    
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
                    
            }
            catch (Exception ize)
            {
                ClsModule.GpMsgBox(ize.Message, "PDA_MD1060_PROCESS");
            }
        }

        /// <summary>
        /// Builds one TableData per row, in row order. A missing column makes the indexer throw,
        /// and DBNull values become empty strings through ToString. For example, a 3-row table
        /// gives 3 items, and an empty table gives an empty collection, which still replaces the
        /// grid source.
        /// </summary>
        ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableData = new ObservableCollection<TableData>();
            
            foreach (DataRow row in dt.Rows)
            {

                TableData td = new TableData();

                td.MOLDCD = row["MOLDCD"].ToString();
                td.MOLD_NAME = row["MOLD_NAME"].ToString();
                td.MOLD_NO = row["MOLD_NO"].ToString();
                td.LOC_NAME = row["LOC_NAME"].ToString();
                td.EQUIP_NAME = row["EQUIP_NAME"].ToString();

                tableData.Add(td);
            }
            return tableData;
        }

        /// <summary>
        /// Row type bound to the grid, with one string property per column copied in GetTableData.
        /// </summary>
        public class TableData
        {
            public TableData() { }
            public string MOLDCD { get; set; }
            public string MOLD_NAME { get; set; }
            public string MOLD_NO { get; set; }
            public string LOC_NAME { get; set; }
            public string EQUIP_NAME { get; set; }
        }

        #endregion
    }   
}
