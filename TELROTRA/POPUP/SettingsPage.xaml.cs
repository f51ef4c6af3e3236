/*
 * Popup page where the user picks keyboard show/hide and camera on/off, each as a pair of
 * checkboxes. OnAppearing checks one box of each pair from Global_Variable. The change handlers
 * write the choice back to Global_Variable and to an application resource. PopupClosedTask lets a
 * caller await the popup closing.
 */
#pragma warning disable 1591

namespace TELROTRA.POPUP {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// A new instance is created in every OnAppearing, so a caller should take PopupClosedTask
        /// after the popup has appeared to get the task for that showing.
        /// </summary>
        private global::System.Threading.Tasks.TaskCompletionSource<bool> _taskCompletionSource;
        
        public global::System.Threading.Tasks.Task<bool> PopupClosedTask {
            get {
                return _taskCompletionSource.Task;
            }
        }
        
        public SettingsPage() {
            this.InitializeComponent();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            if ((Global_Variable.Keyboard == true)) {
                SHOW_CHK.IsChecked = true;
            }
            else {
                HIDE_CHK.IsChecked = true;
            }
            if ((Global_Variable.Camera == true)) {
                CAMERA_ON.IsChecked = true;
            }
            else {
                CAMERA_OFF.IsChecked = true;
            }
            // Initialise the TaskCompletionSource.
            _taskCompletionSource = new global::System.Threading.Tasks.TaskCompletionSource<bool>();
        }
        
        protected override void OnDisappearing() {
            // Always completes with true, whichever way the popup closed; SetResult can run only
            // once per instance, so this relies on OnAppearing having made a fresh source.
            _taskCompletionSource.SetResult(true);
            base.OnDisappearing();
        }
        
        async void CancelButton_Clicked(object sender, global::System.EventArgs e) {
            // PopAllAsync removes every open popup, not only this one.
            await global::Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
        }
        
        void Keyboard_CheckedChanged(object sender, global::System.EventArgs e) {
            if ((SHOW_CHK.IsChecked == true)) {
                Global_Variable.Keyboard = true;
            }
            // Checked after SHOW_CHK, so if both boxes are checked the stored value ends as false.
            if ((HIDE_CHK.IsChecked == true)) {
                Global_Variable.Keyboard = false;
            }
            // Stores the value as an app-wide resource under "EnableKeyboard", so code reading
            // that key sees the new setting.
            global::Xamarin.Forms.Application.Current.Resources["EnableKeyboard"] = Global_Variable.Keyboard;
        }
        
        void Camera_CheckedChanged(object sender, global::System.EventArgs e) {
            if ((CAMERA_ON.IsChecked == true)) {
                Global_Variable.Camera = true;
            }
            if ((CAMERA_OFF.IsChecked == true)) {
                Global_Variable.Camera = false;
            }
            global::Xamarin.Forms.Application.Current.Resources["EnableCamera"] = Global_Variable.Camera;
        }
    }
}

#pragma warning restore 1591
