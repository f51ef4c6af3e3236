// Stand-in for the handheld terminal that runs the app (Android is not on these machines): its screen,
// touch, hardware scanner, back key, soft keyboard, camera and file chooser. It launches the app's
// launcher activity (from the app's AndroidManifest.xml) on the Android stand-in and acts on the page
// or popup on top. Program.Main reads the commands from standard input; tests call the methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using BarcodeScanner.Mobile.XamarinForms;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Services;
using TELROTRA.Droid;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using XApplication = Xamarin.Forms.Application;

namespace TELROTRA.Device
{
    public class Device
    {
        readonly List<string> log = new List<string>();

        public Device() { ActivityThread.Output += Print; }

        // Every line the device has shown, in order (page changes, popups, alerts, toasts, sounds, answers).
        public event Action<string> Printed;
        public IReadOnlyList<string> Log { get { lock (log) return log.ToArray(); } }
        public int LogCount { get { lock (log) return log.Count; } }

        void Print(string line)
        {
            lock (log) log.Add(line);
            Printed?.Invoke(line);
        }

        // Launches the app as the launcher does: the activity the manifest marks MAIN/LAUNCHER. A running
        // app's process ends first (popups closed, activities destroyed), so each Start is a fresh start.
        // Its web calls in flight are let finish before that: this one process cannot end them as Android
        // does, and their answers (an alert) would reach the new app.
        public void Start()
        {
            if (Android.OS.Looper.MainLooper != null)
            {
                Settle();
                OnMain(() => { PopupNavigation.Instance.PopAllAsync(false); ActivityThread.KillProcess(); return 0; });
            }
            var manifest = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidManifest.xml"));
            XName name = XNamespace.Get("http://schemas.android.com/apk/res/android") + "name";
            var launcher = manifest.Descendants("activity").First(a => a.Descendants("action").Any(x => (string)x.Attribute(name) == "android.intent.action.MAIN"));
            ActivityThread.Launch(typeof(MainActivity).Assembly.GetType((string)launcher.Attribute(name), true));
        }

        // Ends the running app and starts it again (the same as Start).
        public void Restart() => Start();

        // Waits until cond holds (checked on the app's main thread) or the time is up; returns cond.
        public bool WaitFor(Func<bool> cond, int timeoutMs = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                bool ok;
                try { ok = OnMain(cond); } catch { ok = false; }
                if (ok || DateTime.UtcNow > end) return ok;
                Thread.Sleep(50);
            }
        }

        // Waits for a printed line containing text, among the lines from index `from` on.
        public bool WaitForLine(string text, int from = 0, int timeoutMs = 15000) =>
            WaitFor(() => Log.Skip(from).Any(l => l.Contains(text)), timeoutMs);

        // Waits until the app is quiet: no loading spinner up, nothing printed for quietMs, the main thread idle.
        public void Settle(int quietMs = 700, int timeoutMs = 30000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            int n = -1;
            while (DateTime.UtcNow < end)
            {
                bool busy = OnMain(() => PopupNavigation.Instance.PopupStack.Any(IsSpinner));
                if (!busy && LogCount == n) return;
                n = LogCount;
                Thread.Sleep(busy ? 100 : quietMs);
            }
        }

        // ---- what the screen shows ----

        public Page Page => OnMain(() => TopPage(false));
        // The loading spinner only covers the page for a moment: what the page shows is read through it.
        static bool IsSpinner(Page p) => p.GetType().Name == "LoadingPage";
        static Page TopPage(bool underSpinner) =>
            (Page)PopupNavigation.Instance.PopupStack.LastOrDefault(p => !underSpinner || !IsSpinner(p)) ?? (ActivityThread.CurrentActivity as MainActivity)?.CurrentPage;
        public string PageName => Page?.GetType().FullName;
        public string Alert => OnMain(() => ActivityThread.CurrentDialog is AlertDialog d ? d.Title + " / " + d.Message : null);
        public bool IsShown(string name) => OnMain(() => Locate(name, false, true).view != null);
        public string Text(string name) => OnMain(() => ValueOf(Locate(name, true, true).view));
        public T Find<T>(string name) where T : Element => OnMain(() => (T)Locate(name, true, true).view);

