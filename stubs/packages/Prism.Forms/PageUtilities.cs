// Stand-in for Prism.Forms: Prism.Common.PageUtilities (lifecycle calls on a page and its view model, page destruction) and IPageAware.
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Common
{
    public interface IPageAware
    {
        Page Page { get; set; }
    }

    static class PageUtilities
    {
        public static void OnNavigatingTo(Page page, NavigationParameters parameters) => Invoke(page, nameof(INavigatingAware.OnNavigatingTo), parameters);

        public static void OnNavigatedFrom(Page page, NavigationParameters parameters) => Invoke(page, nameof(INavigatedAware.OnNavigatedFrom), parameters);

        public static void OnNavigatedTo(Page page, NavigationParameters parameters) => Invoke(page, nameof(INavigatedAware.OnNavigatedTo), parameters);

        // The page, then its view model; a TabbedPage passes the call on to its current tab (and that tab's current page).
        static void Invoke(Page page, string method, NavigationParameters parameters)
        {
            if (page == null) return;
            Call(page, method, parameters);
            if (HasOwnViewModel(page)) Call(page.BindingContext, method, parameters);
            if (page is TabbedPage tabbed) Invoke(tabbed.CurrentPage is NavigationPage nav ? nav.CurrentPage : tabbed.CurrentPage, method, parameters);
        }

        static void Call(object target, string method, NavigationParameters parameters)
        {
            switch (method)
            {
                case nameof(INavigatedAware.OnNavigatedTo) when target is INavigatedAware navigated: navigated.OnNavigatedTo(parameters); return;
                case nameof(INavigatedAware.OnNavigatedFrom) when target is INavigatedAware navigated: navigated.OnNavigatedFrom(parameters); return;
                case nameof(INavigatingAware.OnNavigatingTo) when target is INavigatingAware navigating: navigating.OnNavigatingTo(parameters); return;
            }
            if (target is INavigationAware)
                target.GetType().GetMethod(method, new[] { typeof(INavigationParameters) })?.Invoke(target, new object[] { parameters });
        }

        // A binding context set on the page itself, not one inherited from the page that contains it.
        static bool HasOwnViewModel(Page page) => page.BindingContext != null && !ReferenceEquals(page.BindingContext, page)
            && !(page.Parent is BindableObject parent && ReferenceEquals(parent.BindingContext, page.BindingContext));

        // A go-back the navigation service didn't make (the device's back): the popped page hears OnNavigatedFrom, the page shown OnNavigatedTo, and the popped page is destroyed.
        public static void HandleSystemGoBack(Page previousPage, Page currentPage)
        {
            var parameters = new NavigationParameters();
            OnNavigatedFrom(previousPage is NavigationPage ? GetOnNavigatedToTarget(previousPage) : previousPage, parameters);
            OnNavigatedTo(GetOnNavigatedToTarget(currentPage), parameters);
            DestroyPage(previousPage);
        }

        public static void DestroyPage(Page page)
        {
            if (page == null) return;
            switch (page)
            {
                case MasterDetailPage md: DestroyPage(md.Detail); DestroyPage(md.Master); break;
                case NavigationPage nav: foreach (var child in nav.Navigation.NavigationStack.AsEnumerable().Reverse().ToList()) DestroyPage(child); break;
                case TabbedPage tabbed: foreach (var child in tabbed.Children.AsEnumerable().Reverse().ToList()) DestroyPage(child); break;
            }
            (page as IDestructible)?.Destroy();
            if (HasOwnViewModel(page)) (page.BindingContext as IDestructible)?.Destroy();
            page.BindingContext = null;
        }

        // The NavigationPage a page is shown in, directly or as a tab of a TabbedPage inside it.
        public static NavigationPage GetNavigationPage(Page page)
        {
            for (var parent = page?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is NavigationPage nav) return nav;
                if (!(parent is TabbedPage)) return null;
                page = (Page)parent;
            }
            return null;
        }

        // The page of the navigation stack that holds the given page (the page itself, or the TabbedPage it is a tab of).
        public static Page GetStackEntry(NavigationPage nav, Page page)
        {
            while (page != null && !nav.Navigation.NavigationStack.Contains(page)) page = page.Parent as Page;
            return page;
        }

        // Where OnNavigatedTo lands after a page is popped back to.
        public static Page GetOnNavigatedToTarget(Page page)
        {
            while (true)
            {
                if (page is MasterDetailPage md) page = md.Detail;
                else if (page is NavigationPage nav) page = nav.CurrentPage;
                else return page;
            }
        }
    }
}
