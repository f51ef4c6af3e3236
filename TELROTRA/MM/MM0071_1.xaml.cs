/*
 * Xamarin.Forms page that loads orders from a web service call, lists them in TABLE, and passes
 * the selected order number back to the caller through PopupClosedTask. OnAppearing creates a
 * fresh completion source and OnDisappearing completes it with result, so each appearance yields
 * one task. Pressing either back control records the selected ORDERNO before leaving.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0071_1 : ContentPage
    {
        private TaskCompletionSource<string> _taskCompletionSource;
        /// <summary>
        /// Null until OnAppearing runs, so callers should read it after the page has appeared.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        /// <summary>
        /// Stays empty when nothing was selected; once set, it keeps its value across later
        /// appearances.
        /// </summary>
        private string result = string.Empty;

        public MM0071_1()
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
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true marks the hardware back press as handled, so only
            // BackButton_Clicked's path runs.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (TABLE != null && TABLE.SelectedItem != null)
            {
                var clickedItem = TABLE.SelectedItem as TableData;
                string line = clickedItem.ORDERNO;

                // An empty ORDERNO leaves any earlier result unchanged.
                if (!string.IsNullOrEmpty(line))
                {
                    result = line;
                }
            }

            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// 初始化屏幕
        /// </summary>
        public async void InitForm()
        {
            // InitForm is async void and started from the constructor, so errors are shown here
            // rather than passed to a caller.
            try
            {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await GET_ORDER();
            }
            catch (Exception se)
            {
                ClsModule.GpMsgBox(se.Message, "Init");
            }
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <returns></returns>
        private async Task GET_ORDER()
        {
            try
            {
                string strProcID    = "PDA_MM0071_GET_ORDER";
                string[] strArgName = new string[] { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                // Values are matched to strArgName by position, so both arrays must keep the same
                // order.
                Object[] objArgVal  = new Object[] { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strProcID, strArgName, objArgVal, null);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first table is bound, and clearing the selection keeps a stale row
                    // from becoming the result.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    // On failure the list keeps its previous contents.
                    ClsModule.GpPlaySound(Sound.NG);                    
                }             
            }
            catch (Exception se)
            {
                ClsModule.GpMsgBox(se.Message, "PDA_MM0071_GET_ORDER");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            var list = new ObservableCollection<TableData>();

            // Each row becomes one TableData, so an empty table gives an empty list; ToString
            // turns DBNull into an empty string.
            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData()
                {
                    OUT_PLACE           = dr["OUT_PLACE"].ToString(),
                    LINECD              = dr["LINECD"].ToString(),
                    ORD_DATE            = dr["ORD_DATE"].ToString(),
                    ORDERNO             = dr["ORDERNO"].ToString(),                  
                };

                list.Add(data);
            }

            return list;
        }

        public class TableData
        {
            public string OUT_PLACE { get; set; }
            public string LINECD { get; set; }
            public string ORD_DATE { get; set; }
            public string ORDERNO { get; set; }
        }
    }
}
