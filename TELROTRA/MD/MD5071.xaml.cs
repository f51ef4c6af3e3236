/*
 * Lists molds for a chosen warehouse. The constructor fills the page titles and the warehouse
 * picker WH_CD. The search button runs GetData under ClsModule's busy wrapper, which checks the
 * warehouse, calls PDA_MD5071_GET_LIST through the web service and binds the first result table to
 * TABLE as TableData rows. Errors at each stage are shown through ClsModule.GpMsgBox instead of
 * being thrown.
 */
using DevExpress.XamarinForms.DataGrid;
using TELROTRA.Data;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD5071 : ContentPage
	{
        /// <summary>
        /// One grid row, with each property filled from the result column of the same name.
        /// </summary>
        public class TableData 
        {
            public string? MOLDCD { get; set; }
            public string? MOLD_NAME { get; set; }
            public string? MOLD_NO { get; set; }
            public string? LOC_NAME { get; set; }
            public string? EQUIP_NAME { get; set; }
        }

        public MD5071 ()
		{
			InitializeComponent ();

            InitForm();
        }
        protected override void OnAppearing()
        {
        }

        protected override void OnDisappearing()
        {
        }

        /// <summary>
        /// Routes the hardware back key through the on-screen back handler; returning true stops
        /// the default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);

            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        private async void Search_Clicked(object sender, EventArgs e)
        {
            // Exceptions are caught inside the lambda, so they appear as a message and do not
            // escape the async void handler.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await GetData();
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Search_Clicked");
                }

                return;
            });
        }

        /// <summary>
        /// The constructor calls this without awaiting it, so the picker may still be loading when
        /// the page first appears.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await ClsModule.GetCommonData(WH_CD, "WH_CD", "A", "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetData()
        {
            try
            {
                CommonData? wh = WH_CD.SelectedItem as CommonData;
                // A selected item and non-empty display text are both required; otherwise message
                // MSG226 is shown and no query is sent.
                if (wh == null || String.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string sProc = "PDA_MD5071_GET_LIST";
                //입력항목 배열 선언(파라미터 배열 선언)
                string[] sPara = { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };

                // Values pair with sPara by position, so both arrays must keep the same order and
                // length.
                object[] objParam = { Global_Variable.Cocd, Global_Variable.PlantCd, wh.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet? ds = await ClsModule.ExecuteDBWebService_PDA(sProc, sPara, objParam, null);
                // Only a dataset that passes GfCheckDataSet replaces the grid contents; otherwise
                // the previous rows stay.
                if (ClsModule.GfCheckDataSet(ds, true))
                {
                    TABLE.ItemsSource = GetTableData(ds!.Tables[0]);
                    // Clears any selection left from the earlier result.
                    TABLE.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MD1050_GET_LIST");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> list = new ObservableCollection<TableData>();

            // A DBNull value becomes an empty string through ToString, and a missing column throws
            // into GetData's catch.
            foreach (DataRow dr in dt.Rows)
            {
                TableData td = new TableData
                {
                    MOLDCD = dr["MOLDCD"].ToString(),
                    MOLD_NAME = dr["MOLD_NAME"].ToString(),
                    MOLD_NO = dr["MOLD_NO"].ToString(),
                    LOC_NAME = dr["LOC_NAME"].ToString(),
                    EQUIP_NAME = dr["EQUIP_NAME"].ToString(),
                };

                list.Add(td);
            }

            return list;
        }
    }
}