        // The page or popup on top: its class, each shown named view with its text, value or check,
        // the buttons' captions and the grids' rows.
        public string Show()
        {
            var text = OnMain(() =>
            {
                var page = Page;
                var sb = new StringBuilder("show: " + page?.GetType().FullName);
                if (page == null) return sb.ToString();
                if (ActivityThread.CurrentDialog is AlertDialog d) sb.Append("\n  alert: " + d.Title + " / " + d.Message);
                var named = new HashSet<Element>();
                foreach (var f in Fields(page.GetType()))
                {
                    if (!(f.GetValue(page) is View v) || !named.Add(v) || !Shown(v) || v is Layout) continue;
                    sb.Append("\n  " + f.Name + " (" + v.GetType().Name + "): " + ValueOf(v) + (v.IsFocused ? " [focused]" : "")
                        + (v is TextEdit t && t.IsEndIconVisible && t.EndIcon != null ? " [icon]" : ""));
                    if (v is DataGridView g) AppendRows(sb, g);
                }
                var buttons = Tree(page).Where(e => !named.Contains(e) && Shown(e) && (e is SimpleButton || e is Button)).Select(ValueOf).Where(s => !string.IsNullOrEmpty(s));
                if (buttons.Any()) sb.Append("\n  buttons: " + string.Join(" | ", buttons));
                foreach (var g in Tree(page).OfType<DataGridView>().Where(g => !named.Contains(g) && Shown(g))) AppendRows(sb, g);
                return sb.ToString();
            });
            Print(text);
            return text;
        }

        static void AppendRows(StringBuilder sb, DataGridView g)
        {
            var rows = g.GetRows();
            for (int i = 0; i < rows.Count; i++) sb.Append("\n    row " + i + ": " + string.Join(" | ", Cells(rows[i])));
        }

