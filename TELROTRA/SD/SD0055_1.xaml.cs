/*
 * Loads a list of orders through the PDA web service and hands the chosen order number back to
 * whoever awaits PopupClosedTask. The constructor starts InitForm, which sets the titles and
 * awaits GET_ORD. GET_ORD maps the first returned table into TableData rows for TABLE. OnAppearing
 * creates a fresh completion source, and OnDisappearing completes it with result.
 * BackButton_Clicked fills result from the selected row before navigating back, so result stays
 * empty when no row with an order number is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TELROTRA.SD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SD0055_1 : ContentPage
    {
        private TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask => _taskCompletionSource.Task; // 외부에서 결과 받기

        /// <summary>
        /// One row of the order list, with every column kept as a string.
        /// </summary>
        public class TableData
        {
            public string CUST { get; set; }
            public string SEQ { get; set; }
            public string PLAN_DATE { get; set; }
            public string ORDERNO { get; set; }
        }

        /// <summary>
        /// Stays empty unless back is pressed while a row with a non-empty ORDERNO is selected.
        /// </summary>
        private string result = string.Empty;

        /// <summary>
        /// InitForm is async void, so the constructor returns before the order list has loaded.
        /// </summary>
        public SD0055_1()
        {
            InitializeComponent();

            InitForm();
        }
        protected override void OnAppearing()
        {
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            // Each OnAppearing supplies a new source, so each appear and disappear pair completes
            // its own task exactly once.
            _taskCompletionSource.SetResult(result); // 종료 시 결과 전달

        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back button takes the same path as the on-screen one; returning true
            // suppresses the default navigation, so ClsModule.BackBtnClick alone navigates.
            BackButton_Clicked(null, null);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                TableData data = TABLE.SelectedItem as TableData;

                if (!string.IsNullOrEmpty(data.ORDERNO))
                {
                    result = data.ORDERNO;                
                }
            }

            ClsModule.BackBtnClick();
        }

        private  void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        public async void InitForm()
        {
            try
            {
                TITLE.Text = Resx.AppResources.ORDERNO;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await GET_ORD();
            }
            catch (Exception ex)
            {
                // GET_ORD catches its own errors, so this mainly reports failures from setting the
                // titles.
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }


        private async Task GET_ORD()
        {
            try
            {
                string[] spName = new string[]
                {
                    "PDA_SD0055_GET_ORD",
                };

                // Parameter names pair with keyValue by position: COCD gets Cocd, PLANT_CD gets
                // PlantCd, and so on.
                string[] tableName = new string[]
                {
                    "COCD",
                    "PLANT_CD",
                    "USER_ID",
                    "LANG_SET"
                };

                object[] keyValue = new object[]
                {
                    Global_Variable.Cocd,
                    Global_Variable.PlantCd,
                    Global_Variable.gsUserID,
                    Global_Variable.gsLangSet
                };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], tableName, keyValue, null);

                // On success the list is replaced; on failure the previous list stays and only the
                // NG sound plays.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    // With no row selected, pressing back now returns an empty result until the
                    // user picks a row.
                    TABLE.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);

                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0055_GET_ORD");
            }
        }


        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> dataList = new ObservableCollection<TableData>();

            // Values pass through ToString, so a DBNull column becomes an empty string, and a
            // missing column throws into GET_ORD's catch.
            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData
                {
                    CUST = dr["CUST"].ToString(),
                    SEQ = dr["SEQ"].ToString(),
                    PLAN_DATE = dr["PLAN_DATE"].ToString(),
                    ORDERNO = dr["ORDERNO"].ToString()
                };

                dataList.Add(data);
            }

            return dataList;
        }



    }



}
