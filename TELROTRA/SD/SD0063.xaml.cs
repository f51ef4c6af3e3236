/*
 * A Xamarin.Forms handheld screen that works on one location in warehouse "H04": the operator
 * picks a location from a combo, scans or types a lot number, and the page shows the packing rows
 * stored for that location. Each server call goes through ClsModule.ExecuteDBWebService_PDA with a
 * stored procedure name and matching name and value arrays. A lot lookup that succeeds, or a
 * delete, reloads the packing grid and item fields through GetPacking. Camera scans arrive through
 * MessagingCenter only while the page is visible, and are handed to ClsModule with TextEditList.
 */
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TELROTRA.SD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SD0063 : ContentPage
    {
        /// <summary>
        /// Editors that camera scans and the menu popup are given; InitForm adds LOTNO, its only
        /// entry in this code.
        /// </summary>
        public List<TextEdit> TextEditList = new List<TextEdit>();

        public SD0063()
        {
            InitializeComponent();

            // InitForm is async void and isn't awaited, so the constructor returns before the
            // location combo has been filled.
            InitForm();
        }

        #region 카메라 스캔
        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing ties scan delivery to the time
            // this page is on screen.
            MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
            {
                ClsModule.ScanEditText(TextEditList, arg);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
        }
        #endregion

        #region 뒤로 가기 버튼
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true stops the platform's own back navigation, so only
            // ClsModule.BackBtnClick decides what happens.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }
        #endregion

        #region 우측 상단 메뉴 버튼

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup(TextEditList);
        }

        #endregion

        #region LOTNO

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            try
            {
                // The text is uppercased before conversion, and the converted value is written
                // back so the field shows exactly what is sent to the server.
                string sLotNo = ClsModule.GetConvertBarcode(LOTNO.Text.ToUpper(), "A");

                LOTNO.Text = sLotNo;

                await GetLOTNO_INFO(sLotNo);

                // GetLOTNO_INFO catches its own errors, so focus returns to LOTNO for the next
                // scan after an OK or an NG result.
                ClsModule.SetFocus(LOTNO);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "LOTNO_Completed");
            }
        }
        #endregion

        #region LOC_CD

        private async void LOC_SelectionChanged(object sender, EventArgs e)
        {
            // Unlike the LOTNO handler, the reload here runs inside ClsModule's busy wrapper;
            // errors are caught inside the lambda.
            await ClsModule.RunIsBusyTaskAsync((async () =>
            {
                try
                {
                    await GetPacking();
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "LOC_SelectionChanged");
                }
            }));
        }

        #endregion

        #region 삭제 버튼
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync((async () =>
            {
                await Delete();
            }));
        }
        #endregion

        #region 카메라 스캔

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The handler expects a TextEdit as sender; any other sender throws
                // InvalidCastException, which the catch shows as a message.
                ClsModule.LoadCameraScanner((TextEdit)sender);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Scan error");
            }
        }
        #endregion

        #region 초기화

        public async void InitForm()
        {
            try
            {
                TextEditList.Add(LOTNO);

                // Title and warehouse label come from global state set before this page opens.
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // Quantities start at "0", the same defaults GetPacking restores when no packing
                // rows come back.
                PKG_QTY.Text = "0";
                BOX_QTY.Text = "0";

                //=====
                //  공통 콤보박스
                //=====
                await ClsModule.GetCommonData(LOC_CD, "LOC_CD", "H04", "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        #endregion

        private async Task GetLOTNO_INFO(string LotNo)
        {
            try
            {
                CommonData item_LOC_CD = LOC_CD.SelectedItem as CommonData;

                // A location must be both selected and displayed; otherwise an alert is shown and
                // no query runs.
                if (item_LOC_CD is null || string.IsNullOrEmpty(LOC_CD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "LOC_CD");
                    return;
                }
                


                string strQuery = "PDA_SD0063_GET_LOTNO_INFO";
                string[] sParam = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "LOTNO", "USER_ID", "LANG_SET" };
                // Warehouse is fixed to "H04", the same code used to load the location combo.
                object[] objParam = { Global_Variable.Cocd, Global_Variable.PlantCd, "H04",
                item_LOC_CD.CODE, LotNo, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, sParam, objParam);

                // GfCheckDataSet alone decides between the OK path (reload and OK sound) and the
                // NG sound.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The lot number from the first returned row replaces the entered text.
                    LOTNO.Text = ds.Tables[0].Rows[0]["LOTNO"].ToString();

                    // The packing query is sent only the location, not the lot, so the grid lists
                    // every packing row for that location.
                    await GetPacking();

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0063_GET_LOTNO_INFO");
            }
        }

        private async Task GetPacking()
        {
            try
            {
                // Clearing first means an early return or a failed query leaves an empty grid
                // instead of rows from an earlier location.
                TABLE.ItemsSource = null;

                CommonData item_LOC_CD = LOC_CD.SelectedItem as CommonData;

                if (item_LOC_CD is null || string.IsNullOrEmpty(LOC_CD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "LOC_CD");
                    return;
                }



                string strQuery = "PDA_SD0063_GET_PACKING";
                string[] sParam = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] objParam = { Global_Variable.Cocd, Global_Variable.PlantCd, "H04",
                item_LOC_CD.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, sParam, objParam);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    ObservableCollection<TableData> tableDatas = new ObservableCollection<TableData>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        TableData tableData = new TableData
                        {
                            CLASSIFY1 = dr["CLASSIFY1"].ToString(),
                            LOTNO = dr["LOTNO"].ToString(),
                        };

                        // The item and quantity fields are overwritten for every row, so the last
                        // row's values remain; with three rows the third row's ITEMCD, ITEM_NAME,
                        // PKG_QTY and BOX_QTY are shown.
                        ITEM_CD.Text = dr["ITEMCD"].ToString();
                        ITEM_NM.Text = dr["ITEM_NAME"].ToString();
                        PKG_QTY.Text = dr["PKG_QTY"].ToString();
                        BOX_QTY.Text = dr["BOX_QTY"].ToString();

                        tableDatas.Add(tableData);
                    }

                    TABLE.ItemsSource = tableDatas;
                    // Clearing the selection keeps no row highlighted after the grid is replaced.
                    TABLE.SelectedItem = null;
                }
                else
                {
                    ITEM_CD.Text = "";
                    ITEM_NM.Text = "";
                    PKG_QTY.Text = "0";
                    BOX_QTY.Text = "0";
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0063_GET_PACKING");
            }
        }



        private async Task Delete()
        {
            try
            {
                CommonData item_LOC_CD = LOC_CD.SelectedItem as CommonData;

                if (item_LOC_CD is null || string.IsNullOrEmpty(LOC_CD.DisplayText))
                {
                    ClsModule.DisplayAlert("", "LOC_CD");
                    return;
                }



                // The delete sends the same parameters as the packing query, so it targets the
                // selected location, not a single lot or grid row.
                string strQuery = "PDA_SD0063_DELETE";
                string[] sParam = { "COCD", "PLANT_CD", "WH_CD", "LOC_CD", "USER_ID", "LANG_SET" };
                object[] objParam = { Global_Variable.Cocd, Global_Variable.PlantCd, "H04",
                item_LOC_CD.CODE, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(strQuery, sParam, objParam);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    TABLE.ItemsSource = null;

                    // The reload shows the state after the delete; if no rows come back, the item
                    // fields reset to blank and the quantities to "0".
                    await GetPacking();

                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                    ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_SD0063_DELETE");
            }
        }

        #region 조회 중첩 함수

        /// <summary>
        /// Builds grid rows with the same CLASSIFY1 and LOTNO mapping as GetPacking's loop, without
        /// touching the item or quantity fields; an empty table gives an empty collection.
        /// </summary>
        private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
            ObservableCollection<TableData> tableDatas = new ObservableCollection<TableData>();

            foreach (DataRow dr in dt.Rows)
            {
                TableData tableData = new TableData
                {
                    CLASSIFY1 = dr["CLASSIFY1"].ToString(),
                    LOTNO = dr["LOTNO"].ToString(),
                };

                tableDatas.Add(tableData);
            }

            return tableDatas;
        }

        #endregion
    }
}
