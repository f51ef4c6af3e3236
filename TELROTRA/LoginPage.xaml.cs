/*
 * Drives the login screen. Init clears the ID and password boxes, shows the app version, fills the
 * warehouse and language pickers from common data, then restores the values saved in
 * Global_Variable by the last successful login. LoginButton_Click checks the server is reachable
 * and sends the credentials to the login web service. When the password check passes, it stores
 * the choices back into Global_Variable, switches the resource culture and pushes the main menu.
 * Back presses are intercepted so the app closes only after the user confirms.
 */
using System;
using System.Data;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TELROTRA.MENU;
using System.Linq;
using Xamarin.Essentials;
using TELROTRA.Data;
using DevExpress.Utils;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Navigation;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using TELROTRA.Resx;

namespace TELROTRA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        #region StartPage
        public LoginPage()
        {
            InitializeComponent();
            // Init is async void and is not awaited, so the constructor returns before the pickers
            // are filled; its errors surface only through its own catch.
            Init();
        }

        protected override void OnAppearing()
        {
        }
        protected override void OnDisappearing()
        {
        }

        private async void Init()
        {
            try
            {

                ID.Text = "";
                PW.Text = "";
                CURRENT_VERSION.Text = AppInfo.VersionString;
                //WhDiv/Lang
                await ClsModule.GetCommonData(WH_DIV, "", "WH_DIV", "", "");
                // Both lists are awaited before the saved values are restored, because the index
                // lookups below need each ItemsSource already populated.
                await ClsModule.GetCommonData(LANG, "LANGUAGE", "", "", "");

                //아이디 / 비밀번호
                if (!string.IsNullOrEmpty(Global_Variable.gsUserID))
                {
                    ID.Text = Global_Variable.gsUserID;
                }

                if (!string.IsNullOrEmpty(Global_Variable.gsUserPW))
                {
                    PW.Text = Global_Variable.gsUserPW;
                }

                //창고 선택 초기화
                if (!string.IsNullOrEmpty(Global_Variable.gsWhDiv))
                {
                    // If the warehouse list is not an ObservableCollection<CommonData>, Init
                    // returns here, so the language selection below is also skipped.
                    if (!(WH_DIV.ItemsSource is ObservableCollection<CommonData> item_whProject))
                    {
                        return;
                    }
                    // With codes [A, B, C] and a saved "B", FirstOrDefault finds B and IndexOf
                    // gives 1. With no match, IndexOf(null) gives -1 unless the list holds a null
                    // entry.
                    WH_DIV.SelectedIndex = item_whProject.IndexOf(item_whProject.Where(x => x.CODE == Global_Variable.gsWhDiv).FirstOrDefault());
                }

                //언어 선택 초기화
                if (!string.IsNullOrEmpty(Global_Variable.gsLangSet))
                {
                    if (!(LANG.ItemsSource is ObservableCollection<CommonData> item_langFlag))
                    {
                        return;
                    }
                    LANG.SelectedIndex = item_langFlag.IndexOf(item_langFlag.Where(x => x.CODE == Global_Variable.gsLangSet).FirstOrDefault());
                }
            }
            catch (Exception err)
            {
                // Any failure in loading or restoring is shown as a message box and leaves the
                // page usable with whatever was filled so far.
                ClsModule.GpMsgBox("LpInitCombo", err.Message);
            }
        }
        #endregion

        #region LOGIN
        private async void LoginButton_Click(object sender, EventArgs e)
        {
            // The whole login runs inside ClsModule.RunIsBusyTaskAsync, wrapping the request and
            // navigation.
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {

                    // An empty display text is taken to mean no warehouse has been chosen.
                    if (WH_DIV.DisplayText.Length == 0)
                    {
                        ClsModule.GpMsgBox("MSG245");
                        return;
                    }

                    // When the server is unreachable, this handler shows nothing further and just
                    // ends.
                    if (await ClsModule.WebAccessible(Global_Variable.WebUrl, true))
                    {
                        var _whItem = WH_DIV.SelectedItem as CommonData;
                        var _langItem = LANG.SelectedItem as CommonData;

                        //로그인 함수 실행
                        string[] _para = { "COCD", "PLANT_CD", "IDX", "USER_ID", "PASSWORD", "LANG_SET" };
                        // Values pair with _para by position: IDX is sent as 0, and the ID is
                        // upper-cased here and again when saved, so both copies match.
                        object[] _value = { Global_Variable.Cocd, Global_Variable.PlantCd, 0, ID.Text.ToUpper(), PW.Text, _langItem.CODE };
                        DataSet _ds = await ClsModule.ExecuteDBWebService_PDA("COMMON_GET_LOGIN_USER_INFO", _para, _value, null);

                        if (ClsModule.GfCheckDataSet(_ds))
                        {
                            // The first row of the first table carries the verdict; anything other
                            // than "1" is treated as a wrong password.
                            if (_ds.Tables[0].Rows[0]["CHK_PASSWORD"].ToString().ToUpper() != "1")
                            {
                                ClsModule.GpMsgBox("MSG001");
                                return;
                            }

                            try
                            {
                                // Globals are written only after the password check passes, and
                                // Init reads them back to prefill the next login page.
                                Global_Variable.gsWhDiv = _whItem.CODE;
                                Global_Variable.gsUserID = ID.Text.ToUpper();
                                Global_Variable.gsUserPW = PW.Text;
                                Global_Variable.gsLangSet = _langItem.CODE;

                                // The culture is set before MainMenuPage is created, so
                                // AppResources lookups made from then on use the chosen language.
                                AppResources.Culture = new System.Globalization.CultureInfo(Global_Variable.gsLangSet);

                                await ClsModule.NavigationPushAsync(new MainMenuPage());
                            }
                            catch (Exception ex2)
                            {
                                ClsModule.GpMsgBox("LOGIN", ex2.Message);
                            }

                            return;
                        }
                        else
                        {
                            ClsModule.GpMsgBox("MSG001");
                            return;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    ClsModule.GpMsgBox("LOGIN", ex1.Message);
                }
            });
        }
        #endregion

        #region Version
        //버전 체크
        private async void Click_Version(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                // The version check runs under the same busy wrapper as login.
                await ClsModule.CheckVersion(true);
            });
        }
        #endregion

        #region OnBackButtonPressed
        protected override bool OnBackButtonPressed()
        {
            // The override must return at once, so the confirmation dialog runs on the main thread
            // afterwards. It appears only when no Rg popup is open.
            Device.BeginInvokeOnMainThread(async () =>
            {
                //팝업이 0개면 기본 메시지 종료로직 작동
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    if (await DisplayAlert(AppResources.EXIT, AppResources.EXIT_MESG, AppResources.YES, AppResources.NO))
                    {
                        System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                    }
                }
            });
            // Returning true consumes the back press, so this root page is never popped; the app
            // closes only through the dialog.
            return true;
        }

        #endregion
    }
}
