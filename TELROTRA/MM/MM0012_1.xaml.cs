/*
 * A handheld scanning page for an outgoing order: the code passed to the constructor is sent to
 * PDA_MM0012_GET_BCD_INFO, and the reply decides whether that code fills the order fields or is
 * handled as a lot. Handling a lot runs PDA_MM0012_PROCESS_LOT, and the delete button sends the
 * lot in LOTNO to PDA_MM0012_DELETE_LOT. Both of those calls need ORDERNO and LOTNO to be filled.
 * After a successful call, the page refreshes the "out / barcode" quantity text and the lot grid
 * from the returned rows.
 */
using DevExpress.XamarinForms.DataGrid;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0012_1 : ContentPage
    {
        public MM0012_1(string RECEIVE_CD)
        {
            InitializeComponent();
            InitForm(RECEIVE_CD);
        }

        protected override void OnAppearing()
        {
        }

        protected override void OnDisappearing()
        {
        }

        /// <summary>
        /// Returning true consumes the hardware back press so that it follows the same
        /// ClsModule.BackBtnClick path as the on-screen back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            return true;
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }

        private async void DELETE_Clicked(object sender, EventArgs e)
        {
            // The lot number is read from the LOTNO field when the button is tapped, so a grid tap
            // or a scan must have filled it first.
            await ClsModule.RunIsBusyTaskAsync(async () => 
            {
                await DeleteLot(LOTNO.Text);
            });
        }

        /// <summary>
        /// Copies the tapped row's lot number into LOTNO, which gives DELETE_Clicked its target.
        /// </summary>
        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            if (e.Item == null)
                return;

            try
            {
                var ITEMS = e.Item as TableData;
                LOTNO.Text = ITEMS.LOTNO.ToString();
            }
            catch { }
        }
        #region Init
        /// <summary>
        /// Because this method is async void and is called from the constructor, the constructor
        /// returns before the lookup finishes; the fields are cleared first so that a failed lookup
        /// leaves them blank.
        /// </summary>
        public async void InitForm(string RECEIVE_CD)
        {
            LOTNO.Text = "";
            TOT_QTY.Text = "";
            ITEMCD.Text = "";
            ITEMNM.Text = "";
            ORDERNO.Text = "";
            TITLE.Text = Global_Variable.gsPageTitle;
            WH_TITLE.Text = Global_Variable.gsWhDiv;

            await GET_BCD_INFO(RECEIVE_CD);
        }

        /// <summary>
        /// Classifies a scanned code by the STATUS column in the first row of the last returned
        /// table.
        /// </summary>
        private async Task GET_BCD_INFO(string ReaderData)
        {
            try
            {
                var procedureName = "PDA_MM0012_GET_BCD_INFO";
                var parameters = new[] { "COCD", "PLANT_CD", "BCD", "USER_ID", "LANG_SET" };
                var values = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameters, values);
                // On failure, the value still lands in a field: it goes to ORDERNO if that is
                // empty, otherwise to LOTNO, and the NG sound plays.
                if (ClsModule.GfCheckDataSet(ds))
                {
                   var tableList = GetTableData(ds.Tables[0]);
                    if (tableList != null)
                    {
                        var dr = ds.Tables[ds.Tables.Count - 1].Rows[0];
                        // Any status other than "B" treats the scan as the order, for example
                        // STATUS "R" with OUT_QTY 3 and BCD_QTY 10 shows "3 / 10" and binds the
                        // grid.
                        if (ds.Tables[ds.Tables.Count - 1].Rows[0]["STATUS"].ToString() != "B")
                        {
                            ORDERNO.Text = ReaderData;
                            ITEMCD.Text = dr["ITEMCD"].ToString();
                            ITEMNM.Text = dr["ITEM_NAME"].ToString();
                            TOT_QTY.Text = dr["OUT_QTY"].ToString() + " / " + dr["BCD_QTY"].ToString();
                            // Only status "R" binds the lot grid; other statuses fill just the
                            // header fields and leave any earlier grid content in place.
                            if (ds.Tables[ds.Tables.Count - 1].Rows[0]["STATUS"].ToString() == "R")
                            {
                                TABLE.ItemsSource = tableList;
                                TABLE.SelectedItem = null;
                            }
                        }
                        else
                        {
                            // Status "B" means the scan is a lot for the order already in ORDERNO;
                            // if ORDERNO is still empty, Process rejects it with MSG313.
                            LOTNO.Text = ReaderData;
                            await Process(ReaderData);
                        }
                    }
                }
                else
                {
                    if (ORDERNO.Text.Length == 0)
                        ORDERNO.Text = ReaderData;
                    else
                        LOTNO.Text = ReaderData;

                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0012_GET_BCD_INFO");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                // MSG313 is shown and no call is made unless both the order and the lot are set.
                if (string.IsNullOrEmpty(ORDERNO.Text) || string.IsNullOrEmpty(LOTNO.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }
                var procedureName = "PDA_MM0012_PROCESS_LOT";
                var parameters = new[] { "COCD", "PLANT_CD", "OUTNO", "LOTNO", "USER_ID", "LANG_SET" };
                var values = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ORDERNO.Text, LOTNO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameters, values);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    // The quantity text and the grid rows both come from table 0, so row 0 must
                    // carry OUT_QTY and BCD_QTY alongside the lot columns.
                    TOT_QTY.Text = ds.Tables[0].Rows[0]["OUT_QTY"].ToString() + " / " + ds.Tables[0].Rows[0]["BCD_QTY"].ToString();
                    var tableList = GetTableData(ds.Tables[0]);
                    TABLE.ItemsSource = tableList;
                    TABLE.SelectedItem = null;
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0012_PROCESS_LOT");
            }
        }

        /// <summary>
        /// The parameter shadows the LOTNO entry field, so the check and the call use the passed
        /// value, while ORDERNO.Text is still read from the field.
        /// </summary>
        private async Task DeleteLot(string LOTNO)
        {
            try
            {
                if (string.IsNullOrEmpty(ORDERNO.Text) || string.IsNullOrEmpty(LOTNO))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                var procedureName = "PDA_MM0012_DELETE_LOT";
                var parameters = new[] { "COCD", "PLANT_CD", "OUTNO", "LOTNO", "USER_ID", "LANG_SET" };
                var values = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ORDERNO.Text, LOTNO, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameters, values);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    TOT_QTY.Text = ds.Tables[0].Rows[0]["OUT_QTY"].ToString() + " / " + ds.Tables[0].Rows[0]["BCD_QTY"].ToString();
                    var tableList = GetTableData(ds.Tables[0]);
                    // The grid is rebound only when row 0 reports STATUS "Y"; otherwise only the
                    // quantity text changes.
                    if (tableList != null && ds.Tables[0].Rows[0]["STATUS"].ToString() == "Y")
                    {
                        TABLE.ItemsSource = tableList;
                        TABLE.SelectedItem = null;
                    }
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0012_DELETE_LOT");
            }
        }

        /// <summary>
        /// Builds a new collection with one entry per row, copying LOTNO, QTY and PROD_DATE as
        /// strings; an empty table gives an empty collection.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> returnList = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData currentItem = new TableData()
                {
                    LOTNO = dr["LOTNO"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    PROD_DATE = dr["PROD_DATE"].ToString(),
                };

                returnList.Add(currentItem);
            }

            return returnList;
        }

        /// <summary>
        /// Row model for the lot grid; every value is kept as the string form of the database
        /// column.
        /// </summary>
        public class TableData
        {
            public string LOTNO { get; set; }
            public string QTY { get; set; }
            public string PROD_DATE { get; set; }
        }
        #endregion
    }
}
