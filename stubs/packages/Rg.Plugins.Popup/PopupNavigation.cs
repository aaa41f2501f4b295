// Stand-in for Rg.Plugins.Popup: IPopupNavigation, PopupNavigation.Instance (the popup stack) and Popup.SendBackPressed (what the Android head calls on the hardware back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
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
        static readonly Lazy<IPopupNavigation> implementation = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());
        public static IPopupNavigation Instance => implementation.Value;
    }

    // Popups show immediately (animations are not played): a pushed page joins the element tree under the application and appears; a removed one disappears and leaves it.
    class PopupNavigationImpl : IPopupNavigation
    {
        readonly object gate = new object();
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (gate) return stack.ToList(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (gate)
            {
                if (stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                stack.Add(page);
            }
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (gate)
            {
                if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                top = stack[stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        public Task PopAllAsync(bool animate = true)
        {
            List<PopupPage> pages;
            lock (gate)
            {
                if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                pages = stack.ToList();
            }
            return Task.WhenAll(pages.Select(page => RemovePageAsync(page, animate)));
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (gate)
                if (!stack.Contains(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            page.SendDisappearing();
            page.Parent = null;
            lock (gate) stack.Remove(page);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The hardware back while popups are shown goes to the top one; unless its OnBackButtonPressed handles it (returns true) the popup is closed.
        // Returns false, after calling backPressedHandler, when no popup is shown.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            var top = stack[stack.Count - 1];
            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
