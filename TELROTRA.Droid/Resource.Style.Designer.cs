namespace TELROTRA.Droid {
    public partial class Resource {
        
        public partial class Style {
            
            // aapt resource value: 0x7F130000
            public const int MainTheme = 2131951616;
            
            // aapt resource value: 0x7F130001
            public const int MyTheme_Splash = 2131951617;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
