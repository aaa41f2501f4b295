// Stand-in for Prism.Forms: Prism.Navigation.INavigationService, PageNavigationService, PageNavigationRegistry, INavigationServiceExtensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
    }

    static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => _pages[name] = pageType;

        public static Type GetPageType(string name) => _pages.TryGetValue(name, out var type) ? type : null;

        public static string GetPageName(Type pageType) => _pages.FirstOrDefault(p => p.Value == pageType).Key ?? pageType.Name;
    }

    public class PageNavigationService : INavigationService, IPageAware
    {
        const string RemovePageSegment = "..";
        readonly IContainerExtension _container;

        public PageNavigationService(IContainerExtension container) => _container = container;

        // As in Prism: a pop this service didn't make (the hardware back) is a system go-back.
        internal static bool NavigationFromService { get; set; }

        public Page Page { get; set; }

        Page CurrentPage => Page ?? Application.Current.MainPage;

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                NavigationFromService = true;
                // Prism first asks the shown page through IConfirmNavigation or
                // IConfirmNavigationAsync and gives up the go-back when refused; no page is asked
                // here.
                var page = CurrentPage;
                var navigationParameters = Merge(null, parameters);
                var nav = PageUtilities.GetNavigationPage(page);
                Page popped, previous;
                if (nav != null && nav.Navigation.NavigationStack.Count > 1)
                {
                    var stack = nav.Navigation.NavigationStack;
                    previous = stack[stack.Count - 2];
                    PageUtilities.OnNavigatingTo(PageUtilities.GetOnNavigatedToTarget(previous), navigationParameters);
                    popped = await nav.PopAsync();
                }
                else
                {
                    var modals = Application.Current.MainPage.Navigation.ModalStack;
                    previous = modals.Count > 1 ? modals[modals.Count - 2] : Application.Current.MainPage;
                    // As Prism does, the target hears OnNavigatingTo before the pop is tried (from a root page that is the shown page itself).
                    PageUtilities.OnNavigatingTo(PageUtilities.GetOnNavigatedToTarget(previous), navigationParameters);
                    if (modals.Count == 0) return new NavigationResult { Exception = new InvalidOperationException("There is no page to go back to.") };
                    popped = await Application.Current.MainPage.Navigation.PopModalAsync();
                }
                if (popped == null) return new NavigationResult();
                PageUtilities.OnNavigatedFrom(popped is NavigationPage ? PageUtilities.GetOnNavigatedToTarget(popped) : popped, navigationParameters);
                PageUtilities.OnNavigatedTo(PageUtilities.GetOnNavigatedToTarget(previous), navigationParameters);
                PageUtilities.DestroyPage(popped);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
            finally
            {
                NavigationFromService = false;
            }
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                NavigationFromService = true;
                // "scheme:///A/B" and "/A/B" are absolute (they replace the main page); "A/B" and "../A" are relative to this service's page.
                var path = name.Trim();
                var schemeEnd = path.IndexOf("://", StringComparison.Ordinal);
                if (schemeEnd >= 0) path = path.Substring(schemeEnd + 3);
                var absolute = schemeEnd >= 0 || path.StartsWith("/");
                var segments = new Queue<string>(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
                await ProcessNavigation(absolute ? null : CurrentPage, segments, parameters, null);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
            finally
            {
                NavigationFromService = false;
            }
        }

        async Task ProcessNavigation(Page currentPage, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation)
        {
            if (segments.Count == 0) return;
            var nextSegment = segments.Dequeue();
            if (nextSegment == RemovePageSegment) await RemoveAndPush(currentPage, segments, parameters);
            else if (currentPage == null) await ProcessNavigationForRootPage(nextSegment, segments, parameters, useModalNavigation);
            else if (currentPage is MasterDetailPage masterDetail) await ProcessNavigationForMasterDetailPage(masterDetail, nextSegment, segments, parameters);
            else if (currentPage is NavigationPage navigationPage) await ProcessNavigationForNavigationPage(navigationPage, nextSegment, segments, parameters);
            else if (currentPage is TabbedPage tabbed) await ProcessNavigationForTabbedPage(tabbed, nextSegment, segments, parameters, useModalNavigation);
            else await ProcessNavigationForContentPage(currentPage, nextSegment, segments, parameters, useModalNavigation);
        }

        async Task ProcessNavigationForRootPage(string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation)
        {
            var nextPage = CreatePageFromSegment(nextSegment);
            await ProcessNavigation(nextPage, segments, parameters, useModalNavigation);
            var oldMainPage = Application.Current.MainPage;
            var oldModals = oldMainPage?.Navigation.ModalStack.ToList();
            await DoNavigateAction(CurrentPage, nextSegment, nextPage, parameters, () => { Application.Current.MainPage = nextPage; return Task.CompletedTask; });
            if (oldMainPage == null) return;
            foreach (var modal in oldModals.AsEnumerable().Reverse()) PageUtilities.DestroyPage(modal);
            PageUtilities.DestroyPage(oldMainPage);
        }

        async Task ProcessNavigationForContentPage(Page currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation)
        {
            var nav = PageUtilities.GetNavigationPage(currentPage);
            if (useModalNavigation != true && nav != null && IsStackable(GetPageType(nextSegment)))
            {
                await PushSegments(nav, PageUtilities.GetStackEntry(nav, currentPage), nextSegment, segments, parameters);
                return;
            }
            var nextPage = CreatePageFromSegment(nextSegment);
            await ProcessNavigation(nextPage, segments, parameters, useModalNavigation);
            await DoNavigateAction(currentPage, nextSegment, nextPage, parameters, () => DoPush(currentPage, nextPage, useModalNavigation));
        }

        async Task ProcessNavigationForNavigationPage(NavigationPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters)
        {
            var stack = currentPage.Navigation.NavigationStack.ToList();
            if (stack.Count == 0)
            {
                await PushSegments(currentPage, null, nextSegment, segments, parameters);
                return;
            }
            // The stack is cleared down to its root; the root is kept when the path starts with a page of the same type.
            var fromPage = currentPage.CurrentPage;
            var root = stack[0];
            var popped = stack.Skip(1).Reverse().ToList();
            if (popped.Count > 0) await currentPage.PopToRootAsync();
            if (root.GetType() == GetPageType(nextSegment))
            {
                await PushSegments(currentPage, root, null, segments, parameters);
                await DoNavigateAction(fromPage, nextSegment, root, parameters);
            }
            else
            {
                await PushSegments(currentPage, root, nextSegment, segments, parameters, fromPage);
                currentPage.Navigation.RemovePage(root);
                PageUtilities.DestroyPage(root);
            }
            foreach (var page in popped) PageUtilities.DestroyPage(page);
        }

        // Pushes the segment and the following ones onto a NavigationPage; a MasterDetailPage or NavigationPage segment
        // (which can't go onto a navigation stack) and everything after it is shown modally from the last page pushed.
        async Task PushSegments(NavigationPage nav, Page lastPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, Page fromPage = null)
        {
            fromPage = fromPage ?? lastPage;
            if (nextSegment == null && segments.Count > 0 && IsStackable(GetPageType(segments.Peek()))) nextSegment = segments.Dequeue();
            while (nextSegment != null)
            {
                var nextPage = CreatePageFromSegment(nextSegment);
                // Prism pushes the last page of such a run first and inserts the earlier ones
                // beneath it, each reporting OnNavigatedFrom to the page navigated from; here the
                // pages are pushed in order, each the from page of the next.
                await DoNavigateAction(fromPage, nextSegment, nextPage, parameters, () => nav.PushAsync(nextPage));
                fromPage = lastPage = nextPage;
                nextSegment = null;
                if (segments.Count > 0 && IsStackable(GetPageType(segments.Peek()))) nextSegment = segments.Dequeue();
            }
            if (segments.Count > 0) await ProcessNavigation(lastPage, segments, parameters, true);
        }

        static bool IsStackable(Type pageType) => pageType != null && !typeof(MasterDetailPage).IsAssignableFrom(pageType) && !typeof(NavigationPage).IsAssignableFrom(pageType);

        async Task ProcessNavigationForTabbedPage(TabbedPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation)
        {
            var nextType = GetPageType(nextSegment);
            // Prism always creates the segment's page and pushes it from the TabbedPage; here a
            // segment naming one of its children's types selects that child and navigates on from
            // it.
            var child = currentPage.Children.FirstOrDefault(c => c.GetType() == nextType);
            if (child != null)
            {
                await ProcessNavigation(child, segments, parameters, useModalNavigation);
                await DoNavigateAction(null, nextSegment, child, parameters, null, () => currentPage.CurrentPage = child);
                return;
            }
            var nextPage = CreatePageFromSegment(nextSegment);
            await ProcessNavigation(nextPage, segments, parameters, useModalNavigation);
            await DoNavigateAction(currentPage, nextSegment, nextPage, parameters, () => DoPush(currentPage, nextPage, useModalNavigation));
        }

        async Task ProcessNavigationForMasterDetailPage(MasterDetailPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters)
        {
            var detail = currentPage.Detail;
            var nextType = GetPageType(nextSegment);
            // The detail is kept when it is of the segment's type, or when it is a NavigationPage already showing the next segment's page.
            var reuse = detail is NavigationPage detailNav
                ? typeof(NavigationPage).IsAssignableFrom(nextType) && segments.Count > 0 && detailNav.CurrentPage?.GetType() == GetPageType(segments.Peek())
                : detail != null && detail.GetType() == nextType;
            if (reuse)
            {
                await ProcessNavigation(detail, segments, parameters, null);
                await DoNavigateAction(null, nextSegment, detail, parameters, null, () =>
                {
                    if (detail is TabbedPage tabbed) SelectTab(tabbed, Merge(nextSegment, null));
                    // Prism takes IsPresented from
                    // IMasterDetailPageOptions.IsPresentedAfterNavigation on the MasterDetailPage
                    // or its BindingContext (false without it); here the master is always closed.
                    currentPage.IsPresented = false;
                });
                return;
            }
            var newDetail = CreatePageFromSegment(nextSegment);
            await ProcessNavigation(newDetail, segments, parameters, newDetail is NavigationPage ? false : true);
            await DoNavigateAction(detail is NavigationPage oldNav ? oldNav.CurrentPage : detail, nextSegment, newDetail, parameters, null, () =>
            {
                currentPage.IsPresented = false;
                currentPage.Detail = newDetail;
                PageUtilities.DestroyPage(detail);
            });
        }

        // "../X": X is pushed in place of the current page (one ".." per page removed from the navigation stack).
        async Task RemoveAndPush(Page currentPage, Queue<string> segments, INavigationParameters parameters)
        {
            var nav = PageUtilities.GetNavigationPage(currentPage) ?? throw new InvalidOperationException("Removing pages with '../' requires the page to be in a NavigationPage.");
            var stack = nav.Navigation.NavigationStack;
            var top = PageUtilities.GetStackEntry(nav, currentPage);
            var index = stack.ToList().IndexOf(top);
            var toRemove = new List<Page> { top };
            while (segments.Count > 0 && segments.Peek() == RemovePageSegment)
            {
                segments.Dequeue();
                toRemove.Add(stack[--index]);
            }
            await ProcessNavigation(top, segments, parameters, null);
            foreach (var page in toRemove)
            {
                nav.Navigation.RemovePage(page);
                PageUtilities.DestroyPage(page);
            }
        }

        async Task DoPush(Page currentPage, Page page, bool? useModalNavigation)
        {
            var nav = PageUtilities.GetNavigationPage(currentPage);
            if (useModalNavigation == true || (currentPage is NavigationPage ? false : nav == null)) await Application.Current.MainPage.Navigation.PushModalAsync(page);
            else await (currentPage as NavigationPage ?? nav).PushAsync(page);
        }

        static async Task DoNavigateAction(Page fromPage, string toSegment, Page toPage, INavigationParameters parameters, Func<Task> navigationAction = null, Action onNavigationActionCompleted = null)
        {
            var segmentParameters = Merge(toSegment, parameters);
            // Prism first asks fromPage through IConfirmNavigation or IConfirmNavigationAsync and
            // throws a NavigationException when refused; here every navigation goes ahead.
            PageUtilities.OnNavigatingTo(toPage, segmentParameters);
            if (navigationAction != null) await navigationAction();
            PageUtilities.OnNavigatedFrom(fromPage, segmentParameters);
            PageUtilities.OnNavigatedTo(toPage, segmentParameters);
            onNavigationActionCompleted?.Invoke();
        }

        // The segment's own query ("Page?key=value&...") followed by the parameters given to the call.
        static NavigationParameters Merge(string segment, INavigationParameters parameters)
        {
            var query = segment?.IndexOf('?') is int i && i >= 0 ? segment.Substring(i + 1) : null;
            var result = new NavigationParameters(query);
            if (parameters != null) foreach (var entry in parameters) result.Add(entry.Key, entry.Value);
            return result;
        }

        static string GetSegmentName(string segment) => segment.Split('?')[0];

        static Type GetPageType(string segment) => PageNavigationRegistry.GetPageType(GetSegmentName(segment));

        Page CreatePageFromSegment(string segment)
        {
            var name = GetSegmentName(segment);
            if (GetPageType(name) == null) throw new InvalidOperationException($"{name} could not be created. Please make sure you have registered {name} for navigation.");
            var page = (Page)_container.Resolve(typeof(object), name);
            SetAutowireViewModel(page);
            ApplySystemGoBack(page);
            // Prism also attaches page behaviours such as TabbedPageActiveAwareBehavior and adds a
            // tab for each createTab segment parameter; here only autowiring, the system go-back
            // handler and selectedTab apply.
            if (page is TabbedPage tabbed)
            {
                foreach (var child in tabbed.Children)
                {
                    SetAutowireViewModel(child);
                    ApplySystemGoBack(child);
                    if (child is NavigationPage childNav) SetAutowireViewModel(childNav.CurrentPage);
                }
                SelectTab(tabbed, Merge(segment, null));
            }
            return page;
        }

        static void SetAutowireViewModel(Page page)
        {
            if (page != null && ViewModelLocator.GetAutowireViewModel(page) == null) ViewModelLocator.SetAutowireViewModel(page, true);
        }

        // Prism's NavigationPageSystemGoBackBehavior: a page popped by the device hears OnNavigatedFrom, the page revealed OnNavigatedTo.
        static void ApplySystemGoBack(Page page)
        {
            if (page is NavigationPage nav) nav.Popped += (s, e) => { if (!NavigationFromService) PageUtilities.HandleSystemGoBack(e.Page, nav.CurrentPage); };
        }

        static void SelectTab(TabbedPage tabbed, INavigationParameters parameters)
        {
            var selectedTab = parameters.GetValue<string>(KnownNavigationParameters.SelectedTab);
            if (string.IsNullOrWhiteSpace(selectedTab)) return;
            var tabType = GetPageType(selectedTab);
            var child = tabbed.Children.FirstOrDefault(c => c.GetType() == tabType || (c is NavigationPage nav && nav.CurrentPage?.GetType() == tabType));
            if (child != null) tabbed.CurrentPage = child;
        }
    }

    public static class INavigationServiceExtensions
    {
        public static async Task<INavigationResult> GoBackToRootAsync(this INavigationService navigationService, INavigationParameters parameters = null)
        {
            try
            {
                // Prism asks the page through IConfirmNavigation before popping; no page is asked
                // here.
                var page = ((IPageAware)navigationService).Page;
                var nav = PageUtilities.GetNavigationPage(page) ?? throw new InvalidOperationException("GoBackToRootAsync requires the page to be in a NavigationPage.");
                var navigationParameters = new NavigationParameters();
                if (parameters != null) foreach (var entry in parameters) navigationParameters.Add(entry.Key, entry.Value);
                var pagesToDestroy = nav.Navigation.NavigationStack.AsEnumerable().Reverse().ToList();
                var root = pagesToDestroy.Last();
                pagesToDestroy.Remove(root);
                await nav.PopToRootAsync();
                foreach (var destroyPage in pagesToDestroy)
                {
                    PageUtilities.OnNavigatedFrom(destroyPage, navigationParameters);
                    PageUtilities.DestroyPage(destroyPage);
                }
                PageUtilities.OnNavigatedTo(root, navigationParameters);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        // The path from the main page down to the service's page, e.g. "/HamburgerMenuPage/NavigationPage/HomePage/DetailPage".
        public static string GetNavigationUriPath(this INavigationService navigationService)
        {
            var segments = new Stack<string>();
            for (var page = ((IPageAware)navigationService).Page; page != null; page = page.Parent as Page)
            {
                if (page.Parent is NavigationPage nav)
                {
                    var stack = nav.Navigation.NavigationStack;
                    for (var i = stack.ToList().IndexOf(page); i >= 0; i--) segments.Push(Segment(stack[i]));
                    page = nav;
                }
                else if (page.Parent is TabbedPage) continue;
                segments.Push(Segment(page));
            }
            var path = new StringBuilder();
            foreach (var segment in segments) path.Append('/').Append(segment);
            return path.ToString();
        }

        static string Segment(Page page)
        {
            var name = PageNavigationRegistry.GetPageName(page.GetType());
            return page is TabbedPage tabbed && tabbed.CurrentPage != null ? $"{name}?{KnownNavigationParameters.SelectedTab}={PageNavigationRegistry.GetPageName(tabbed.CurrentPage.GetType())}" : name;
        }
    }
}
