// Stand-in for Rg.Plugins.Popup (not served): the popup stack. Stack changes take effect at once
// under a lock (callers on worker threads test PopupStack right after PushAsync); showing and hiding
// (Parent, Appearing/Disappearing) run on the UI thread, in call order, and
// the returned task completes when they are done. The screen underneath gets no Disappearing.
// The popup's Parent is Application.Current while it is shown (resources, and the platform sees it
// through Application.PageAppearing / PageDisappearing).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        sealed class PopupStackNavigation : IPopupNavigation
        {
            readonly object gate = new object();
            readonly List<PopupPage> stack = new List<PopupPage>();
            int queued; // UI-thread work posted and not yet run: later work goes behind it

            public IReadOnlyList<PopupPage> PopupStack { get { lock (gate) return stack.ToArray(); } }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null) throw new ArgumentNullException(nameof(page));
                lock (gate)
                {
                    if (stack.Contains(page)) throw new InvalidOperationException("The page is already on the popup stack.");
                    stack.Add(page);
                }
                return OnUiThread(() =>
                {
                    page.Parent = Application.Current;
                    page.SendAppearing();
                });
            }

            public Task PopAsync(bool animate = true)
            {
                PopupPage page;
                lock (gate)
                {
                    if (stack.Count == 0) return Task.FromException(new InvalidOperationException("No page in the popup stack."));
                    page = stack[stack.Count - 1];
                    stack.RemoveAt(stack.Count - 1);
                }
                return OnUiThread(() => Hide(page));
            }

            public Task PopAllAsync(bool animate = true)
            {
                PopupPage[] pages;
                lock (gate)
                {
                    pages = stack.ToArray();
                    stack.Clear();
                }
                if (pages.Length == 0) return Task.CompletedTask;
                return OnUiThread(() => { for (int i = pages.Length - 1; i >= 0; i--) Hide(pages[i]); });
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (page == null) throw new ArgumentNullException(nameof(page));
                lock (gate)
                    if (!stack.Remove(page)) return Task.CompletedTask;
                return OnUiThread(() => Hide(page));
            }

            void Hide(PopupPage page)
            {
                page.SendDisappearing();
                page.Parent = null;
            }

            Task OnUiThread(Action work)
            {
                bool inline;
                lock (gate)
                {
                    inline = queued == 0 && !Device.IsInvokeRequired;
                    if (!inline) queued++;
                }
                if (inline)
                {
                    try { work(); return Task.CompletedTask; }
                    catch (Exception e) { return Task.FromException(e); }
                }
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                Device.BeginInvokeOnMainThread(() =>
                {
                    try { work(); done.SetResult(true); }
                    catch (Exception e) { done.SetException(e); }
                    finally { lock (gate) queued--; }
                });
                return done.Task;
            }
        }
    }
}
