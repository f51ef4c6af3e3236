/*
 * Lets the user pick a warehouse and view its stock in a table. The constructor fills the WH_CD
 * picker from common data. Pressing OK sends the chosen code, with the company, plant, user and
 * language globals, to the PDA_MM5070_GET_STOCK procedure through the web service. Each returned
 * row becomes a TableData item, and a sound signals whether any data came back.
 */
using System;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;
using System.Collections.ObjectModel;
using TELROTRA.Data;
using System.Threading.Tasks;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM5070 : ContentPage
    {
        public MM5070()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the warehouse list is
            // loaded; its errors are shown as a message box, not thrown.
            InitForm();
        }

        protected override void OnAppearing()
        {

        }

        protected override void OnDisappearing()
        {
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true stops the platform's default back navigation, leaving it to
            // ClsModule.BackBtnClick.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup();
        }

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // Any exception from Process is shown with the "OK_Clicked" caption instead of
            // escaping the async void handler.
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

        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;

                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // gsWhDiv is used both as the visible title and as the lookup argument for the
                // picker's items.
                await ClsModule.GetCommonData(WH_CD, "WH_CD", Global_Variable.gsWhDiv, "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task Process()
        {
            try
            {
                CommonData NEW_WH_CD = WH_CD.SelectedItem as CommonData;

                // Both a selected item and non-empty display text are required; otherwise MSG226
                // is shown and the current table stays as it is.
                if (NEW_WH_CD == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                string sProcedureName = "PDA_MM5070_GET_STOCK";
                string[] sParamName = { "COCD", "PLANT_CD", "WH_CD", "USER_ID", "LANG_SET" };
                // Values are positional and must stay in the same order as sParamName.
                object[] sParamData = { Global_Variable.Cocd, Global_Variable.PlantCd, NEW_WH_CD.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProcedureName, sParamName, sParamData);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection stops a row from the earlier result staying
                    // highlighted.
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // A failed check empties the table rather than keeping the last warehouse's
                    // rows.
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5070_GET_STOCK");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableData = new ObservableCollection<TableData>();

            // Each column is read by name and converted with ToString, so a DBNull value becomes
            // an empty string.
            foreach (DataRow dr in dt.Rows)
            {
                TableData item = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    LOC = dr["LOC"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString()
                };

                tableData.Add(item);
            }

            return tableData;
        }

        public class TableData
        {
            public string ITEMCD { get; set; }
            public string QTY { get; set; }
            public string LOC { get; set; }
            public string ITEM_NAME { get; set; }
        }

    }
}
