/*
 * Drives a handheld page where lot numbers typed, picked or scanned into LOTNO are sent to stored
 * procedures through ClsModule.ExecuteDBWebService_PDA, and the results fill a grid and three
 * header labels. On construction, InitForm registers LOTNO as the scan target and loads the
 * current list with GetSP. Completing LOTNO runs Process, which adds the returned lot to the top
 * of the grid if it is not already shown. Delete sends LOTNO's text to the delete procedure and
 * then reloads everything through GetSP. Every call reports exceptions through ClsModule.GpMsgBox.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0060 : ContentPage
    {
        /// <summary>
        /// Editors that scan input and the menu popup act on, handed to ClsModule; InitForm adds
        /// only LOTNO.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public MM0060()
        {
            InitializeComponent();

            InitForm();
        }

        protected override void OnAppearing()
        {
            // Subscribed here and removed in OnDisappearing, so "ScanReceived" messages reach this
            // page only while it is shown.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) => {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // Sends the hardware back key through the same ClsModule.BackBtnClick path as the
            // on-screen button; returning true marks the press as handled, so Xamarin.Forms skips
            // its own back navigation.
            BackButton_Clicked(null, null);
            return true;
        }

        #region Event Handlers
        // 뒤로가기
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        // 메뉴 버튼
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        // 생산LOT
        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The text is upper-cased first, and Process writes that value back into LOTNO;
                // focus then returns to LOTNO for the next entry.
                await Process(LOTNO.Text.ToUpper());
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }

        // 명찰 출력
        private async void Kanban_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await ClsModule.NavigationPushAsync(new MM0060_1());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Kanban_Clicked");
                }
            });
        }

        // 삭제
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                await Delete();
            });
        }

        // 테이블 선택
        private void TABLE_Selected(object sender, DevExpress.XamarinForms.DataGrid.DataGridGestureEventArgs e)
        {
            // A tap that lands on no row gives a null item, so nothing is copied.
            if (e.Item == null)
            {
                return;
            }

            try
            {
                TableData t = e.Item as TableData;
                // Putting the row's lot into LOTNO is what lets Delete act on a row picked from
                // the grid.
                LOTNO.Text = t.LOTNO.Trim();
            }
            catch
            {
            }
        }

        // Scanner
        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so this handler only works when attached to a
                // TextEdit.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion

        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOTNO);
                // Shows zero until GetSP replaces it with the grid's row count.
                COUNT.Text = "0";
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // [MM0060_1] 라벨 일괄발행 버튼은 이동 공장일 경우에만 사용
                if (Global_Variable.gsWhDiv == "M") { KANBAN.IsEnabled = true; }
                else { KANBAN.IsEnabled = false; }

                // InitForm is async void and runs from the constructor, so the constructor returns
                // before this load finishes.
                await GetSP();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GetSP()
        {
            try
            {
                string spName = "PDA_MM0060_GET_SP";
                string[] cols = new string[] { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                object[] vals = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName, cols, vals);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The first table's rows become the grid, replacing any list already shown.
                    ObservableCollection<TableData> data = GetTableData(ds.Tables[0]);

                    TABLE.ItemsSource = data;
                    TABLE.SelectedItem = null;

                    // The header values come from the first row of the last table. With two
                    // tables, table 0 fills the grid and table 1 fills LOT, WORKER and TOT_QTY;
                    // with one table, both come from the same table. An empty last table makes
                    // Rows[0] throw, which the catch below reports.
                    LOT.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["PROD_LOT"].ToString();
                    WORKER.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["WORKER"].ToString();
                    TOT_QTY.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["TOT_QTY"].ToString();

                    COUNT.Text = data.Count.ToString();

                    ClsModule.GpPlaySound(Sound.OK);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0060_GET_SP");
            }
        }

        private async Task Delete()
        {
            try
            {
                // With an empty LOTNO, only message MSG313 is shown and no procedure is called.
                if (string.IsNullOrEmpty(LOTNO.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                string spName = "PDA_MM0060_DELETE";
                string[] cols = new string[] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] vals = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, LOTNO.Text, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName, cols, vals);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // After a delete, the whole list is reloaded instead of removing the row
                    // locally, so the grid, count and header match the server.
                    await GetSP();
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0060_DELETE");
            }
        }

        private async Task Process(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                string spName = "PDA_MM0060_PROCESS";
                string[] cols = new string[] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                object[] vals = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName, cols, vals);
                if (ClsModule.GfCheckDataSet(ds))
                {
                    bool isExists = false;
                    ObservableCollection<TableData> data = GetTableData(ds.Tables[0]);
                    // The grid's source is null before the first load, or if it holds another
                    // type; an empty collection stands in, so the duplicate check finds nothing.
                    ObservableCollection<TableData> oldData = TABLE.ItemsSource as ObservableCollection<TableData>;
                    if (oldData == null)
                    {
                        oldData = new ObservableCollection<TableData>();
                    }

                    foreach (TableData table in oldData)
                    {
                        // Duplicates are found by comparing lot numbers without regard to case,
                        // against the first row of the returned table only.
                        if (table.LOTNO.ToUpper() == ds.Tables[0].Rows[0]["LOTNO"].ToString().ToUpper())
                        {
                            isExists = true;
                            break;
                        }
                    }

                    if (!isExists)
                    {
                        // An empty grid takes the whole result as its source. Otherwise, only the
                        // first returned row is inserted at index 0. For example, with grid A,B,
                        // scanning C gives C,A,B and a count of 3; scanning A again leaves the
                        // rows as they are.
                        if (oldData.Count == 0)
                        { TABLE.ItemsSource = data; oldData = data; }
                        else
                        { oldData.Insert(0, data.FirstOrDefault()); }
                    }

                    // The header labels are updated even when the lot was already listed.
                    LOT.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["PROD_LOT"].ToString();
                    WORKER.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["WORKER"].ToString();
                    TOT_QTY.Text = ds.Tables[ds.Tables.Count - 1].Rows[0]["TOT_QTY"].ToString();
                    // oldData was re-pointed to the new source when the grid was empty, so this
                    // count always reflects what the grid shows.
                    COUNT.Text = oldData.Count.ToString();

                    // Asks the grid to re-read its source after the in-place insert, and clears
                    // any selection.
                    TABLE.RefreshData();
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
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0060_PROCESS");
            }
        }

        /// <summary>
        /// Builds one TableData per row, converting each column with ToString, so DBNull values
        /// become empty strings. A table with no rows yields an empty collection, and a missing
        /// column throws into the caller's catch.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableList = new ObservableCollection<TableData>();
            foreach (DataRow r in dt.Rows)
            {
                TableData table = new TableData
                {
                    LOTNO = r["LOTNO"].ToString(),
                    QTY = r["QTY"].ToString(),
                    ITEMCD = r["ITEMCD"].ToString(),
                    ITEM_NAME = r["ITEM_NAME"].ToString(),
                    PROD_DATE = r["PROD_DATE"].ToString(),
                };

                tableList.Add(table);
            }

            return tableList;
        }
    }
}
