// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, whose real build needs
// Android): Forms.Init with the platform services (runtime platform Android, one UI thread: Android's
// main thread), the system resources provider, and FormsAppCompatActivity.LoadApplication doing the
// renderer's duties: pages made platform-enabled, Appearing/Disappearing when the main page, the
// navigation stack or popups change, alerts shown as Android dialogs, focus (one focused view), the
// Enter key (Completed of the focused edit) and the back key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Internals;
using XApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
            IsInitialized = true;
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            readonly Handler main = new Handler(Looper.MainLooper);
            public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => main.Post(action);
            public Ticker CreateTicker() => new MainTicker(main);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
            public Color GetNamedColor(string name) => Color.Default;
            // Android's sizes in sp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await new HttpClient().GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            }
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => ActivityThread.Print("open: " + uri);
            public void QuitApplication() => ActivityThread.CurrentActivity?.Finish();
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick() { if (callback()) main.PostDelayed(Tick, (long)interval.TotalMilliseconds); }
                main.PostDelayed(Tick, (long)interval.TotalMilliseconds);
            }
        }

        // Animation frames, about 60 a second, on the main thread.
        sealed class MainTicker : Ticker
        {
            readonly Handler main;
            bool on;
            public MainTicker(Handler main) { this.main = main; }
            protected override void EnableTimer() { on = true; main.PostDelayed(Frame, 16); }
            protected override void DisableTimer() => on = false;
            void Frame()
            {
                if (!on) return;
                SendSignals();
                main.PostDelayed(Frame, 16);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class FormsAppCompatActivity : Activity
    {
        XApplication application;
        VisualElement focused;
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, object> attached = new System.Runtime.CompilerServices.ConditionalWeakTable<Element, object>();
        readonly List<Page> shown = new List<Page>(); // pages and popups on screen, the top one last

        // The page the screen shows under any popup: the main page, or its navigation's current page.
        public Page CurrentPage
        {
            get
            {
                Page p = application?.MainPage;
                while (p is IPageContainer<Page> c && c.CurrentPage != null) p = c.CurrentPage;
                return p;
            }
        }

        public VisualElement FocusedElement => focused;

        protected void LoadApplication(XApplication app)
        {
            application = app ?? throw new ArgumentNullException(nameof(app));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => RunOnUiThread(() => ShowAlert(args)));
            app.PageAppearing += (s, page) =>
            {
                Attach(page);
                if (page is IPageContainer<Page>) return;
                shown.Add(page);
                ActivityThread.Print((IsWithin(page, app.MainPage) ? "page: " : "popup: ") + page.GetType().FullName);
                new Handler(Looper.MainLooper).Post(InitialFocus);
            };
            app.PageDisappearing += (s, page) =>
            {
                if (!IsWithin(page, app.MainPage) && !(page is IPageContainer<Page>)) ActivityThread.Print("popup closed: " + page.GetType().FullName);
                Hidden(page);
            };
            app.PropertyChanging += (s, e) => { if (application == app && e.PropertyName == nameof(XApplication.MainPage)) app.MainPage?.SendDisappearing(); };
            app.PropertyChanged += (s, e) => { if (application == app && e.PropertyName == nameof(XApplication.MainPage)) Show(app.MainPage); };
            Show(app.MainPage);
        }

        // Android destroys the views: the pages disappear and alerts go nowhere.
        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            var app = application;
            application = null;
            app?.MainPage?.SendDisappearing();
        }

        void Show(Page page)
        {
            if (page == null) return;
            RunOnUiThread(() =>
            {
                if (application == null || page != application.MainPage) return;
                Attach(page);
                page.SendAppearing();
            });
        }

        // What creating a renderer does for the element: the page is platform-enabled, every view in it
        // can take focus, and a navigation page's pushes and pops change which page appears.
        void Attach(Element e)
        {
            if (attached.TryGetValue(e, out _)) return;
            attached.Add(e, null);
            if (e is Page page)
            {
                page.IsPlatformEnabled = true;
                page.DescendantAdded += (s, a) => RunOnUiThread(() => Attach(a.Element));
            }
            if (e is VisualElement v)
            {
                v.FocusChangeRequested += OnFocusChangeRequested;
                // A view that becomes shown or enabled may take the focus nobody holds (Android does so too).
                v.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(VisualElement.IsVisible) || a.PropertyName == nameof(VisualElement.IsEnabled))
                        new Handler(Looper.MainLooper).Post(InitialFocus);
                };
            }
            if (e is NavigationPage nav)
            {
                nav.Pushed += (s, a) => RunOnUiThread(() =>
                {
                    if (nav != application?.MainPage) return;
                    var stack = nav.Navigation.NavigationStack;
                    if (stack.Count > 1) stack[stack.Count - 2].SendDisappearing();
                    a.Page.SendAppearing();
                });
                nav.Popped += (s, a) => RunOnUiThread(() =>
                {
                    if (nav != application?.MainPage) return;
                    a.Page.SendDisappearing();
                    Hidden(a.Page);
                    nav.CurrentPage?.SendAppearing();
                });
                nav.PoppedToRoot += (s, a) => RunOnUiThread(() =>
                {
                    if (nav != application?.MainPage) return;
                    foreach (var p in ((PoppedToRootEventArgs)a).PoppedPages) { p.SendDisappearing(); Hidden(p); }
                    nav.CurrentPage?.SendAppearing();
                });
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList()) Attach(child);
        }

        static bool IsWithin(Element e, Element ancestor)
        {
            for (; e != null; e = e.Parent) if (e == ancestor) return true;
            return false;
        }

        void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            var v = (VisualElement)sender;
            if (args.Focus && !(v.IsVisible && v.IsEnabled)) return;
            RunOnUiThread(() => SetFocus(v, args.Focus));
            args.Result = true;
        }

        // A page or popup left the screen (a popped page no longer reaches the application's event); the focus
        // it held goes to the page or popup beneath, one that had none keeps none.
        void Hidden(Page page)
        {
            if (!shown.Remove(page) || focused == null || !IsWithin(focused, page)) return;
            SetFocus(focused, false);
            new Handler(Looper.MainLooper).Post(InitialFocus);
        }

        // As Android gives a shown window's first focusable text field the focus: when the page or popup on
        // top has an edit and the focus is not in it, its first shown, enabled, writable edit takes it.
        void InitialFocus()
        {
            var top = shown.LastOrDefault();
            if (top == null || (focused != null && IsWithin(focused, top))) return;
            var edit = Tree(top).OfType<VisualElement>().FirstOrDefault(IsFocusableEdit);
            if (edit != null) SetFocus(edit, true);
        }

        static IEnumerable<Element> Tree(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.ToList().SelectMany(Tree));

        static bool IsFocusableEdit(VisualElement v)
        {
            for (Element e = v; e != null; e = e.Parent)
                if (e is VisualElement ve && (!ve.IsVisible || !ve.IsEnabled)) return false;
            var t = v.GetType();
            return t.GetEvent("Completed") != null && t.GetProperty("Text") != null && !(t.GetProperty("IsReadOnly")?.GetValue(v) is true);
        }

        void SetFocus(VisualElement v, bool focus)
        {
            if (focus)
            {
                if (focused == v) return;
                if (focused != null) focused.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                focused = v;
                v.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            }
            else if (focused == v)
            {
                focused = null;
                v.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        void ShowAlert(AlertArguments args)
        {
            var dialog = new AlertDialog(this);
            dialog.SetTitle(args.Title);
            dialog.SetMessage(args.Message);
            if (args.Accept != null) dialog.SetButton(DialogButtonType.Positive, args.Accept, () => args.SetResult(true));
            if (args.Cancel != null) dialog.SetButton(DialogButtonType.Negative, args.Cancel, () => args.SetResult(false));
            dialog.CancelEvent += (s, e) => args.SetResult(false);
            dialog.Show();
        }

        // The Enter key (return key Done) ends editing of the focused edit: its focus is cleared, then its Completed event.
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.KeyCode != Keycode.Enter || e.Action != KeyEventActions.Up || focused == null) return base.DispatchKeyEvent(e);
            var edit = focused;
            SetFocus(edit, false);
            if (edit is IEntryController entry) entry.SendCompleted();
            else edit.GetType().GetMethod("RaiseCompleted", Type.EmptyTypes)?.Invoke(edit, null);
            return true;
        }

        // The back key goes to the page on top; when it does not handle it the activity ends.
        public override void OnBackPressed()
        {
            if (application?.MainPage != null && application.MainPage.SendBackButtonPressed()) return;
            base.OnBackPressed();
        }
    }
}