        static IEnumerable<string> Cells(object row) => row is DataRow r
            ? r.ItemArray.Select(x => x?.ToString())
            : row.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.GetValue(row)?.ToString());

        // ---- commands ----

        // The hardware scanner reads text: the broadcast MainActivity registered its receiver for.
        public void Scan(string text) =>
            ActivityThread.SendBroadcast(new Intent(MainActivity.ScanAction).PutExtra(MainActivity.ScanExtras[0], text));

        // A touch on the view with that name or shown text, or on a grid row showing that text.
        public void Tap(string name) => OnMain(() =>
        {
            NoDialog();
            if (name.EndsWith(".icon"))
            {
                // The icon at the end of an edit (the camera scan icon).
                var edit = Locate(name.Substring(0, name.Length - 5), true).view as TextEdit;
                if (edit?.IsEndIconVisible != true || edit.EndIcon == null) throw new ArgumentException(name + " is not shown");
                edit.RaiseEndIconClicked();
                return 0;
            }
            var (view, grid, row) = Locate(name, true);
            if (grid != null) { grid.RaiseTap(row); return 0; }
            if (TouchEffect.GetCommand(view) != null) TouchEffect.Touch(view);
            else if (view is SimpleButton sb) sb.RaiseClicked();
            else if (view is Button b) ((IButtonController)b).SendClicked();
            else if (view is CheckEdit c) c.IsChecked = !(c.IsChecked ?? false);
            else if (view is CheckBox cb) cb.IsChecked = !cb.IsChecked;
            else if (view is TextEdit || view is Entry) ((VisualElement)view).Focus();
            else
            {
                for (Element e = view; e != null; e = e.Parent)
                    if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer t) { t.SendTapped(v); return 0; }
                throw new ArgumentException(name + " does not take a touch");
            }
            return 0;
        });

        // Focuses the edit, types the text and presses Enter. On a date edit, text (yyyy-MM-dd) is the day
        // chosen in its picker: the edit's Date, no Enter.
        public void Type(string name, string text)
        {
            bool enter = OnMain(() =>
            {
                NoDialog();
                var view = (VisualElement)Locate(name, true).view;
                if (view is DateEdit date)
                {
                    if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                        throw new ArgumentException(text + " is not a date (yyyy-MM-dd)");
                    date.Date = day;
                    return false;
                }
                var prop = view.GetType().GetProperty("Text");
                if (prop == null || !view.Focus()) throw new ArgumentException(name + " is not an edit");
                prop.SetValue(view, text);
                return true;
            });
            if (enter) ActivityThread.Key(Android.Views.Keycode.Enter);
        }

        // Chooses the item showing caption in a combo.
        public void Pick(string name, string caption) => OnMain(() =>
        {
            NoDialog();
            var combo = Locate(name, true).view as ComboBoxEdit ?? throw new ArgumentException(name + " is not a combo");
            var items = combo.ItemList();
            var item = items.FirstOrDefault(i => combo.DisplayOf(i) == caption)
                ?? throw new ArgumentException(name + " has no item " + caption + " (items: " + string.Join(" | ", items.Select(combo.DisplayOf)) + ")");
            combo.SelectedItem = item;
            return 0;
        });

        // Swipes the grid row showing rowText and touches its swipe button showing caption.
        public void Swipe(string rowText, string caption) => OnMain(() =>
        {
            NoDialog();
            foreach (var g in Tree(Page).OfType<DataGridView>().Where(Shown))
            {
                var rows = g.GetRows();
                int row = rows.ToList().FindIndex(r => Cells(r).Contains(rowText));
                var item = g.EndSwipeItems.FirstOrDefault(i => i.Caption == caption);
                if (row >= 0 && item != null) { item.RaiseTap(row, rows[row]); return 0; }
            }
            throw new ArgumentException("no swipe button " + caption + " on a row showing " + rowText);
            return 0;
        });

        public void Back() => ActivityThread.BackKey();

        // Touches a button of the open alert: yes = its accept button, no = its cancel button.
        public void Answer(bool yes)
        {
            if (!ActivityThread.AnswerDialog(yes)) throw new InvalidOperationException("no alert is open");
        }

        // The camera sees a code: the camera view on top detects it.
        public void Camera(string text) => OnMain(() =>
        {
            var cam = Tree(Page).OfType<CameraView>().FirstOrDefault() ?? throw new InvalidOperationException("no camera view is open");
            cam.Detect(text);
            return 0;
        });

        // The file chooser will return that file.
        public void File(string path) => Xamarin.Essentials.FilePicker.NextPickPath = Path.GetFullPath(path);

        // Runs one command line; returns what `show` shows, else null.
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            string First() => rest.Split(new[] { ' ' }, 2)[0];
            string Second() => rest.Contains(" ") ? rest.Split(new[] { ' ' }, 2)[1] : "";
            switch (cmd)
            {
                case "": return null;
                case "scan": Scan(rest); break;
                case "tap": Tap(rest); break;
                case "type": Type(First(), Second()); break;
                case "pick": Pick(First(), Second()); break;
                case "swipe": Swipe(First(), Second()); break;
                case "back": Back(); break;
                case "yes": Answer(true); break;
                case "no": Answer(false); break;
                case "camera": Camera(rest); break;
                case "file": File(rest); break;
                case "show": return Show();
                default: throw new ArgumentException("unknown command " + cmd + " (scan, tap, type, pick, swipe, back, yes, no, camera, file, show)");
            }
            return null;
        }

        // ---- finding views ----

        static void NoDialog()
        {
            if (ActivityThread.CurrentDialog != null) throw new InvalidOperationException("an alert is open: answer it (yes/no) first");
        }

        // The view named so (x:Name or field) on the top page, for reads the one under the loading spinner,
        // else a shown view showing that text, else a grid row with a cell showing it.
        (Element view, DataGridView grid, int row) Locate(string name, bool required, bool read = false)
        {
            var page = TopPage(read) ?? throw new InvalidOperationException("no page is shown");
            Element found = null;
            try { found = page.FindByName<Element>(name); } catch { }
            found = found ?? Fields(page.GetType()).FirstOrDefault(f => f.Name == name)?.GetValue(page) as Element;
            if (found != null && Shown(found)) return (found, null, -1);
            found = Tree(page).FirstOrDefault(e => Shown(e) && !(e is Layout) && ValueOf(e) == name);
            if (found != null) return (found, null, -1);
            foreach (var g in Tree(page).OfType<DataGridView>().Where(Shown))
            {
                var rows = g.GetRows();
                for (int i = 0; i < rows.Count; i++) if (Cells(rows[i]).Contains(name)) return (g, g, i);
            }
            if (required) throw new ArgumentException("no view " + name + " is shown on " + page.GetType().Name);
            return (null, null, -1);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(View).IsAssignableFrom(f.FieldType)) yield return f;
        }

        static IEnumerable<Element> Tree(Element e)
        {
            if (e == null) yield break;
            yield return e;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList())
                foreach (var d in Tree(c)) yield return d;
        }

        static bool Shown(Element e)
        {
            for (; e != null; e = e.Parent) if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        static string ValueOf(Element e)
        {
            switch (e)
            {
                case ComboBoxEdit c: return c.DisplayText;
                case CheckEdit c: return (c.Label ?? "") + (c.IsChecked == true ? " [x]" : " [ ]");
                case CheckBox c: return c.IsChecked ? "[x]" : "[ ]";
                case DateEdit t: return t.Date?.ToString(string.IsNullOrEmpty(t.DisplayFormat) ? "yyyy-MM-dd" : t.DisplayFormat, CultureInfo.InvariantCulture);
                case DataGridView g: return g.GetRows().Count + " rows";
                case SimpleButton b when string.IsNullOrEmpty(b.Text): return (b.Icon as FileImageSource)?.File; // icon-only: its icon's name
                case null: return null;
            }
            return e.GetType().GetProperty("Text")?.GetValue(e) as string;
        }

        // Runs f on the app's main thread (as touches are) and returns its result.
        static T OnMain<T>(Func<T> f)
        {
            if (Android.OS.Looper.MainLooper == null || Android.OS.Looper.MyLooper() != null) return f();
            T result = default;
            Exception err = null;
            using (var done = new ManualResetEventSlim())
            {
                ActivityThread.Post(() => { try { result = f(); } catch (Exception e) { err = e; } finally { done.Set(); } });
                if (!done.Wait(30000)) throw new TimeoutException("the app's main thread does not answer");
            }
            if (err != null) throw err is TargetInvocationException t ? t.InnerException : err;
            return result;
        }
    }
}
