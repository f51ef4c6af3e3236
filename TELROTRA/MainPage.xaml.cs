/*
 * Startup page that validates a device serial against a web service before opening the login page.
 * The constructor calls InitForm, which sets the resource culture and checks that the web URL is
 * reachable. It then validates any stored serial through SerialCheck. On success it starts a
 * version check, loads the language dictionary into Global_Variable and replaces the app root with
 * LoginPage. Otherwise it reveals the serial entry and Next button, and Next_Clicked repeats the
 * same steps with the typed serial.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace TELROTRA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            InitForm();
        }

        protected override void OnAppearing()
        {
        }

        protected override void OnDisappearing()
        {
        }

        /// <summary>
        /// Returning true always suppresses the default back navigation; the exit prompt appears
        /// only when no popup is open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    if (await DisplayAlert(Resx.AppResources.EXIT, Resx.AppResources.EXIT_MESG, Resx.AppResources.YES, Resx.AppResources.NO))
                    {
                        Process.GetCurrentProcess().CloseMainWindow();
                    }
                }
            });
            return true;
        }

        // Form 초기화.
        public async void InitForm()
        {
            // Entry controls stay hidden unless validation fails, so a valid stored serial goes
            // straight to login without showing them.
            Serial.IsVisible = false;
            Next.IsVisible = false;

            // An empty language setting falls back to the device culture; this is set before any
            // localized alert text is read.
            if (string.IsNullOrEmpty(Global_Variable.gsLangSet))
                Resx.AppResources.Culture = System.Globalization.CultureInfo.CurrentCulture;
            else
                Resx.AppResources.Culture = new System.Globalization.CultureInfo(Global_Variable.gsLangSet);

            if (await ClsModule.WebAccessible(Global_Variable.WebUrl, true))
            {
                if (!string.IsNullOrEmpty(Global_Variable.Serial))
                {
                    if (await SerialCheck(Global_Variable.Serial) == true)
                    {
                        // The version check is posted to the main thread without being awaited, so
                        // the dictionary load and page switch do not wait for it.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ClsModule.CheckVersion(false);
                        });

                        Global_Variable.dtLanguage = await ClsModule.GetDictionary();
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new LoginPage());
                    }
                    else
                    {
                        Serial.IsVisible = true;
                        Next.IsVisible = true;
                    }
                }
                else
                {
                    Serial.IsVisible = true;
                    Next.IsVisible = true;
                }
            }
            else
            {
                var confirm = await Application.Current.MainPage.DisplayAlert("오류", "인터넷 접속 오류입니다.", "재시작", "종료");
                if (confirm)
                {
                    // Restart builds a fresh MainPage, whose constructor runs InitForm again and
                    // repeats the reachability check.
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
                else
                {
                    Process.GetCurrentProcess().CloseMainWindow();
                }
            }
        }

        private async void Next_Clicked(object sender, EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                // Any exception is caught and ignored, leaving the user on this page with the
                // entry controls visible.
                try
                {
                    if (await SerialCheck(Serial.Text))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ClsModule.CheckVersion(false);  //버전체크
                        });

                        Global_Variable.dtLanguage = await ClsModule.GetDictionary();
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new LoginPage());
                    }
                }
                catch
                {
                }
            });
        }

        private async Task<bool> SerialCheck(String serial)
        {
            try
            {
                // An empty serial shows a warning and returns false without calling the service.
                if (string.IsNullOrEmpty(serial))
                {
                    ClsModule.GpMsgBox("Warring", "시리얼 정보를 입력해주세요.");
                    return false;
                }

                string st = "POP_SN_PROCESS";
                string[] key = { "MAC_ADDR", "IP", "SN" };
                // MAC_ADDR and IP are sent as empty strings, and the serial is upper-cased, so
                // "ab12" is sent and later stored as "AB12".
                Object[] valobj = { "", "", serial.ToUpper() };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(st, key, valobj, null);

                //자료가 정상일 경우.
                if (ClsModule.GfCheckDataSet(ds))
                {
                    // Only the first row of the first table is read for the company and plant
                    // codes.
                    Global_Variable.Cocd = ds.Tables[0].Rows[0]["COCD"].ToString();
                    Global_Variable.PlantCd = ds.Tables[0].Rows[0]["PLANT_CD"].ToString();
                    Global_Variable.Serial = serial.ToUpper();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception is reported as false, so callers treat it the same as a rejected
                // serial.
                return false;
            }
        }
    }
}
