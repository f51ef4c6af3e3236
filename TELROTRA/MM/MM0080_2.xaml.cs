/*
 * Shows the storage locations for the warehouse code passed to the constructor, loaded from a
 * stored procedure through a database web service, and hands the chosen location code back to the
 * caller. The caller awaits PopupClosedTask. OnAppearing creates its completion source and
 * OnDisappearing completes it with result. Result is set only when the back action runs while a
 * row with a non-empty code is selected; otherwise the task yields an empty string.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BarcodeScanner.Mobile;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data;
using System.Numerics;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.UI.Views;

using Device = Xamarin.Forms.Device;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0080_2 : ContentPage
    {

        string m_whcd;
        /// <summary>
        /// Stays null until OnAppearing runs, so reading PopupClosedTask before the page first
        /// appears throws a NullReferenceException.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        string result = string.Empty;
        public MM0080_2(string _whcd)
        {
            InitializeComponent();
            m_whcd = _whcd;
            InitForm();
        }

        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        
        protected override void OnDisappearing()
        {
            // A completed source cannot be set again, so each disappearance needs a fresh source
            // created by OnAppearing.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true cancels the default back navigation, so the selected code is captured
            // before the page closes.
            return true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData item = TABLE.SelectedItem as TableData;
                if(!String.IsNullOrEmpty(item.LOC_CD))
                {
                    // For example, with no row selected, result stays empty and the caller
                    // receives an empty string.
                    result = item.LOC_CD;
                }
            }

            ClsModule.BackBtnClick();
        }
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Resx.AppResources.LOCATION;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // InitForm is async void and is started from the constructor, so the list fills
                // after construction returns.
                await GetLOC_CD();
            }

            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
                
            }
        }

        private async Task GetLOC_CD()
        {
            try
            {

                string SP = "PDA_MM0080_GET_LOC_LIST";
                string[] ParaName_Arr = new string[] { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                object[] ParaValue_Arr = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, m_whcd, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(SP, ParaName_Arr, ParaValue_Arr, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The list is replaced only when the check passes; otherwise the existing
                    // ItemsSource is left unchanged.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection means a back press straight after loading returns no
                    // code.
                    TABLE.SelectedItem = null;
                }

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_GET_LOC_LIST");
                
            }
        }

        public class TableData
        {
            public string LOC_CD { set; get; }
            public string LOC_NM { set; get; }
        }

        ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> data = new ObservableCollection<TableData>();
            foreach (DataRow row in dt.Rows)
            {
                TableData ItemData = new TableData
                {
                    LOC_CD = row["LOC_CD"].ToString(),
                    LOC_NM = row["LOC_NM"].ToString()
                };
                data.Add(ItemData);
            }
            return data;
        }
    }
}
