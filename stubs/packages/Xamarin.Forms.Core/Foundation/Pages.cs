// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Page, ContentPage, NavigationPage, MultiPage<T>, TabbedPage, FlyoutPage, MasterDetailPage, INavigation, IPageController.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    public interface IPageController
    {
        void SendAppearing();
        void SendDisappearing();
        bool SendBackButtonPressed();
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page ?? throw new ArgumentNullException(nameof(page)); }
        public Page Page { get; }
    }

    // Navigation for an element outside any NavigationPage: the application's modal stack; pushing needs a NavigationPage, as on Android.
    class ApplicationNavigation : INavigation
    {
        public static readonly ApplicationNavigation Instance = new ApplicationNavigation();
        static readonly Page[] None = new Page[0];

        static Application App => Application.Current ?? throw new InvalidOperationException("There is no current Application.");

        public virtual IReadOnlyList<Page> NavigationStack => None;
        public IReadOnlyList<Page> ModalStack => Application.Current?.ModalStackInternal ?? (IReadOnlyList<Page>)None;
        public virtual void InsertPageBefore(Page page, Page before) => throw NotSupported("InsertPageBefore");
        public Task<Page> PopAsync() => PopAsync(true);
        public virtual Task<Page> PopAsync(bool animated) => throw NotSupported("PopAsync");
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated) => App.PopModal();
        public Task PopToRootAsync() => PopToRootAsync(true);
        public virtual Task PopToRootAsync(bool animated) => throw NotSupported("PopToRootAsync");
        public Task PushAsync(Page page) => PushAsync(page, true);
        public virtual Task PushAsync(Page page, bool animated) => throw NotSupported("PushAsync");
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);
        public virtual void RemovePage(Page page) => throw NotSupported("RemovePage");

        static Exception NotSupported(string what) => new InvalidOperationException($"{what} is not supported globally on Android, please use a NavigationPage.");
    }

    public class Page : VisualElement, IPageController, IElementConfiguration<Page>
    {
        public const string BusySetSignalName = "Xamarin.BusySet";
        public const string AlertSignalName = "Xamarin.SendAlert";
        public const string ActionSheetSignalName = "Xamarin.ShowActionSheet";

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IconProperty = IconImageSourceProperty;
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty BackgroundImageProperty = BackgroundImageSourceProperty;
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false,
            propertyChanged: (b, o, n) => { if (((Page)b).HasAppeared) MessagingCenter.Send((Page)b, BusySetSignalName, (bool)n); });
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        readonly ObservableCollection<ToolbarItem> toolbarItems = new ObservableCollection<ToolbarItem>();

        public Page()
        {
            toolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Element item in e.OldItems) RemoveLogicalChild(item);
                if (e.NewItems != null) foreach (Element item in e.NewItems) AddLogicalChild(item);
            };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public FileImageSource Icon { get => GetValue(IconProperty) as FileImageSource; set => SetValue(IconProperty, value); }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        public string BackgroundImage { get => (GetValue(BackgroundImageProperty) as FileImageSource)?.File; set => SetValue(BackgroundImageProperty, (ImageSource)value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public IList<ToolbarItem> ToolbarItems => toolbarItems;

        internal bool HasAppeared { get; private set; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler LayoutChanged;

        // The pages shown inside this one (a container's current page); they appear and disappear with it.
        internal virtual IEnumerable<Page> VisibleChildPages => Enumerable.Empty<Page>();

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            if (string.IsNullOrEmpty(cancel)) throw new ArgumentNullException(nameof(cancel));
            var args = new AlertArguments(title, message, accept, cancel);
            MessagingCenter.Send(this, AlertSignalName, args);
            return args.Result.Task;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var args = new ActionSheetArguments(title, cancel, destruction, buttons);
            MessagingCenter.Send(this, ActionSheetSignalName, args);
            return args.Result.Task;
        }

        /// <summary>
        /// This stub only raises LayoutChanged. Xamarin.Forms lays the page's children out again at
        /// the current size and raises LayoutChanged only when their layout actually changes.
        /// </summary>
        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }

        // A modal page pops itself; any other page leaves back handling to its container (false).
        protected virtual bool OnBackButtonPressed()
        {
            if (!(Parent is Application app) || this == app.MainPage || !app.ModalStackInternal.Contains(this)) return false;
            app.PopModal();
            return true;
        }

        /// <summary>
        /// Neither this nor SendDisappearing raises the Application's PageAppearing or
        /// PageDisappearing event, which Xamarin.Forms raises for each page that appears or
        /// disappears.
        /// </summary>
        public void SendAppearing()
        {
            if (HasAppeared) return;
            HasAppeared = true;
            if (IsBusy) MessagingCenter.Send(this, BusySetSignalName, true);
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var child in VisibleChildPages.ToList()) child?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!HasAppeared) return;
            if (IsBusy) MessagingCenter.Send(this, BusySetSignalName, false);
            foreach (var child in VisibleChildPages.ToList()) child?.SendDisappearing();
            HasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        // Used by containers when the shown child changes while the container is on screen.
        internal void SwapVisible(Page oldPage, Page newPage)
        {
            if (!HasAppeared) return;
            oldPage?.SendDisappearing();
            newPage?.SendAppearing();
        }

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform => PlatformConfigurationRegistry<Page>.For<T>(this);
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).ReplaceLogicalChild((View)o, (View)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationPage : Page, IPageContainer<Page>
    {
        sealed class StackNavigation : ApplicationNavigation
        {
            readonly NavigationPage owner;
            public StackNavigation(NavigationPage owner) { this.owner = owner; }
            public override IReadOnlyList<Page> NavigationStack => owner.stack.ToList();
            public override void InsertPageBefore(Page page, Page before) => owner.InsertPageBefore(page, before);
            public override Task<Page> PopAsync(bool animated) => owner.PopAsync(animated);
            public override Task PopToRootAsync(bool animated) => owner.PopToRootAsync(animated);
            public override Task PushAsync(Page page, bool animated) => owner.PushAsync(page, animated);
            public override void RemovePage(Page page) => owner.RemovePage(page);
        }

        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
        static readonly BindablePropertyKey CurrentPagePropertyKey = BindableProperty.CreateReadOnly(nameof(CurrentPage), typeof(Page), typeof(NavigationPage), null);
        public static readonly BindableProperty CurrentPageProperty = CurrentPagePropertyKey.BindableProperty;
        static readonly BindablePropertyKey RootPagePropertyKey = BindableProperty.CreateReadOnly(nameof(RootPage), typeof(Page), typeof(NavigationPage), null);
        public static readonly BindableProperty RootPageProperty = RootPagePropertyKey.BindableProperty;

        readonly List<Page> stack = new List<Page>();

        public NavigationPage() { NavigationStackImpl = new StackNavigation(this); }
        public NavigationPage(Page root) : this() { Push(root); }

        internal INavigation NavigationStackImpl { get; }

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => (Page)GetValue(CurrentPageProperty);
        public Page RootPage => (Page)GetValue(RootPageProperty);
        public int StackDepth => stack.Count;

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        internal override IEnumerable<Page> VisibleChildPages => new[] { CurrentPage };

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
        public static ImageSource GetTitleIconImageSource(BindableObject bindable) => (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);
        public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value) => bindable.SetValue(TitleIconImageSourceProperty, value);

        void Push(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (stack.Contains(page)) throw new InvalidOperationException("Page must not already be pushed onto the navigation stack.");
            stack.Add(page);
            AddLogicalChild(page);
            UpdateCurrent();
        }

        void UpdateCurrent()
        {
            SetValue(CurrentPagePropertyKey, stack.LastOrDefault());
            SetValue(RootPagePropertyKey, stack.FirstOrDefault());
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated argument is ignored, and the returned task is already complete.
        /// Xamarin.Forms waits for the platform to finish the push before it completes the task.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            var old = CurrentPage;
            Push(page);
            SwapVisible(old, page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        /// <summary>
        /// The animated argument is ignored here as well, and the task completes at once.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            UpdateCurrent();
            SwapVisible(page, CurrentPage);
            RemoveLogicalChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.CompletedTask;
            var old = CurrentPage;
            var removed = stack.Skip(1).ToList();
            stack.RemoveRange(1, stack.Count - 1);
            UpdateCurrent();
            SwapVisible(old, CurrentPage);
            foreach (var page in removed) RemoveLogicalChild(page);
            // Xamarin.Forms passes a PoppedToRootEventArgs that also lists the popped pages. This
            // stub passes only the root, so handlers cannot see which pages were removed.
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null page is inserted without error here, and a null before gives ArgumentException.
        /// Xamarin.Forms throws ArgumentNullException for either.
        /// </summary>
        public void InsertPageBefore(Page page, Page before)
        {
            var index = stack.IndexOf(before);
            if (index < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            if (stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack", nameof(page));
            stack.Insert(index, page);
            AddLogicalChild(page);
            UpdateCurrent();
        }

        public void RemovePage(Page page)
        {
            // When the only page is both current and root, this stub removes it and leaves the
            // stack empty. Xamarin.Forms throws InvalidOperationException when asked to remove the
            // root page while it is displayed.
            if (page == CurrentPage && stack.Count > 1) { PopAsync(false); return; }
            if (!stack.Remove(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page", nameof(page));
            RemoveLogicalChild(page);
            UpdateCurrent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (stack.Count > 1)
            {
                PopAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }

    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page, IPageContainer<T> where T : Page
    {
        readonly ObservableCollection<T> children = new ObservableCollection<T>();
        T current;

        protected MultiPage()
        {
            children.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (T page in e.OldItems) RemoveLogicalChild(page);
                if (e.NewItems != null) foreach (T page in e.NewItems) AddLogicalChild(page);
                if (current == null || !children.Contains(current)) CurrentPage = children.FirstOrDefault();
            };
        }

        public IList<T> Children => children;

        public T CurrentPage
        {
            get => current;
            set
            {
                if (current == value) return;
                var old = current;
                OnPropertyChanging();
                current = value;
                SwapVisible(old, value);
                OnPropertyChanged();
                OnCurrentPageChanged();
            }
        }

        public event EventHandler CurrentPageChanged;

        internal override IEnumerable<Page> VisibleChildPages => new Page[] { current };

        protected virtual void OnCurrentPageChanged() => CurrentPageChanged?.Invoke(this, EventArgs.Empty);

        protected override bool OnBackButtonPressed() => (current != null && current.SendBackButtonPressed()) || base.OnBackButtonPressed();
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Color SelectedTabColor { get => (Color)GetValue(SelectedTabColorProperty); set => SetValue(SelectedTabColorProperty, value); }
        public Color UnselectedTabColor { get => (Color)GetValue(UnselectedTabColorProperty); set => SetValue(UnselectedTabColorProperty, value); }
    }

    public enum FlyoutLayoutBehavior { Default = 0, SplitOnLandscape = 1, Split = 2, Popover = 3, SplitOnPortrait = 4 }
    public enum MasterBehavior { Default = 0, SplitOnLandscape = 1, Split = 2, Popover = 3, SplitOnPortrait = 4 }

    public class FlyoutPage : Page
    {
        public static readonly BindableProperty IsGestureEnabledProperty = BindableProperty.Create(nameof(IsGestureEnabled), typeof(bool), typeof(FlyoutPage), true);
        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((FlyoutPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty FlyoutLayoutBehaviorProperty = BindableProperty.Create(nameof(FlyoutLayoutBehavior), typeof(FlyoutLayoutBehavior), typeof(FlyoutPage), FlyoutLayoutBehavior.Default);

        Page flyout, detail;

        public bool IsGestureEnabled { get => (bool)GetValue(IsGestureEnabledProperty); set => SetValue(IsGestureEnabledProperty, value); }
        public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
        public FlyoutLayoutBehavior FlyoutLayoutBehavior { get => (FlyoutLayoutBehavior)GetValue(FlyoutLayoutBehaviorProperty); set => SetValue(FlyoutLayoutBehaviorProperty, value); }

        public event EventHandler IsPresentedChanged;

        public Page Flyout
        {
            get => flyout;
            set => Swap(ref flyout, value);
        }

        public Page Detail
        {
            get => detail;
            set => Swap(ref detail, value);
        }

        /// <summary>
        /// This stub makes no checks. Xamarin.Forms throws ArgumentNullException when Flyout or
        /// Detail is set back to null after holding a page, and InvalidOperationException when the
        /// Flyout page has no Title.
        /// </summary>
        void Swap(ref Page field, Page value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            if (field == value) return;
            var old = field;
            OnPropertyChanging(name);
            field = value;
            ReplaceLogicalChild(old, value);
            SwapVisible(old, value);
            OnPropertyChanged(name);
        }

        internal override IEnumerable<Page> VisibleChildPages => new[] { flyout, detail };

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented && FlyoutLayoutBehavior != FlyoutLayoutBehavior.Split)
            {
                IsPresented = false;
                return true;
            }
            return (detail != null && detail.SendBackButtonPressed()) || base.OnBackButtonPressed();
        }
    }

    public class MasterDetailPage : FlyoutPage
    {
        public static readonly BindableProperty MasterBehaviorProperty = BindableProperty.Create(nameof(MasterBehavior), typeof(MasterBehavior), typeof(MasterDetailPage), MasterBehavior.Default,
            propertyChanged: (b, o, n) => ((FlyoutPage)b).FlyoutLayoutBehavior = (FlyoutLayoutBehavior)(int)(MasterBehavior)n);

        public Page Master { get => Flyout; set => Flyout = value; }
        public MasterBehavior MasterBehavior { get => (MasterBehavior)GetValue(MasterBehaviorProperty); set => SetValue(MasterBehaviorProperty, value); }
    }
}

namespace Xamarin.Forms.Internals
{
    public class AlertArguments
    {
        public AlertArguments(string title, string message, string accept, string cancel)
        {
            Title = title; Message = message; Accept = accept; Cancel = cancel;
            Result = new TaskCompletionSource<bool>();
        }

        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public TaskCompletionSource<bool> Result { get; }
        public void SetResult(bool result) => Result.TrySetResult(result);
    }

    public class ActionSheetArguments
    {
        public ActionSheetArguments(string title, string cancel, string destruction, IEnumerable<string> buttons)
        {
            Title = title; Cancel = cancel; Destruction = destruction;
            Buttons = buttons?.Where(b => b != null).ToList() ?? new List<string>();
            Result = new TaskCompletionSource<string>();
        }

        public string Title { get; }
        public string Cancel { get; }
        public string Destruction { get; }
        public IEnumerable<string> Buttons { get; }
        public TaskCompletionSource<string> Result { get; }
        public void SetResult(string result) => Result.TrySetResult(result);
    }
}
