/*
 * Builds a selection page where the user picks a warehouse and a date, then opens MM0084_1 with
 * the chosen warehouse code and date. The constructor fills the titles from global values and
 * loads the warehouse list into WH_CD. The hardware back key and the toolbar back button share one
 * handler.
 */
using System;
using Xamarin.Forms;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Data;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using TELROTRA;
using Xamarin.Essentials;

namespace TELROTRA.MM {
    public partial class MM0084 : ContentPage {
        #region Initialize Method 
        public MM0084() {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing() {

        }

        protected override void OnDisappearing() {

        }

        /// <summary>
        /// Returning true consumes the hardware back press, so only ClsModule.BackBtnClick handles
        /// leaving the page.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            BackButton_Clicked(null, null);
            return true;
        }
        #endregion

        #region Event Method
        void BackButton_Clicked(object sender, EventArgs e) {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e) {
            ClsModule.MenuPopup(null);
        }

        private async void Start_Clicked(object sender, EventArgs e) {

            await ClsModule.RunIsBusyTaskAsync(async () => {
                CommonData WhcdData = WH_CD.SelectedItem as CommonData;
                DateTime dateData = (DateTime)DATE.Date;

                // A missing selection or blank display text shows MSG226 and returns before any
                // navigation.
                if(WhcdData == null || string.IsNullOrEmpty(WH_CD.DisplayText)) {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                await ClsModule.NavigationPushAsync(new MM0084_1(WhcdData.CODE
                    , dateData));
            });
        }
        #endregion

        #region User Function
        /// <summary>
        /// Being async void, the constructor does not wait for this, so WH_CD fills after the page
        /// is built; load errors appear in a message box tagged "Init".
        /// </summary>
        public async void InitForm() {
            try {
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                await ClsModule.GetCommonData(WH_CD, "ALL_WH_CD", "", "", "");
            } catch (Exception ex) {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }
        #endregion
    }
}
