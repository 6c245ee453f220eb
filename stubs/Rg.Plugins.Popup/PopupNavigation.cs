// Stand-in for Rg.Plugins.Popup's PopupNavigation: a stack of popups that the host shows on top of the page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>The popups shown, the top one last.</summary>
        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToList(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            lock (_stack)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The popup is already shown.");
                _stack.Add(page);
            }
            if (page.Parent == null)
                page.Parent = Application.Current;
            page.SendAppearing();
            if (animate && page.Animation != null)
                await page.Animation.Appearing(page.Content, page);
        });

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_stack)
                top = _stack.LastOrDefault() ?? throw new InvalidOperationException("No popup is shown.");
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
                await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            lock (_stack)
            {
                if (!_stack.Remove(page))
                    throw new InvalidOperationException("The popup is not shown.");
            }
            if (animate && page.Animation != null)
                await page.Animation.Disappearing(page.Content, page);
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
        });

        static Task OnMainThread(Func<Task> work)
        {
            bool onMain;
            try { onMain = !Device.IsInvokeRequired; }
            catch (InvalidOperationException) { onMain = true; } // no platform yet: the caller's thread is the only one
            return onMain ? work() : Device.InvokeOnMainThreadAsync(work);
        }
    }
}
