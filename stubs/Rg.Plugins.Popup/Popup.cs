// Stand-in for Rg.Plugins.Popup's Android part (not served): what an Android app's MainActivity calls.
using System;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context) { }

        // The hardware back key: with a popup open, the top popup gets it (SendBackButtonPressed) and is
        // removed unless it handled it; returns true. With none, backPressedHandler runs; returns false.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            var top = stack[stack.Count - 1];
            if (!top.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
