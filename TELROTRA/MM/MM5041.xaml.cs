/*
 * A Xamarin.Forms page that looks up tracking rows for a lot number and shows them in a grid.
 * While the page is visible, scan messages are passed to ClsModule.ScanEditText together with
 * TextEditList. A completed LOTNO entry or the OK button runs Process. Process sends the lot
 * number, plus company, plant, user and language values from Global_Variable, to the
 * PDA_MM5041_GET_LOT_TRACK procedure through ClsModule's web service call. It maps the first
 * returned table into TableData rows, binds them to TABLE and plays an OK or NG sound.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM5041 : ContentPage
    {
        /// <summary>
        /// Editors handed to the ClsModule scan and menu helpers; InitForm adds LOTNO to it.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        /// <summary>
        /// One grid row. Each property is filled by GetTableData from the result column of the same
        /// name, converted to a string.
        /// </summary>
        public class TableData
        {
            public string SEQ { get; set; }
            public string REG_DATE { get; set; }
            public string LOC_CD { get; set; } 
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }

            public string QTY { get; set; }
            public string VEND_NAME { get; set; }
            public string LAST_USER_ID { get; set; }
            public string WORK_DIV { get; set; }
            public string JOB_TYPE { get; set; }
            public string WH_NAME { get; set; }
        }

        public MM5041()
        {
            InitializeComponent();
            InitForm();
        }
        protected override void OnAppearing()
        {
            // The subscription exists only while the page is shown. OnDisappearing removes it, and
            // the message name and generic types there must match these exactly for the removal to
            // apply.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
                return;
            });
        }


        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }



        /// <summary>
        /// Returning true consumes the hardware back press, so navigation is left to
        /// ClsModule.BackBtnClick.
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
            ClsModule.MenuPopup(TextEditList);
        }



        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            // The lookup runs inside RunIsBusyTaskAsync, and focus returns to LOTNO afterwards so
            // the next lot can be entered.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    await Process();
                    ClsModule.SetFocus(LOTNO);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Exception");
                }
            });
        }



        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The typed or scanned text is uppercased and converted, then written back into
                // LOTNO, because Process reads its input from LOTNO.Text rather than from a
                // parameter. A null Text throws here and is reported by the catch below.
                var sh = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");
                LOTNO.Text = sh;

                await Process();
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Exception");
            }
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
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
                TextEditList.Add(LOTNO);
                //main
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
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
                // An empty lot number shows MSG313 and returns without calling the service, so the
                // grid keeps its previous rows.
                if (string.IsNullOrEmpty(LOTNO.Text))
                {
                    ClsModule.GpMsgBox("MSG313");
                    return;
                }

                var spName = "PDA_MM5041_GET_LOT_TRACK";
                var parameters = new string[] { "COCD", "PLANT_CD", "LOTNO", "USER_ID", "LANG_SET" };
                // Values pair with the parameter names by position, so both arrays must keep the
                // same order and length.
                var values = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, LOTNO.Text.ToUpper(), Global_Variable.gsUserID, Global_Variable.gsLangSet };
                var ds = await ClsModule.ExecuteDBWebService_PDA(spName, parameters, values);

                // On success the first table replaces the grid contents and the selection is
                // cleared. Otherwise the grid is emptied and the NG sound plays.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = GetTableData(ds.Tables[0]);
                    TABLE.SelectedItem = null;
                    ClsModule.GpPlaySound(Sound.OK);
                }else{
                    TABLE.ItemsSource = null;
                    ClsModule.GpPlaySound(Sound.NG);
                }

               

              
            }
            catch (Exception ex)
            {
                // Errors are shown with the procedure name as the title and are not rethrown to
                // the calling handler.
                ClsModule.GpMsgBox(ex.Message, "PDA_MM5041_GET_LOT_TRACK");
            }
        }

        /// <summary>
        /// Rows keep their DataTable order. A DBNull cell becomes an empty string, and a QTY value
        /// of 12 becomes "12". A missing column makes the indexer throw, which ends the whole
        /// mapping.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            var table = new ObservableCollection<TableData>();
            foreach (DataRow row in dt.Rows)
            {
                TableData data = new TableData()
                {
                   SEQ = row["SEQ"].ToString(),
                   REG_DATE = row["REG_DATE"].ToString(),
                   LOC_CD = row["LOC_CD"].ToString(),
                   ITEMCD = row["ITEMCD"].ToString(),
                   ITEM_NAME = row["ITEM_NAME"].ToString(),
                   QTY = row["QTY"].ToString(),
                   VEND_NAME = row["VEND_NAME"].ToString(),
                   LAST_USER_ID = row["LAST_USER_ID"].ToString(),
                   WORK_DIV = row["WORK_DIV"].ToString(),
                   JOB_TYPE = row["JOB_TYPE"].ToString(),
                   WH_NAME = row["WH_NAME"].ToString()
                };
                table.Add(data);
            }
            return table;
        }

    }
}
