/*
 * Shows one production plan row in a popup, lets the user edit headcounts, work times and twelve
 * numbered quantities, and saves them through a database web service. The constructor copies the
 * row into the fields and builds a twelve-entry QTY list bound to PLAN_SEQ. Editing txtQTY writes
 * to the selected entry and recomputes PROD_QTY as the sum of all entries. Saving runs Process,
 * which sends the header values and the twelve quantities and, on success, sets result to "OK" and
 * closes all popups. Callers await PopupClosedTask, which completes with result when the page
 * disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PP0360_POP_PLAN : PopupPage
    {
        /// <summary>
        /// Created in OnAppearing and completed in OnDisappearing, so PopupClosedTask can only be
        /// read after the page has appeared.
        /// </summary>
        TaskCompletionSource<string> _taskCompletionSource;
        public Task<string> PopupClosedTask
        {
            get
            {
                return _taskCompletionSource.Task;
            }
        }
        /// <summary>
        /// Stays empty unless the back button sets "NG" or a successful save sets "OK"; this is the
        /// value handed to PopupClosedTask.
        /// </summary>
        string result = string.Empty;
        List<QTY> qtys = new List<QTY>();

        DataRow dataRow;
        public PP0360_POP_PLAN(DataRow dr)
        {
            InitializeComponent();
            dataRow = dr;
            InitForm();
        }
        protected override void OnAppearing()
        {
            // A new source on each appearance gives a page shown again a fresh task to await.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        protected override void OnDisappearing()
        {
            // Must follow OnAppearing, since it completes the source created there.
            _taskCompletionSource.SetResult(result);
        }
        protected override bool OnBackButtonPressed()
        {
            // The hardware back button uses the same path as the on-screen one, and returning true
            // marks the press as handled.
            BackButton_Clicked(null, null);
            return true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            result = "NG";
            ClsModule.BackBtnClick();
        }
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(null);
        }
        private async void SAVE_Clicked(object sender, EventArgs e)
        {
            // Process catches its own errors, and this catch drops anything that still escapes, so
            // the wrapper always finishes.
            await ClsModule.RunIsBusyTaskAsync(
                async () =>
                {
                    try
                    {
                        await Process();
                    }
                    catch
                    {
                        return;
                    }
                }
            );
        }
        private void CB_TIMES_SelectionChanged(object sender, EventArgs e)
        {
            QTY x = PLAN_SEQ.SelectedItem as QTY;
            // The stored text is parsed as a float and truncated, so "12.7" shows as "12". Setting
            // Text also fires txtQTY_TextChanged, which writes "12" back into the selected entry.
            txtQTY.Text = ((int)(float.Parse(x.value))).ToString();
        }

        private void txtQTY_TextChanged(object sender, EventArgs e)
        {
            // ItemsSource is the qtys list itself, so edits here change what Process sends.
            var data = PLAN_SEQ.ItemsSource as List<QTY>;

            // A cleared box is stored as "0" so that the float parse in the sum below does not
            // fail on empty text.
            if (txtQTY.Text == "")
            {
                data[PLAN_SEQ.SelectedIndex].value = "0";
            }
            else
            {
                data[PLAN_SEQ.SelectedIndex].value = txtQTY.Text;
            }

            // Each entry is truncated before summing. For example, "10", "5.9" and ten "0" entries
            // give 10 + 5 = 15.
            PROD_QTY.Text = data.Sum(x => (int)(float.Parse(x.value))).ToString();
        }
        #region 함수

        public void InitForm()
        {
            try
            {
                ITEMCD.Text = dataRow["ITEMCD"].ToString();
                ITEMNM.Text = dataRow["ITEM_NAME"].ToString();
                EMP_CNT.Text = dataRow["EMP_CNT"].ToString();
                WORK_TIME.Text = dataRow["WORK_TIME"].ToString();
                OVER_EMP_CNT.Text = dataRow["OVER_EMP_CNT"].ToString();
                OVER_TIME.Text = dataRow["OVER_TIME"].ToString();
                PLAN_QTY.Text = dataRow["PLAN_QTY"].ToString();
                PROD_QTY.Text = dataRow["PROD_QTY"].ToString();
                // Columns _1 to _12 become idx 1 to 12 in order. Process sends qtys[0] to qtys[11]
                // as P01 to P12, so this order must be kept.
                qtys.Add(new QTY { idx = 1, value = dataRow["_1"].ToString() });
                qtys.Add(new QTY { idx = 2, value = dataRow["_2"].ToString() });
                qtys.Add(new QTY { idx = 3, value = dataRow["_3"].ToString() });
                qtys.Add(new QTY { idx = 4, value = dataRow["_4"].ToString() });
                qtys.Add(new QTY { idx = 5, value = dataRow["_5"].ToString() });
                qtys.Add(new QTY { idx = 6, value = dataRow["_6"].ToString() });
                qtys.Add(new QTY { idx = 7, value = dataRow["_7"].ToString() });
                qtys.Add(new QTY { idx = 8, value = dataRow["_8"].ToString() });
                qtys.Add(new QTY { idx = 9, value = dataRow["_9"].ToString() });
                qtys.Add(new QTY { idx = 10, value = dataRow["_10"].ToString() });
                qtys.Add(new QTY { idx = 11, value = dataRow["_11"].ToString() });
                qtys.Add(new QTY { idx = 12, value = dataRow["_12"].ToString() });

                PLAN_SEQ.ItemsSource = qtys;
                PLAN_SEQ.DisplayMember = "idx";
                PLAN_SEQ.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // On failure the form may be only partly filled.
                ClsModule.GpMsgBox("Init", ex.Message);
            }
        }
       
        private async Task Process()
        {
            try
            {
                // Blank fields are set to "0" in the UI itself so that the int.Parse calls below
                // succeed. Non-numeric text still throws and ends in the catch.
                if(EMP_CNT.Text=="")
                {
                    EMP_CNT.Text = "0";
                }
                if(OVER_EMP_CNT.Text=="")
                {
                    OVER_EMP_CNT.Text = "0";
                }
                if(WORK_TIME.Text=="")
                {
                    WORK_TIME.Text = "0";
                }
                if(OVER_TIME.Text=="")
                {
                    OVER_TIME.Text = "0";
                }

                string sqlID = "PDA_PP0360_PROCESS";
                // Parameter names pair by position with the values in str2, so both arrays must
                // keep the same length and order.
                string[] str1 =
                {
                        "COCD"
                        , "PLANT_CD"
                        , "PLAN_DATE"
                        , "ORDERNO"
                        , "LINECD"
                        , "ITEMCD"
                        , "EMP_CNT"
                        , "OVER_EMP_CNT"
                        , "WORK_TIME"
                        , "OVER_TIME"
                        , "CHG_POINT"
                        , "REMARK"
                        , "P01"
                        , "P02"
                        , "P03"
                        , "P04"
                        , "P05"
                        , "P06"
                        , "P07"
                        , "P08"
                        , "P09"
                        , "P10"
                        , "P11"
                        , "P12"
                        , "USER_ID"
                        , "LANG_SET"
                    };
                // The four count and time fields are sent as int, while the quantities are sent as
                // their stored text.
                object[] str2 =
                    {
                        Global_Variable.Cocd
                        ,Global_Variable.PlantCd
                        ,dataRow["PLAN_DATE"].ToString()
                        ,dataRow["ORDERNO"].ToString()
                        ,dataRow["LINECD"].ToString()
                        ,dataRow["ITEMCD"].ToString()
                        , int.Parse(EMP_CNT.Text.ToString())
                        , int.Parse(OVER_EMP_CNT.Text.ToString())
                        , int.Parse(WORK_TIME.Text.ToString())
                        , int.Parse(OVER_TIME.Text.ToString())
                        ,dataRow["CHG_POINT"].ToString()
                        ,dataRow["REMARK"].ToString()
                        , qtys[0].value
                        , qtys[1].value
                        , qtys[2].value
                        , qtys[3].value
                        , qtys[4].value
                        , qtys[5].value
                        , qtys[6].value
                        , qtys[7].value
                        , qtys[8].value
                        , qtys[9].value
                        , qtys[10].value
                        , qtys[11].value
                        ,Global_Variable.gsUserID
                        ,Global_Variable.gsLangSet

                    };
                if (ClsModule.GfCheckDataSet(await ClsModule.ExecuteDBWebService_PDA(sqlID, str1, str2, null)))
                {
                    ClsModule.GpPlaySound(Sound.OK);
                    result = "OK";
                    // result is set before popping because closing the popup triggers
                    // OnDisappearing, which completes PopupClosedTask with it.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                    return;
                }
                else
                {
                    // The popup stays open with its edits intact, so the user can correct the
                    // values and save again.
                    ClsModule.GpPlaySound(Sound.NG);
                    return;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("PDA_MD1060_PROCESS", ex.Message);
            }
        }
        #endregion

        #region QTY
        /// <summary>
        /// One numbered slot: idx is what PLAN_SEQ displays, and value holds the quantity as text.
        /// </summary>
        public class QTY
        {
            public int idx { get; set; }
            public string value { get; set; }
        }
        #endregion
    }
}
