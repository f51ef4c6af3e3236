/*
 * Queries receive records for a chosen date range and lists them in a table on this page. The OK
 * button runs Process inside ClsModule's busy-task wrapper. Process sends company, plant, the two
 * picker dates, user and language to a stored procedure through the PDA web service. If the
 * returned DataSet passes ClsModule's check, GetTableData turns its first table into bindable rows
 * and an OK sound plays. Otherwise the table is emptied and an NG sound plays. InitForm fills the
 * titles from global state when the page is built.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM5020 : ContentPage
    {
        public MM5020()
        {
            InitializeComponent();

            InitForm();
        }

        /// <summary>
        /// Row model bound to TABLE; every column is kept as text, so quantities are shown exactly
        /// as the service's ToString produces them.
        /// </summary>
        public class TableData
        {
            public string VEND_NAME { get; set; }
            public string ITEM_NAME { get; set; }
            public string QTY { get; set; }
            public string OK_QTY { get; set; }
            public string NG_QTY { get; set; }
            public string RECEIVE_CD { get; set; }
        }

        #region PAGE EVENT
        protected override void OnAppearing()
        {

        }

        protected override void OnDisappearing()
        {

        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back key goes through the same handler as the on-screen button, and
            // returning true stops the platform's default back navigation.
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

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The catch keeps errors from Process inside this async void handler and shows them as
            // a message box instead.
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

        #endregion PAGE EVENT

        #region FUNCTION
        public void InitForm()
        {
            try
            {
                // Top Title고정
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        // 화물조회
        private async Task Process()
        {
            try
            {
                string sProcName = "PDA_MM5020_GET_RECEIVE";
                // Names and values are matched by position, so both arrays must keep the same
                // order; each date is sent as an eight-digit yyyyMMdd string.
                string[] sParm = { "COCD",  "PLANT_CD", "FROM_DATE", "TO_DATE", "USER_ID", "LANG_SET" };
                object[] oParmValue = {
                                        Global_Variable.Cocd,
                                        Global_Variable.PlantCd,
                                        S_DATE.Date.Value.ToString("yyyyMMdd"),
                                        E_DATE.Date.Value.ToString("yyyyMMdd"),
                                        Global_Variable.gsUserID,
                                        Global_Variable.gsLangSet
                                      };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(sProcName, sParm, oParmValue, null);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    //테이블 데이터 SET 
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // Clearing the selection keeps a row picked in an earlier result from staying
                    // highlighted in the new list.
                    TABLE.SelectedItem = null;

                    //사운드 효과
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // Clearing the source makes sure results from an earlier query don't stay on
                    // screen after a failed one.
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5020_GET_RECEIVE");
            }
        }
        #endregion FUNCTION

        #region Table
        private System.Collections.ObjectModel.ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            System.Collections.ObjectModel.ObservableCollection<TableData> rGetTableData = new System.Collections.ObjectModel.ObservableCollection<TableData>();

            // Each DataRow becomes one TableData; a DBNull cell becomes an empty string, and an
            // empty table gives an empty collection.
            foreach (DataRow dr in dt.Rows)
            {
                TableData td = new TableData
                {
                    VEND_NAME = dr["VEND_NAME"].ToString(),
                    ITEM_NAME = dr["ITEM_NAME"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    OK_QTY = dr["OK_QTY"].ToString(),
                    NG_QTY = dr["NG_QTY"].ToString(),
                    RECEIVE_CD = dr["RECEIVE_CD"].ToString()
                };

                rGetTableData.Add(td);
            }
            return rGetTableData;
        }
        #endregion Table
    }
}
