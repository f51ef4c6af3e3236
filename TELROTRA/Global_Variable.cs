/*
 * Holds app-wide settings as static members. Most properties read and write the platform
 * preferences store on every access, so values survive restarts and no copy is cached here. The
 * password is the exception and lives in secure storage. Plain static fields hold session-only
 * values that reset with the process. The two URL properties are rebuilt from the stored host on
 * each read, and the platform service is looked up once and cached.
 */
namespace TELROTRA
{
    using TELROTRA.Interfaces;
    using System.Data;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public static class Global_Variable
    {

        public const int POSNOLENGTH = 10;

        public static string Serial
        {
            get { return Preferences.Get("SERIAL", ""); }
            set { Preferences.Set("SERIAL", value); }
        }

        public static string gsUserID
        {
            get { return Preferences.Get("UserID", ""); }
            set { Preferences.Set("UserID", value); }
        }

        public static string gsUserPW
        {
            get
            {
                // Blocks on the async call so the property stays synchronous. A null result means
                // secure storage has no entry, which triggers the fallback below.
                var pw = SecureStorage.GetAsync("UserPW").GetAwaiter().GetResult();
                if (pw == null)
                {
                    // Moves an older plain preference value into secure storage and deletes the
                    // plain copy, so it is read from secure storage afterwards. If neither store
                    // has a value, an empty string is returned.
                    pw = Preferences.Get("UserPW", "");
                    if (pw.Length > 0)
                    {
                        SecureStorage.SetAsync("UserPW", pw).GetAwaiter().GetResult();
                        Preferences.Remove("UserPW");
                    }
                }
                return pw;
            }
            set
            {
                // Assigning null deletes the secure entry. In both branches any leftover plain
                // preference copy is removed.
                if (value == null)
                {
                    SecureStorage.Remove("UserPW");
                }
                else
                {
                    SecureStorage.SetAsync("UserPW", value).GetAwaiter().GetResult();
                }
                Preferences.Remove("UserPW");
            }
        }

        public static string gsLangSet 
        {
            get { return Preferences.Get("Lang", "KO"); }
            set { Preferences.Set("Lang", value); }
        }

        public static string Cocd 
        {
            get { return Preferences.Get("COCD", "0"); }
            set { Preferences.Set("COCD", value); }   
        }

        public static string PlantCd 
        {
            get { return Preferences.Get("PLANTCD", "1"); }
            set { Preferences.Set("PLANTCD", value); }   
        }        

        public static string MacAddr
        {
            get { return Preferences.Get("MacAddr", "1"); }
            set { Preferences.Set("MacAddr", value); }
        }        
        
        public static string gsLocalIP 
        {
            get { return Preferences.Get("IP", "203.0.113.10"); }
            set { Preferences.Set("IP", value); }
        }


        public static string gsWhDiv 
        {
            get { return Preferences.Get("WHDIV", ""); }
            set { Preferences.Set("WHDIV", value); }
        }        
        

        /// <summary>
        /// These are not persisted and start empty on every launch.
        /// </summary>
        public static string gsUserNm = string.Empty;
        public static string gsMsgTitle = string.Empty;
        public static string gsProgID = string.Empty;
        public static string gsFormName = string.Empty;
        public static string gsPageTitle = string.Empty;

        /// <summary>
        /// Stays null until assigned, so readers must handle null.
        /// </summary>
        public static DataTable dtLanguage = null;
            
        public static bool Keyboard
        {
            get { return Preferences.Get("KEYBOARD", true); }
            set { Preferences.Set("KEYBOARD", value); }
        }

        public static bool Camera
        {
            get { return Preferences.Get("CAMERA", false); }
            set { Preferences.Set("CAMERA", value); }
        }

        public static string AutoUpdateUrl
        {
            // Built from gsLocalIP on each read, so a changed host takes effect at once.
            get { return "http://" + gsLocalIP + ":9292/AutoUpgrader/PDA_ANDROID/PDA/"; }
        }

        public static string WebUrl
        {
            get { return "http://" + gsLocalIP + ":9292/GUI/TELROTRA_WebSvr.asmx"; }
        }

        static IDroidService droidSvr;
        public static IDroidService DroidSvr
        {
            get
            {
                // If the lookup returns null, the field stays null and the lookup repeats on the
                // next read.
                if(droidSvr == null)
                {
                    droidSvr = DependencyService.Get<IDroidService>();
                }

                return droidSvr;
            }

        }

    }
}
