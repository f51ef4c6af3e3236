/*
 * A data-entry page for one warehouse check session, identified by warehouse code, date and
 * sequence. Lot numbers and location codes arrive from hardware scans, typed entry, the camera
 * scanner or pick popups, and are sent to stored procedures through
 * ClsModule.ExecuteDBWebService_PDA. The results fill the TABLE grid, the COUNT label and the
 * TOT_QTY total. GetLocation reloads the grid for a location, Process posts one lot and either
 * reloads or merges the returned row into the grid, and ProcessModifyQty changes one row's
 * quantity in place. The static MM0080.m_IsLocation flag decides whether the location is typed and
 * scanned, or picked from a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0080_1 : ContentPage
    {
        /// <summary>
        /// Warehouse code, check date and sequence are fixed by the constructor and sent with every
        /// procedure call; the date always goes out as yyyyMMdd text.
        /// </summary>
        private string m_whcd;
        private DateTime m_date;
        private string m_seq;
        /// <summary>
        /// Editors that can receive a hardware scan, filled by InitForm; it is also handed to the
        /// menu popup.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0080_1(string _whcd, DateTime _date, string _seq)
        {
            // Runs first so that the named controls exist before InitForm sets them.
            InitializeComponent();

            m_whcd = _whcd;
            m_date = _date;
            m_seq = _seq;

            InitForm();
        }

        protected override void OnAppearing()
        {
            // The handler is added here and removed in OnDisappearing, so it is only active while
            // this page is showing.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                string result = arg.ToUpper();

                // A focused editor in TextEditList always takes the scan; otherwise, in location
                // mode, up to 10 characters goes to LOC_CD, and any other text goes to LOTNO.
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    // Takes the first focused editor, in list order: LOC_CD before LOTNO in
                    // location mode.
                    var focus = TextEditList.Where(x => x.IsFocused).FirstOrDefault();

                    if (focus != null)
                    {
                        focus.Text = result;
                        focus.SelectAll();
                    }
                }
                else if (MM0080.m_IsLocation && result.Length <= 10)
                {
                    LOC_CD.Text = result;
                    LOC_CD.SelectAll();
                }
                else
                {
                    LOTNO.Text = result;
                    LOTNO.SelectAll();
                }

                // Called after every branch, whichever editor received the text.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true marks the back press as handled, so navigation is left to
            // ClsModule.BackBtnClick instead of the default page pop.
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
            // Runs as one busy task; the grid is reloaded from LOC_CD after the update, even when
            // ProcessModifyQty returns early on a non-integer quantity.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                await ProcessModifyQty(LOTNO.Text, QTY.Text, "1");

                await GetLocation(LOC_CD.Text);
            });
        }

        private async void Barcode_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    MM0080_3 popup = new MM0080_3();
                    await ClsModule.NavigationPushAsync(popup);

                    // Waits until the popup closes; an empty or null result leaves the form
                    // unchanged.
                    string result = await popup.PopupClosedTask;

                    if (!string.IsNullOrEmpty(result))
                    {
                        LOTNO.Text = result.ToUpper();

                        // Unlike typed entry, the popup result is only upper-cased and does not
                        // pass through GetConvertBarcode.
                        await Process(LOTNO.Text);

                        ClsModule.SetFocus(LOTNO);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, $"{nameof(Barcode_Clicked)}");
                }
            });
        }

        private async void LOC_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // The location popup is scoped to this page's warehouse code.
                    MM0080_2 popup = new MM0080_2(m_whcd);
                    await ClsModule.NavigationPushAsync(popup);

                    string result = await popup.PopupClosedTask;

                    if (!string.IsNullOrEmpty(result))
                    {
                        LOC_CD.Text = result.ToUpper();

                        await GetLocation(LOC_CD.Text);
                    }
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, $"{nameof(LOC_Clicked)}");
                }
            });
        }

        private async void LOC_Completed(object sender, EventArgs e)
        {
            try
            {
                // Typed location entry is not wrapped in RunIsBusyTaskAsync, unlike the popup
                // paths.
                await GetLocation(LOC_CD.Text);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, $"{nameof(LOC_Completed)}");
            }
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The converted value is written back before Process, so the editor shows exactly
                // the lot number that is sent.
                var lotStr = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = lotStr;

                await Process(lotStr);

                // Focus returns to LOTNO so that the next lot can be entered right away.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, $"{nameof(LOTNO_Completed)}");
            }
        }

        private void TABLE_Selected(object sender, DataGridGestureEventArgs e)
        {
            // A tap with no row is ignored.
            if (e.Item == null) return;

            try
            {
                var table = e.Item as TableData;

                // Copies the tapped row into the editors so that SAVE can change its quantity; any
                // exception here, such as a non-TableData item, is swallowed.
                LOTNO.Text = table.LOTNO.Trim();
                QTY.Text = table.QTY.Trim();
            }
            catch { }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a TextEdit; a failed cast is reported as a scan error.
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
                // Without location mode, LOC_CD is read-only and is set only through the LOC_BTN
                // popup, so only LOTNO takes scans.
                if (!MM0080.m_IsLocation)
                {
                    LOC_BTN.IsEnabled = true;
                    LOC_CD.IsReadOnly = true;
                    TextEditList.Add(LOTNO);
                }
                else
                {
                    // In location mode the location is typed or scanned; it starts empty and the
                    // popup button is disabled.
                    LOC_CD.Text = "";
                    LOC_BTN.IsEnabled = false;
                    TextEditList.Add(LOC_CD);
                    TextEditList.Add(LOTNO);
                }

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
                // The lot is posted against the location currently in LOC_CD, not a value passed
                // in.
                string prcName = "PDA_MM0080_PROCESS_LOTNO";
                string[] parmName = new string[] { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "CHK_SEQ", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] parmValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, m_date.ToString("yyyyMMdd"), m_whcd, m_seq, LOC_CD.Text.ToUpper(), lotNo, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var dsView = await ClsModule.ExecuteDBWebService_PDA(prcName, parmName, parmValue, null);

                // Reset before the result check; only the GetLocation branch sets it again.
                TOT_QTY.Text = "0";

                if (ClsModule.GfCheckDataSet(dsView))
                {
                    LOC_CD.BackgroundColor = Color.White;
                    var tables = GetTableData(dsView.Tables[0]);

                    // A "Y" flag in the first row of the first table means a full reload from the
                    // server for the current location.
                    if (dsView.Tables[0].Rows[0]["PK_YN"].ToString() == "Y")
                    {
                        await GetLocation(LOC_CD.Text);
                    }
                    else
                    {
                        bool check = false;
                        // A null ItemsSource becomes an empty collection, so the loop is skipped
                        // and the count check below replaces the source.
                        var dataList = TABLE.ItemsSource as ObservableCollection<TableData>;

                        if (dataList == null)
                            dataList = new ObservableCollection<TableData>();

                        foreach (var item in dataList)
                        {
                            // The matched lot comes from the first row of the last returned table,
                            // compared case-insensitively: a grid row "L001" matches a returned
                            // "l001".
                            if (item.LOTNO.ToUpper() == dsView.Tables[dsView.Tables.Count - 1].Rows[0]["LOTNO"].ToString().ToUpper())
                            {
                                check = true;
                                // An already-listed lot only has its quantity copied into the QTY
                                // editor; the grid row itself is not changed here.
                                QTY.Text = dsView.Tables[dsView.Tables.Count - 1].Rows[0]["QTY"].ToString();
                                break;
                            }
                        }

                        if (!check)
                        {
                            if (dataList.Count == 0)
                            {
                                // An empty grid takes the whole first returned table as its
                                // source.
                                TABLE.ItemsSource = tables;
                            }
                            else
                            {
                                // Otherwise only the first row of the first table is added, at the
                                // top of the grid.
                                dataList.Insert(0, tables.FirstOrDefault());
                                QTY.Text = dsView.Tables[dsView.Tables.Count - 1].Rows[0]["QTY"].ToString();
                            }
                        }

                        TABLE.RefreshData();
                    }

                    // COUNT shows the number of rows in the returned first table, which can differ
                    // from the number of grid rows after a merge.
                    COUNT.Text = string.Format("{0}", tables.Count);

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_PROCESS_LOTNO");
                ClsModule.GpPlaySound(Sound.NG);
            }
        }

        private async Task ProcessModifyQty(string lotNo, string qty, string division)
        {
            try
            {
                // A quantity that fails ClsModule.GfCheckInt stops here with message MSG006,
                // before any server call.
                if (!ClsModule.GfCheckInt(qty))
                {
                    ClsModule.GpMsgBox("MSG006");
                    return;
                }

                string prcName = "PDA_MM0080_MODIFY_QTY";
                string[] parmName = new string[] { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "CHK_SEQ", "LOTNO", "QTY", "USER_ID", "LANG_SET" };
                object[] parmValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, m_date.ToString("yyyyMMdd"), m_whcd, m_seq, lotNo, qty, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var dsView = await ClsModule.ExecuteDBWebService_PDA(prcName, parmName, parmValue, null);

                if (ClsModule.GfCheckDataSet(dsView))
                {
                    var dataList = TABLE.ItemsSource as ObservableCollection<TableData>;

                    if (dataList == null)
                        dataList = new ObservableCollection<TableData>();

                    foreach (var item in dataList)
                    {
                        // Only the first grid row whose lot number matches the first returned row,
                        // ignoring case, is updated.
                        if (item.LOTNO.ToUpper() == dsView.Tables[0].Rows[0]["LOTNO"].ToString().ToUpper())
                        {
                            item.QTY = dsView.Tables[0].Rows[0]["QTY"].ToString().ToUpper();
                            break;
                        }
                    }

                    // Redraws the grid so that the changed QTY is shown.
                    TABLE.RefreshData();
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_MODIFY_QTY");
            }
        }

        private async Task GetLocation(string location)
        {
            try
            {
                string prcName = "PDA_MM0080_GET_LOCATION";
                string[] parmName = new string[] { "COCD", "PLANT_CD", "S_DATE", "WH_CD", "LOC_CD", "CHK_SEQ", "USER_ID", "LANG_SET" };
                object[] parmValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, m_date.ToString("yyyyMMdd"), m_whcd, location, m_seq, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                var dsView = await ClsModule.ExecuteDBWebService_PDA(prcName, parmName, parmValue, null);

                // The grid and the total are cleared before the result is checked, so a failed
                // lookup leaves an empty grid and a total of "0".
                TABLE.ItemsSource = null;
                TOT_QTY.Text = "0";

                if (ClsModule.GfCheckDataSet(dsView))
                {
                    TABLE.ItemsSource = GetTableData(dsView.Tables[0]);
                    TABLE.SelectedItem = null;

                    // A "Y" STATUS marks the location in yellow; any other value turns it back to
                    // white.
                    if (dsView.Tables[0].Rows[0]["STATUS"].ToString() == "Y")
                    {
                        LOC_CD.BackgroundColor = Color.Yellow;
                    }
                    else
                    {
                        LOC_CD.BackgroundColor = Color.White;
                    }

                    TOT_QTY.Text = dsView.Tables[0].Rows[0]["TOT_QTY"].ToString();

                    // On success focus moves to LOTNO for lot entry; on failure it stays on LOC_CD
                    // so the location can be retried.
                    ClsModule.SetFocus(LOTNO);
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.SetFocus(LOC_CD);
                }

                var dataList = TABLE.ItemsSource as ObservableCollection<TableData>;

                if (dataList == null)
                    dataList = new ObservableCollection<TableData>();

                // Counts the rows now in the grid, giving 0 when the lookup failed.
                COUNT.Text = string.Format("{0}", dataList.Count);
            }
            catch (Exception ex)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_GET_LOCATION");
            }
        }

        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Maps each row's five named columns to strings, in row order; an empty table gives an
            // empty collection, and a missing column makes the DataRow indexer throw.
            ObservableCollection<TableData> tables = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData tableData = new TableData
                {
                    ITEMCD = dr["ITEMCD"].ToString(),
                    LOTNO = dr["LOTNO"].ToString(),
                    QTY = dr["QTY"].ToString(),
                    M_PALLETNO = dr["M_PALLETNO"].ToString(),
                    B_PALLETNO = dr["B_PALLETNO"].ToString()
                };

                tables.Add(tableData);
            }
            return tables;
        }
    }
}
