/*
 * Lets the user pick a warehouse and a location on a handheld screen. On construction it fills the
 * title fields, puts both pickers on their first entry and loads warehouse codes from a stored
 * procedure into WH_CD. Tapping the location field needs a selected warehouse; it then pushes the
 * MM0041_1 list page for that warehouse and waits on the page's PopupClosedTask. A non-empty
 * returned code is written to LOC_CD, and its name is then fetched into LOC_NM. Each database call
 * plays an OK sound on a usable result and an NG sound otherwise, and shows a message box when it
 * throws.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using Rg.Plugins.Popup;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0041 : ContentPage
    {
        public MM0041()
        {            
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// Returning true stops the platform's own back navigation, so the hardware back key takes
        /// the same path as the on-screen back button.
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
            ClsModule.MenuPopup(null);
        }

        private void LOC_CD_Tapped(object sender, EventArgs e)
        {
            // Stops the list from opening while the warehouse selection is missing or an empty string.
            if (string.IsNullOrEmpty(WH_CD.SelectedItem?.ToString()))
            {
                ClsModule.GfMsgBoxWithDialog(Resx.AppResources.MM0041_MSG_1);
                WH_CD.Focus();
                return;
            }
            // The call is not awaited, so the tap handler returns while the list page is still
            // open, and the location fields are filled later, when that page closes.
            OpenLocationPopup(WH_CD.SelectedItem.ToString());
        }

        private async Task OpenLocationPopup(string _whcd)
        {
            // 팝업 페이지 생성 (TaskCompletionSource 사용해서 팝업이 닫힌 후 데이터를 받음)
            var popupPage = new MM0041_1(_whcd) { Title = Global_Variable.gsMenuTitle };

            // 팝업 페이지가 나타나도록 네비게이션 처리 (팝업 페이지로 이동)
            await ClsModule.NavigationPage.PushAsync(popupPage);

            // 팝업이 닫힐 때까지 기다리기
            var result = await popupPage.PopupClosedTask;

            // 팝업이 닫혔을 때 결과 출력
            if (!string.IsNullOrEmpty(result))
            {
                // An empty result means the list page was left without a chosen row, so LOC_CD and
                // LOC_NM keep their previous values.
                LOC_CD.Text = result;
                
                // LOC_NM is refreshed only after LOC_CD has been set from the list, so both fields
                // describe the same location.
                await Get_Loc_Nm(result);
            }
        }

        /// <summary>
        /// Being async void lets the constructor start loading without waiting; exceptions thrown
        /// inside are caught here and shown under the "Init" caption.
        /// </summary>
        public async void InitForm()
        {
            try
            {
                TITLE.Text = Global_Variable.gsMenuTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;
                // Both pickers start on their first entry each time the page is built.
                PROC_DIV.SelectedIndex = 0;
                INP_TYPE.SelectedIndex = 0;
                
                await GET_WH_CD();
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        private async Task GET_WH_CD()
        {
            try
            {
                string procedureName  = "PDA_MM0010_GET_WH_CD";
                string[] parameterName = { "COCD", "PLANT_CD", "USER_ID", "J_LANG", "LANG_SET" };
                // J_LANG and LANG_SET both receive the same language setting.
                object[] parameterVal = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameterName, parameterVal);

                // When GfCheckDataSet rejects the result, WH_CD gets no items, so SelectedItem
                // stays null and LOC_CD_Tapped shows its missing-warehouse message.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the WH_CD column of the first table is used, and index 0 makes the
                    // first row the default; for example, rows "A" and "B" leave "A" selected.
                    WH_CD.ItemsSource = ds.Tables[0].AsEnumerable().Select(row => row["WH_CD"].ToString()).ToList();
                    WH_CD.SelectedIndex = 0;
                    ClsModule.GpPlaySound(Sound.OK);
                    return;
                }

                ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0010_GET_WH_CD");
            }
        }

        private async Task Get_Loc_Nm(string loc)
        {
            try
            {
                string procedureName  = "PDA_MM0050_GET_LOC_NM";
                string[] parameterName = { "COCD", "PLANT_CD", "LOC_CD" };
                object[] parameterVal = { Global_Variable.Cocd, Global_Variable.PlantCd, loc };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(procedureName, parameterName, parameterVal);

                if (ClsModule.GfCheckDataSet(ds))
                {
                    // The name is read from the first row of the table named MYK00, not from
                    // Tables[0]; a missing table or column throws and is reported by the catch
                    // below.
                    LOC_NM.Text = ds.Tables["MYK00"].Rows[0]["LOCNM"].ToString();
                    ClsModule.GpPlaySound(Sound.OK);
                    return;
                }

                ClsModule.GpPlaySound(Sound.NG);
            }
            catch (Exception ex)
            {
                ClsModule.GpPlaySound(Sound.NG);
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0050_GET_POP_LOC_NM");
            }
        }
    }
}
