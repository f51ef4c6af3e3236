/*
 * A page that works on the warehouse code and date it is given. The user enters or scans a
 * location, scans lot numbers into the TABLE grid, changes a lot's quantity and confirms the
 * location. Each action calls a named stored procedure through ClsModule.ExecuteDBWebService_PDA
 * with company, plant, the date as yyyyMMdd, warehouse, user and language. It then rebuilds or
 * patches the grid from the returned DataSet and refreshes COUNT. Scans from MessagingCenter go to
 * ClsModule.ScanEditText with TextEditList while the page is visible. Save and confirm both end by
 * reloading the location.
 */
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0084_1 : ContentPage
    {
        /// <summary>
        /// Warehouse code and work date are set once in the constructor and sent with every
        /// procedure call; the date always goes as eight digits, year, month and day.
        /// </summary>
        private string m_whcd;
        private DateTime m_date;

        /// <summary>
        /// InitForm fills this with LOC_CD and then LOTNO, and it is handed to the scan and menu
        /// helpers.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0084_1(string _whcd, DateTime _date)
        {
            InitializeComponent();

            m_whcd = _whcd;
            m_date = _date;

            // This must follow InitializeComponent, because the named controls InitForm uses exist
            // only after the XAML has loaded.
            InitForm();
        }

        protected override void OnAppearing()
        {
            // The subscription is added on each appearance and removed in OnDisappearing, so scans
            // reach this page only while it is on screen.
            MessagingCenter.Subscribe<Object, String>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<Object, String>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);

            // Returning true tells Xamarin.Forms the press is handled, so no default navigation
            // happens and ClsModule.BackBtnClick alone decides what back does.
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

        private async void SAVE_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                // The quantity change is awaited before the location reload. GetLocation then
                // replaces the grid with the server's rows, so the grid shows the quantity as
                // stored.
                await ProcessModifyQty(LOTNO.Text, QTY.Text, "1");
                await GetLocation(LOC_CD.Text);
            });
        }

        private async void CONFIRM_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                await ProcessConfirm(LOC_CD.Text);
            });
        }

        private async void LOC_Completed(object sender, EventArgs e)
        {
            try
            {
                await GetLocation(LOC_CD.Text);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The lot number is sent upper-cased; errors from this handler end up in a message
                // box rather than escaping the async void method.
                await Process(LOTNO.Text.ToUpper());
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // A tap on an area with no row gives a null item.
            if (e.Item == null)
            {
                return;
            }

            try
            {
                // The row's lot and quantity are copied into the edit fields so SAVE can change
                // that lot; any exception in this copy is ignored.
                TableData Item = e.Item as TableData;

                LOTNO.Text = Item.LOTNO.Trim();
                QTY.Text = Item.QTY.Trim();
            }
            catch
            {
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is the TextEdit whose scanner button was tapped, so the scanned text
                // goes back into that same field.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }

        public void InitForm()
        {
            try
            {
                TextEditList.Add(LOC_CD);
                TextEditList.Add(LOTNO);

                // Title texts come from global settings shared across pages rather than from this
                // page's parameters.
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task Process(string lotNo)
        {
            try
            {
                string strProc = "PDA_MM0084_PROCESS_LOTNO";
                string[] strParam = { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] objData = { Global_Variable.Cocd,
                                     Global_Variable.PlantCd,
                                     m_date.ToString("yyyyMMdd"),
                                     m_whcd,
                                     LOC_CD.Text.ToUpper(),
                                     lotNo,
                                     Global_Variable.gsUserID,
                                     Global_Variable.gsLangSet
                                   };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strProc, strParam, objData);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Clears the yellow background that a successful GetLocation sets on the
                    // location field.
                    LOC_CD.BackgroundColor = Color.White;
                    ObservableCollection<TableData> tableData = GetTableData(ds.Tables[0]);

                    bool isCheck = false;
                    ObservableCollection<TableData> table = TABLE.ItemsSource as ObservableCollection<TableData>;
                    if (table == null)
                    {
                        table = new ObservableCollection<TableData>();
                        TABLE.ItemsSource = table;
                    }
                    // Looks for the returned lot, taken from the first row of the last table, in
                    // the grid, comparing case-insensitively through ToUpper.
                    foreach (TableData tblData in table)
                    {
                        if (tblData.LOTNO.ToUpper() == ds.Tables[ds.Tables.Count - 1].Rows[0]["LOTNO"].ToString().ToUpper())
                        {
                            isCheck = true;
                            break;
                        }
                    }
                    if (!isCheck)
                    {
                        // For a lot not yet shown, a grid that has rows is replaced by the whole
                        // first table. For example, a grid with 3 lots and a reply with 4 rows
                        // shows those 4. An empty grid gets only the first returned row inserted.
                        if (table.Count > 0)
                        {
                            TABLE.ItemsSource = tableData;
                        }
                        else
                        { 
                            table.Insert(0, tableData.FirstOrDefault());
                        }
                    }

                    // RefreshData redraws the grid, since in-place changes to the collection may
                    // not show otherwise.
                    TABLE.RefreshData();

                }

                //COUNT
                ObservableCollection<TableData> dtTable = TABLE.ItemsSource as ObservableCollection<TableData>;
                // The count is taken from whatever the grid holds, even when the call was
                // rejected; a null source counts as 0.
                if (dtTable == null)
                {
                    dtTable = new ObservableCollection<TableData>();
                }
                COUNT.Text = string.Format("{0}", dtTable.Count);

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0084_PROCESS_LOTNO");
            }
        }

        private async Task ProcessModifyQty(string lotNo, string qty, string division)
        {
            try
            {
                // The quantity must pass GfCheckInt; otherwise message MSG006 is shown and no call
                // is made.
                if (!ClsModule.GfCheckInt(qty))
                {
                    ClsModule.GpMsgBox("MSG006");
                    return;
                }

                string strProc = "PDA_MM0084_MODIFY_QTY";
                string[] strParam = { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "LOTNO", "QTY", "USER_ID", "LANG_SET" };
                object[] objData = { Global_Variable.Cocd,
                                     Global_Variable.PlantCd,
                                     m_date.ToString("yyyyMMdd"),
                                     m_whcd,
                                     lotNo,
                                     qty,
                                     Global_Variable.gsUserID,
                                     Global_Variable.gsLangSet
                                   };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strProc, strParam, objData);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    ObservableCollection<TableData> table = TABLE.ItemsSource as ObservableCollection<TableData>;
                    if (table == null)
                    {
                        table = new ObservableCollection<TableData>();
                    }
                    // Only the grid row whose lot matches the returned lot is updated in place.
                    // With no match, or no grid data, nothing changes.
                    foreach (TableData tblData in table)
                    {
                        if (tblData.LOTNO.ToUpper() == ds.Tables[ds.Tables.Count - 1].Rows[0]["LOTNO"].ToString().ToUpper())
                        {
                            tblData.QTY = ds.Tables[ds.Tables.Count - 1].Rows[0]["QTY"].ToString().ToUpper();
                            break;
                        }
                    }

                    TABLE.RefreshData();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0084_MODIFY_QTY");
            }
        }

        /// <summary>
        /// Loads every row for the given location and makes it the grid's content, so the grid and
        /// count show the server's view of that location.
        /// </summary>
        private async Task GetLocation(string location)
        {
            try
            {
                string strProc = "PDA_MM0084_GET_LOCATION";
                string[] strParam = { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] objData = { Global_Variable.Cocd,
                                     Global_Variable.PlantCd,
                                     m_date.ToString("yyyyMMdd"),
                                     m_whcd,
                                     location,
                                     Global_Variable.gsUserID,
                                     Global_Variable.gsLangSet
                                   };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strProc, strParam, objData);
                if (ClsModule.GfCheckDataSet(ds, true))
                {
                    // The grid is fully replaced, its selection cleared and both location fields
                    // turned yellow to show a loaded location.
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    LOC_CD.BackgroundColor = Color.Yellow;
                    LOC_NM.BackgroundColor = Color.Yellow;
                }
                //COUNT
                ObservableCollection<TableData> dtTable = TABLE.ItemsSource as ObservableCollection<TableData>;
                if (dtTable == null)
                {
                    dtTable = new ObservableCollection<TableData>();
                }
                COUNT.Text = string.Format("{0}", dtTable.Count);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0084_GET_LOCATION");
            }
        }

        private async Task ProcessConfirm(string LocCd)
        {
            try
            {
                string strProc = "PDA_MM0084_LOC_CONFIRM";
                string[] strParam = { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] objData = { Global_Variable.Cocd,
                                     Global_Variable.PlantCd,
                                     m_date.ToString("yyyyMMdd"),
                                     m_whcd,
                                     LocCd,
                                     Global_Variable.gsUserID,
                                     Global_Variable.gsLangSet
                                   };
                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strProc, strParam, objData);
                if (ClsModule.GfCheckDataSet(ds, true))
                {
                    // After a successful confirm the grid, lot, quantity and count are reset, then
                    // the location is reloaded so the grid shows its state after confirmation.
                    TABLE.ItemsSource = null;
                    LOTNO.Text = "";
                    QTY.Text = "0";
                    COUNT.Text = "0";
                    ClsModule.GpMsgBox("OK", "CHK");
                    await GetLocation(LOC_CD.Text);
                }

            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0084_LOC_CONFIRM");
            }
        }

        /// <summary>
        /// Maps each row's ITEMCD, LOTNO and QTY columns to a TableData through ToString, so a
        /// DBNull value becomes an empty string. An empty table gives an empty collection, and a
        /// missing column throws, which the caller's catch reports.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableData = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData data = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    LOTNO = dr["LOTNO"].ToString(),
                    QTY = dr["QTY"].ToString()
                };

                tableData.Add(data);
            }

            return tableData;
        }
    }
}
