/*
 * Runs a stock-return screen keyed by lot number. While the page is visible, scanned text arrives
 * through MessagingCenter and is written into the focused editor, or into the location or lot
 * field depending on its length. Completing the lot field calls a stored procedure that fills item
 * code, name and quantity. The OK button checks three picker selections, sends the return through
 * a second procedure, then reloads the lot details and plays a result sound. Picking a warehouse
 * reloads the location list, and InitForm, started from the constructor, registers the editors and
 * fills both warehouse pickers.
 */
using System;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TELROTRA.MM
{
    public partial class MM0050_2 : ContentPage
    {
        /// <summary>
        /// Editors that a scan may fill: the scan handler looks for a focused one here, and the
        /// same list is passed to the menu popup; entries are added in InitForm.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();      // Control list

        public MM0050_2()
        {
            InitializeComponent();

            // InitForm is async void, so the constructor returns before the warehouse lists have
            // loaded.
            InitForm();
        }
        protected override void OnAppearing()
        {
            // The subscription exists only between OnAppearing and the matching Unsubscribe in
            // OnDisappearing, so scans reach this page only while it is shown.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                // The scan is uppercased once here, so every field it lands in receives uppercase
                // text.
                var ReaderData = arg.ToUpper();

                // Kiem tra xem co Control nao dang focus khong
                if (TextEditList.Where(x => x.IsFocused).Count() > 0)
                {
                    // A focused editor takes the scan in place of its old text, and selecting all
                    // lets the next scan or keystroke overwrite it.
                    var item = TextEditList.FirstOrDefault(x => x.IsFocused);
                    if (item != null)
                    {
                        item.Text = ReaderData;
                        item.SelectAll();
                    }
                }
                else
                {
                    // Load data cho Control duoc Enter va Setfocus
                    if (ReaderData.Length <= 10)
                    {
                        // With nothing focused, length picks the target: an 8-character scan goes
                        // to M_LOC_CD, a 12-character one to LOTNO, and exactly 10 characters
                        // still counts as a location.
                        M_LOC_CD.Text = ReaderData;
                        M_LOC_CD.SelectAll();
                    }
                    else
                    {
                        LOTNO.Text = ReaderData;
                        LOTNO.SelectAll();
                    }
                }

                // An Enter key press is sent through the platform service after either branch.
                Global_Variable.DroidSvr.EnterKeyboard();
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back key reuses the toolbar handler, and returning true stops the
            // default navigation so ClsModule.BackBtnClick alone decides what happens.
            BackButton_Clicked(null, null);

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

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    // Exceptions are caught inside the busy wrapper and shown with the title
                    // OK_Clicked; ProcessReturn writes this uppercased text back into LOTNO.
                    await ProcessReturn(LOTNO.Text.ToUpper());
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "OK_Clicked");
                }
            });
        }

        private void M_LOC_CD_Completed(object sender, EventArgs e)
        {
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // Looks up the lot's item details, then puts focus back on LOTNO for the next
                // entry.
                await GetLOTNO_INFO(LOTNO.Text.ToUpper());
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }
        private async void WH_CD_SelectionChanged(object sender, EventArgs e)
        {
            // Item select null -> thong bao loi
            CommonData select = WH_CD.SelectedItem as CommonData;

            // A missing selection or blank display text shows MSG226 and leaves the current LOC
            // list as it was.
            if (select == null || string.IsNullOrEmpty(WH_CD.DisplayText))
            {
                ClsModule.GpMsgBox("MSG226");
                return;
            }

            // Lay du lieu loc
            await ClsModule.GetCommonData(LOC, "LOC_CD", select.CODE, "", "");
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to TextEdit, so a different control type falls into the catch
                // with the title Scan error.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        public async void InitForm()
        {
            try
            {
                // TextEdit list audo
                TextEditList.Add(LOTNO);
                TextEditList.Add(M_LOC_CD);

                // Title
                TITLE.Text = Resx.AppResources.RETURN_MATERIAL;
                // Shows the current warehouse division, the same value that filters the RET_WH_CD
                // list below.
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Lay du lieu tu ma tran
                await ClsModule.GetCommonData(WH_CD, "LINE_WH_CD", "", "", "");
                await ClsModule.GetCommonData(M_WH_CD, "RET_WH_CD", Global_Variable.gsWhDiv, "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        private async Task GetLOTNO_INFO(string ReaderData)
        {
            try
            {
                var spName = "PDA_MM0050_GET_LOTNO_INFO";
                // Names and values are paired by position, so both arrays must keep the same order
                // and length.
                var parameter = new string[] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                var values = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };
                var ds = await ClsModule.ExecuteDBWebService_PDA(spName, parameter, values);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first returned row is used; an empty table leaves ITEMCD, ITEMNM
                    // and QTY unchanged.
                    var firstRow = GetTableData(ds.Tables[0]).FirstOrDefault();

                    if (firstRow == null) return;

                    ITEMCD.Text = firstRow.ITEMCD;
                    ITEMNM.Text = firstRow.ITEMNM;
                    // QTY holds UNIT_QTY as text, and ProcessReturn later reads it back through
                    // GfCheckNumeric.
                    QTY.Text = firstRow.UNIT_QTY;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_LOTNO_INFO");
            }
        }
        private async Task ProcessReturn(string ReaderData)
        {
            try
            {
                LOTNO.Text = ReaderData;

                CommonData select = WH_CD.SelectedItem as CommonData;
                CommonData select2 = LOC.SelectedItem as CommonData;
                CommonData select3 = M_WH_CD.SelectedItem as CommonData;

                // The checks run in the order warehouse, location, return warehouse; the first one
                // that fails shows its message and nothing is sent.
                if (select == null || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                if (select2 == null || string.IsNullOrEmpty(LOC.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                if (select3 == null || string.IsNullOrEmpty(M_WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }


                var spName = "PDA_MM0050_PROCESS_RETURN_STOCK";
                var parameter = new string[] { 
                    "COCD", 
                    "PLANT_CD", 
                    "PROC_DIV", 
                    "WH_CD", 
                    "LOC_CD", 
                    "MOVE_WH_CD", 
                    "MOVE_LOC_CD", 
                    "LOTNO", 
                    "QTY", 
                    "R_QTY", 
                    "USER_ID", 
                    "LANG_SET" 
                };
                // PROC_DIV is fixed to "I", and the move location comes from the typed M_LOC_CD
                // text rather than from a picker.
                var values = new object[] { 
                    Global_Variable.Cocd, 
                    Global_Variable.PlantCd, 
                    "I", 
                    select.CODE, 
                    select2.CODE, 
                    select3.CODE, 
                    M_LOC_CD.Text.ToUpper(), 
                    LOTNO.Text.ToUpper(), 
                    ClsModule.GfCheckNumeric(QTY), 
                    ClsModule.GfCheckNumeric(R_QTY), 
                    Global_Variable.gsUserID, 
                    Global_Variable.gsLangSet 
                };
                var ds = await ClsModule.ExecuteDBWebService_PDA(spName, parameter, values);

                // On success the lot details are reloaded and the OK sound plays; otherwise only
                // the NG sound plays and the fields stay as they are.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    await GetLOTNO_INFO(LOTNO.Text.ToUpper());

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_PROCESS_RETURN_STOCK");
            }
        }
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            // Builds one TableData per row from the ITEMCD, ITEMNM and UNIT_QTY columns; if a
            // column is missing, the DataRow indexer throws, and an empty table gives an empty
            // collection.
            var product = new ObservableCollection<TableData>();

            foreach (DataRow row in dt.Rows)
            {
                var Items = new TableData
                {
                    ITEMCD = row["ITEMCD"].ToString(),
                    ITEMNM = row["ITEMNM"].ToString(),
                    UNIT_QTY = row["UNIT_QTY"].ToString()
                };
                product.Add(Items);
            }
            return product;
        }
    }
}
