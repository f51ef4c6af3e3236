/*
 * Queries production plan rows for a date range, line and shift, and shows them in a DevExpress
 * grid. It then lets the user open a plan-adjustment popup or a defect popup for the selected row.
 * A query runs through ExecuteDBWebService_PDA and keeps the first returned table in mTempTable.
 * The popups read their DataRow from that table at the grid's SelectedRowHandle. The plan and
 * defect buttons stay disabled until TABLE_SelectionChanged reports a selected row. When a popup
 * closes with "OK", QUERY_Clicked runs the query again so the grid reflects the change.
 */
using System;
using System.Data;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.PP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP0360 : ContentPage
    {
        /// <summary>
        /// Holds the first table from the last accepted query. It is not reset when a later query
        /// is rejected, so it can outlive the rows the grid shows.
        /// </summary>
        private DataTable mTempTable;
        
        public PP0360()
        {
            InitializeComponent();
            // InitForm is async void, so the constructor returns before the line and shift pickers
            // are filled.
            InitForm();
        }

        #region °øÅëÆĞÅÏ
        protected override void OnAppearing()
        {
        }

        protected override void OnDisappearing()
        {
        }

        protected override bool OnBackButtonPressed()
        {
            // androidÆú ¿¡¼­ ¹é¹öÆ°À» ´­·¶À» °æ¿ì Æ÷ÂÀ¼³Á¤
            BackButton_Clicked(null, null);
            // Returning true marks the back press as handled, leaving navigation to
            // ClsModule.BackBtnClick.
            return true;
        }
        
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }
        
        private void Menu_Clicked(object sender, EventArgs e)
        {
            // ÁÖ¸Þ´º
            ClsModule.MenuPopup(null);
        }
        
        /// <summary>
        /// Sends the same routine and keys as Search, but with no busy wrapper, no sound and no
        /// clearing of the selection. PLAN_Run and DEF_Run call it to refresh after a popup
        /// confirms.
        /// </summary>
        private async void QUERY_Clicked(object sender, EventArgs e)
        {
            try
            {
                TELROTRA.Data.CommonData LINE = LINE_DIV.SelectedItem as TELROTRA.Data.CommonData;        // ¶óÀÎ
                TELROTRA.Data.CommonData SFT = SHIFT.SelectedItem as TELROTRA.Data.CommonData;        // ±³´ë

                string pv_strROUTINE = "PDA_PP0360_GET_GRID1";
                string[] key = { "COCD", "PLANT_CD", "S_DATE", "E_DATE", "LINE_DIV", "SHIFT", "USER_ID", "LANG_SET" };
                // Dates go out as yyyyMMdd strings: four-digit year, two-digit month, two-digit
                // day. A line or shift with no selection is sent as an empty string, which leaves
                // that filter to the server routine.
                object[] value = { Global_Variable.Cocd, Global_Variable.PlantCd,  S_DATE.Date.Value.ToString("yyyyMMdd"),
                        E_DATE.Date.Value.ToString("yyyyMMdd"),  LINE == null ? "" : LINE.CODE.ToString(),  SFT == null ? "" : SFT.CODE.ToString(),
                        Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pv_strROUTINE, key, value);

                // The table is stored and bound only when GfCheckDataSet accepts the result.
                // Otherwise the grid is emptied while mTempTable keeps its earlier value.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    mTempTable = ds.Tables[0];
                    // Only these seven columns, in this order, are passed on for display from the
                    // returned table.
                    ClsModule.SetDataGrid(TABLE, ClsModule.DataViewToTable(ds.Tables[0], new string[] { "ITEMCD", "ITEM_NAME", "PLAN_QTY", "PROD_QTY",
                        "DEF_QTY", "PLAN_DATE", "ORDERNO" }));

                    // Pins the produced and defect quantity columns to the grid's end edge, so
                    // they stay in view while the other columns scroll.
                    TABLE.Columns["PROD_QTY"].FixedStyle = DevExpress.XamarinForms.DataGrid.FixedStyle.End;
                    TABLE.Columns["DEF_QTY"].FixedStyle = DevExpress.XamarinForms.DataGrid.FixedStyle.End;
                }
                else
                {
                    TABLE.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("PDA_PP0360_GET_GRID1", ex.Message);
            }
        }

        private async void PLAN_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(() => PLAN_Run());
        }

        private async void DEF_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(() => DEF_Run());
        }

        private async void BUTTON_OK_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(() => Search());
        }
        #endregion


        #region ÆäÀÌÁö ÃÊ±âÈ­ ¹× ÀÌº¥Æ® ¿ë ÇÔ¼ö
        public async void InitForm()
        {
            try
            {
                // Both action buttons start disabled; TABLE_SelectionChanged enables them once a
                // row is selected.
                PLAN_BTN.IsEnabled = false;
                DEF_BTN.IsEnabled = false;

                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                // Fills the two pickers from common data keyed "LINE_DIV" and "SHIFT". The shift
                // load starts only after the line load completes.
                await ClsModule.GetCommonData(LINE_DIV, "", "LINE_DIV", "", "");
                await ClsModule.GetCommonData(SHIFT, "", "SHIFT", "", "");
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("Init", ex.Message);
            }
        }
        #endregion


        #region ÇÔ¼ö
       
        /// <summary>
        /// Á¶È¸
        /// </summary>
        /// <returns></returns>
        private async Task Search()
        {
            try
            {
                string pv_strROUTINE = "PDA_PP0360_GET_GRID1";
                TELROTRA.Data.CommonData LINE = LINE_DIV.SelectedItem as TELROTRA.Data.CommonData;
                TELROTRA.Data.CommonData SFT = SHIFT.SelectedItem as TELROTRA.Data.CommonData;
                string[] key = { "COCD", "PLANT_CD", "S_DATE", "E_DATE", "LINE_DIV", "SHIFT", "USER_ID", "LANG_SET" };
                object[] value = { Global_Variable.Cocd, Global_Variable.PlantCd, S_DATE.Date.Value.ToString("yyyyMMdd"), E_DATE.Date.Value.ToString("yyyyMMdd"),
                        LINE == null ? "" : LINE.CODE.ToString(),  SFT == null ? "" : SFT.CODE.ToString(),
                        Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(pv_strROUTINE, key, value);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    mTempTable = ds.Tables[0];
                    ClsModule.SetDataGrid(TABLE, ClsModule.DataViewToTable(ds.Tables[0], new string[] { "ITEMCD", "ITEM_NAME", "PLAN_QTY", "PROD_QTY",
                        "DEF_QTY", "PLAN_DATE", "ORDERNO" }));
                    TABLE.Columns["PROD_QTY"].FixedStyle = DevExpress.XamarinForms.DataGrid.FixedStyle.End;
                    TABLE.Columns["DEF_QTY"].FixedStyle = DevExpress.XamarinForms.DataGrid.FixedStyle.End;

                    // Clearing the selection after rebinding means PLAN_Run and DEF_Run return
                    // early until the user picks a row again.
                    TABLE.SelectedItem = null;
                    // An OK sound plays when rows come back and an NG sound when the result is
                    // rejected, giving audible feedback on the device.
                    ClsModule.GpPlaySound(Sound.OK);
                }
                else
                {
                    TABLE.ItemsSource = null;

                    ClsModule.GpPlaySound(Sound.NG);
                }
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox("PDA_MM5020_GET_RECEIVE", ex.Message);
            }
        }
        /// <summary>
        /// °èÈ¹Á¶Á¤
        /// </summary>
        /// <returns></returns>
        private async Task PLAN_Run()
        {
            try
            {
                // Needs both a stored table and a selected grid row, because the popup receives
                // the row of mTempTable at the index given by SelectedRowHandle.
                if (mTempTable == null || TABLE.SelectedItem == null) return;

                PP0360_POP_PLAN popup = new PP0360_POP_PLAN(mTempTable.Rows[TABLE.SelectedRowHandle]);

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

                // Waits for the popup to close. Only the result "OK" triggers a fresh query, so
                // the grid shows the adjusted values.
                if (await popup.PopupClosedTask == "OK")
                {
                    // Á¶È¸
                    QUERY_Clicked(null, null);
                }

            }
            catch{}
        }


        private async Task DEF_Run()
        {
            try
            {
                // Works like PLAN_Run but opens the defect popup, with the same guard and the same
                // refresh on "OK".
                if (mTempTable == null || TABLE.SelectedItem == null) return;

                PP0360_POP_DEF popup = new PP0360_POP_DEF(mTempTable.Rows[TABLE.SelectedRowHandle]);

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

                if (await popup.PopupClosedTask == "OK")
                {
                    // Á¶È¸
                    QUERY_Clicked(null, null);
                }

            }
            catch { }
        }
        #endregion

        private void TABLE_CustomCellStyle(object sender, DevExpress.XamarinForms.DataGrid.CustomCellStyleEventArgs e)
        {
            // Only the defect quantity column gets custom styling. Every other cell keeps the
            // grid's default style.
            if(e.FieldName == "DEF_QTY")
            {
                string DEF = (string) TABLE.GetCellValue(e.RowHandle, e.FieldName);

                // Any value other than empty or "0" is shown in red, so rows with recorded defects
                // stand out. A value such as "3" turns red, while "0" stays plain.
                if (!string.IsNullOrEmpty(DEF) && DEF != "0" )
                {
                    e.FontColor = Color.FromHex("#FF5458");
                }
            }
        }

        private void TABLE_SelectionChanged(object sender, DevExpress.XamarinForms.DataGrid.SelectionChangedEventArgs e)
        {
            // A row handle of -1 or below means no row is selected, so both action buttons are
            // disabled again.
            if(e.RowHandle > -1)
            {
                PLAN_BTN.IsEnabled = true;
                DEF_BTN.IsEnabled = true;
            }
            else
            {
                PLAN_BTN.IsEnabled = false;
                DEF_BTN.IsEnabled = false;
            }
        }
    }
}
