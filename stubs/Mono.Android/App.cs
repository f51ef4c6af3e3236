// Stand-in for Mono.Android (Android is not on these machines): Activity, Context, Intent, broadcasts,
// Bundle, Toast, MediaPlayer, Paint, dialogs and the other members the app's Android head and the
// Xamarin.Forms platform stand-in call. Lifecycles run on the main thread of ActivityThread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : ContextWrapper
    {
        static readonly Application app = new Application();
        public static Context Context => app;
    }

    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; internal set; }
        public int ContentLayout { get; private set; }

        internal void PerformCreate() { OnCreate(null); OnStart(); OnResume(); }
        internal void PerformDestroy() { OnPause(); OnStop(); OnDestroy(); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        /// <summary>
        /// Only records the layout id; Android would inflate the layout and put its views on the
        /// screen, which this stub never does.
        /// </summary>
        public void SetContentView(int layoutResID) => ContentLayout = layoutResID;
        public virtual void OnBackPressed() => Finish();
        /// <summary>
        /// Always returns false without passing the key on; Android's Activity hands the event to
        /// its window and views, and returns true when one of them consumes it.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => false;
        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper) action(); else ActivityThread.Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            ActivityThread.Finished(this);
        }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    // An alert dialog over the current activity: title, message and up to two buttons.
    public class AlertDialog
    {
        readonly Dictionary<DialogButtonType, (string text, Action action)> buttons = new Dictionary<DialogButtonType, (string, Action)>();
        public AlertDialog(Context context) { }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public event EventHandler CancelEvent;

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetButton(DialogButtonType which, string text, Action onClick) => buttons[which] = (text, onClick);
        public string ButtonText(DialogButtonType which) => buttons.TryGetValue(which, out var b) ? b.text : null;

        public void Show()
        {
            lock (ActivityThread.Dialogs) ActivityThread.Dialogs.Add(this);
            var labels = string.Join(" / ", new[] { DialogButtonType.Positive, DialogButtonType.Negative }.Select(ButtonText).Where(t => t != null));
            ActivityThread.Print("alert: " + Title + " / " + Message + " [" + labels + "]");
        }

        public void Dismiss() { lock (ActivityThread.Dialogs) ActivityThread.Dialogs.Remove(this); }

        internal void Click(bool positive)
        {
            var which = positive ? DialogButtonType.Positive : DialogButtonType.Negative;
            if (!buttons.ContainsKey(which)) which = buttons.Keys.FirstOrDefault();
            Dismiss();
            if (buttons.TryGetValue(which, out var b)) b.action?.Invoke();
        }

        internal void Cancel() { Dismiss(); CancelEvent?.Invoke(this, EventArgs.Empty); }
    }

    public class Instrumentation
    {
        // Sends a key press to the current activity and waits for it (not from the main thread).
        public void SendKeyDownUpSync(Keycode key)
        {
            if (Looper.MyLooper() == Looper.MainLooper) throw new InvalidOperationException("This method can not be called from the main application thread");
            var done = new System.Threading.ManualResetEventSlim();
            ActivityThread.Key(key);
            ActivityThread.Post(done.Set);
            done.Wait();
        }
    }
}

namespace Android.Views
{
    public class Window { public long TransitionBackgroundFadeDuration { get; set; } }
    public enum Keycode { Enter = 66 }
    public enum KeyEventActions { Down = 0, Up = 1 }
    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x4000000, NoAnimation = 0x10000, GrantReadUriPermission = 1 }

    public abstract class Context
    {
        public virtual Context ApplicationContext => Application.Context;
        public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(this, intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            ActivityThread.Register(receiver, filter, this);
            // Always returns null, even where Android would return the latest sticky broadcast
            // that matches the filter.
            return null;
        }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => ActivityThread.Unregister(receiver);
        public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(intent);
        // A permission is granted when the manifest asks for it (the user allows all on this device).
        public virtual Permission CheckSelfPermission(string permission) =>
            PackageManager.ManifestPermissions().Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    public class ContextWrapper : Context { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public string Action { get; set; }
        public Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        /// <summary>
        /// Only string extras are kept here; Android's Intent also carries numbers, bundles and
        /// other kinds of values.
        /// </summary>
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, UiMode = 0x200, ScreenLayout = 0x100, SmallestScreenSize = 0x800 }

    public static class PackageManager
    {
        // The permissions the app's AndroidManifest.xml (beside the app) asks for.
        internal static IEnumerable<string> ManifestPermissions()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidManifest.xml");
            if (!File.Exists(path)) return Enumerable.Empty<string>();
            return System.Xml.Linq.XDocument.Load(path).Descendants("uses-permission")
                .Select(e => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "name"));
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string RequestInstallPackages = "android.permission.REQUEST_INSTALL_PACKAGES";
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string s;
        Uri(string s) { this.s = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public override string ToString() => s;
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
        // The device's shared storage: a folder named by TELROTRA_DEVICE_STORAGE, else under the temp folder.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var root = System.Environment.GetEnvironmentVariable("TELROTRA_DEVICE_STORAGE");
            if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "telrotra-device");
            var dir = Path.Combine(root, type);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing in this stub; in Xamarin.Android it updates the resource ids of referenced
        /// library assemblies to the app's values.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }
    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are ignored: Show prints the text at once instead of displaying
        /// it for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => ActivityThread.Print("toast: " + text);
    }
}

namespace Android.Media
{
    public class MediaPlayer
    {
        string name;
        // Plays a raw resource of the app: the device shows the resource's name.
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { name = Android.Content.Res.Resources.EntryName(resid) };
        public void Start() => ActivityThread.Print("sound: " + name);
        /// <summary>
        /// Does nothing here; Android's MediaPlayer frees its native player resources on release.
        /// </summary>
        public void Release() { }
    }
}

namespace Android.Content.Res
{
    public static class Resources
    {
        // The name of a resource id, from the app's generated Resource class.
        internal static string EntryName(int id)
        {
            var res = ActivityThread.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
            var f = res?.GetNestedTypes().SelectMany(t => t.GetFields()).FirstOrDefault(x => x.IsLiteral && x.FieldType == typeof(int) && (int)x.GetRawConstantValue() == id);
            return f?.Name ?? id.ToString();
        }
    }
}

namespace Android.Graphics
{
    public class Paint
    {
        public float TextSize { get; set; } = 14;
        // Advance width as a sans-serif font gives it: narrow for Latin letters and digits, a full em for
        // Hangul and other wide characters.
        public float MeasureText(string text)
        {
            float w = 0;
            foreach (var c in text ?? "")
                w += TextSize * (c >= 0x1100 ? 1.0f : char.IsUpper(c) ? 0.65f : c == ' ' ? 0.28f : 0.55f);
            return w;
        }
    }
}
