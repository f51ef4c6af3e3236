// Stand-in for Android's process side (Mono.Android, not on these machines): the main thread with its
// message queue (Looper/Handler), the activities it starts and finishes, registered broadcast
// receivers, open dialogs, and the lines the device shows (toasts, sounds, dialogs). The device
// program drives it; the app reaches it only through the Android API members in this assembly.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;

namespace Android.App
{
    public static class ActivityThread
    {
        static readonly List<Activity> activities = new List<Activity>();
        static readonly List<(BroadcastReceiver, IntentFilter, Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        internal static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();

        // Every line the device shows (toast, sound, dialog, crash): the device program prints them.
        public static event Action<string> Output;
        public static void Print(string line) => Output?.Invoke(line);

        // The app's assembly (where its Resource class lives): that of the first activity launched.
        public static Assembly AppAssembly { get; private set; }

        public static IReadOnlyList<Activity> Activities { get { lock (activities) return activities.ToArray(); } }
        public static Activity CurrentActivity => Activities.LastOrDefault(a => !a.IsFinishing);
        public static AlertDialog CurrentDialog { get { lock (Dialogs) return Dialogs.LastOrDefault(); } }

        // Starts the main thread (once) and launches the activity as the launcher does.
        public static void Launch(Type activity)
        {
            Android.OS.Looper.PrepareMainLooper();
            AppAssembly = activity.Assembly;
            StartActivity(null, new Intent(Application.Context, activity).AddFlags(ActivityFlags.NewTask));
        }

        internal static void StartActivity(Context from, Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null)
            {
                Print("intent: " + intent.Action + " " + intent.Data + " " + intent.Type);
                return;
            }
            Post(() =>
            {
                if ((intent.Flags & ActivityFlags.ClearTop) != 0)
                {
                    var running = Activities.FirstOrDefault(a => a.GetType() == type && !a.IsFinishing);
                    if (running != null)
                    {
                        foreach (var a in Activities.SkipWhile(a => a != running).Skip(1)) a.Finish();
                        running.Intent = intent;
                        return;
                    }
                }
                var act = (Activity)Activator.CreateInstance(type);
                act.Intent = intent;
                lock (activities) activities.Add(act);
                act.PerformCreate();
            });
        }

        internal static void Finished(Activity act)
        {
            Post(() =>
            {
                lock (activities) activities.Remove(act);
                act.PerformDestroy();
                if (Activities.Count == 0) Print("app closed");
            });
        }

        // The process ends, as when Android kills it (call on the main thread): activities are destroyed,
        // receivers and dialogs go.
        public static void KillProcess()
        {
            foreach (var a in Activities)
            {
                lock (activities) activities.Remove(a);
                a.IsFinishing = true;
                a.PerformDestroy();
            }
            lock (receivers) receivers.Clear();
            lock (Dialogs) Dialogs.Clear();
        }

        internal static void Register(BroadcastReceiver r, IntentFilter f, Context c) { lock (receivers) receivers.Add((r, f, c)); }
        internal static void Unregister(BroadcastReceiver r) { lock (receivers) receivers.RemoveAll(x => x.Item1 == r); }

        // Delivers the broadcast on the main thread to every receiver whose filter has its action.
        public static void SendBroadcast(Intent intent)
        {
            Post(() =>
            {
                (BroadcastReceiver, IntentFilter, Context)[] list;
                lock (receivers) list = receivers.Where(x => x.Item2.HasAction(intent.Action)).ToArray();
                foreach (var (r, _, c) in list) r.OnReceive(c, intent);
            });
        }

        // The hardware back key.
        public static void BackKey() => Post(() =>
        {
            var d = CurrentDialog;
            if (d != null) d.Cancel();
            else CurrentActivity?.OnBackPressed();
        });

        // A key of the soft keyboard, to the current activity.
        public static void Key(Android.Views.Keycode code) => Post(() =>
        {
            var a = CurrentActivity;
            a?.DispatchKeyEvent(new Android.Views.KeyEvent(Android.Views.KeyEventActions.Down, code));
            a?.DispatchKeyEvent(new Android.Views.KeyEvent(Android.Views.KeyEventActions.Up, code));
        });

        // Touches a button of the open dialog: positive (yes) or negative (no); a dialog with one
        // button takes either answer on it.
        public static bool AnswerDialog(bool positive)
        {
            var d = CurrentDialog;
            if (d == null) return false;
            Post(() => d.Click(positive));
            return true;
        }

        public static void Post(Action a) => Android.OS.Looper.MainLooper.Enqueue(a);
    }
}

namespace Android.OS
{
    public sealed class Looper
    {
        public static Looper MainLooper { get; private set; }
        public static Looper MyLooper() => MainLooper != null && Thread.CurrentThread == MainLooper.thread ? MainLooper : null;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread thread;
        public Thread Thread => thread;

        public static void PrepareMainLooper()
        {
            lock (typeof(Looper))
            {
                if (MainLooper != null) return;
                var l = new Looper();
                l.thread = new Thread(l.Loop) { IsBackground = true, Name = "main" };
                MainLooper = l;
                l.thread.Start();
            }
        }

        internal void Enqueue(Action a) => queue.Add(a);

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext(this));
            foreach (var a in queue.GetConsumingEnumerable())
            {
                try { a(); }
                catch (Exception e) { Android.App.ActivityThread.Print("FATAL EXCEPTION: main: " + e); }
            }
        }

        // Android's main thread has a synchronization context that posts to its queue: awaits in UI
        // code resume there, and an exception of an async void method is thrown there.
        sealed class MainContext : SynchronizationContext
        {
            readonly Looper looper;
            public MainContext(Looper l) { looper = l; }
            public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == looper.thread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception err = null;
                    looper.Enqueue(() => { try { d(state); } catch (Exception e) { err = e; } finally { done.Set(); } });
                    done.Wait();
                    if (err != null) throw err;
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        static readonly HashSet<Timer> timers = new HashSet<Timer>(); // keeps pending timers alive
        readonly Looper looper;
        public Handler(Looper looper) { this.looper = looper; }
        public bool Post(Action action) { looper.Enqueue(action); return true; }
        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer t = null;
            t = new Timer(_ => { lock (timers) timers.Remove(t); t.Dispose(); looper.Enqueue(action); }, null, Timeout.Infinite, Timeout.Infinite);
            lock (timers) timers.Add(t);
            t.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }
    }
}
