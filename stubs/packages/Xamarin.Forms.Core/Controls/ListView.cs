// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): ItemsView<TVisual> and ListView. Rows are made by the platform (the console screen) from ItemsSource and ItemTemplate; it reports taps and row visibility through the public hooks below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null);

        internal ItemsView() { }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    }

    static class HeaderFooter
    {
        // The header/footer view of a list: the template's content bound to the value, or the value itself when it is a View.
        public static Element Create(BindableObject container, object value, DataTemplate template)
        {
            if (value == null || template == null) return value as View;
            var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(value, container) : template).CreateContent() as Element;
            if (content != null) content.BindingContext = value;
            return content;
        }
    }

    public interface IListViewController
    {
        Element HeaderElement { get; }
        Element FooterElement { get; }
        bool RefreshAllowed { get; }
        void SendCellAppearing(Cell cell);
        void SendCellDisappearing(Cell cell);
        void SendRefreshing();
    }

    public class ListView : ItemsView<Cell>, IListViewController
    {
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnRefreshCommandChanged((ICommand)o, (ICommand)n));
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).UpdateHeader());
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).UpdateHeader());
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).UpdateFooter());
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).UpdateFooter());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single,
            propertyChanged: (b, o, n) => { if ((ListViewSelectionMode)n == ListViewSelectionMode.None) ((ListView)b).SelectedItem = null; });
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);

        Element headerElement, footerElement;
        bool refreshCommandCanExecute = true;

        public ListView() : this(ListViewCachingStrategy.RetainElement) { }
        public ListView(ListViewCachingStrategy cachingStrategy) { CachingStrategy = cachingStrategy; }

        public ListViewCachingStrategy CachingStrategy { get; private set; }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
        public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;
        public event EventHandler Refreshing;

        // The header/footer view: the template's content bound to Header/Footer, or Header/Footer itself when it is a View.
        public Element HeaderElement => headerElement;
        public Element FooterElement => footerElement;

        public bool RefreshAllowed => IsPullToRefreshEnabled && refreshCommandCanExecute;

        void UpdateHeader() => SwapElement(ref headerElement, Header, HeaderTemplate);
        void UpdateFooter() => SwapElement(ref footerElement, Footer, FooterTemplate);

        void SwapElement(ref Element current, object value, DataTemplate template)
        {
            var old = current;
            current = HeaderFooter.Create(this, value, template);
            ReplaceLogicalChild(old, current);
        }

        void OnRefreshCommandChanged(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null) oldCommand.CanExecuteChanged -= OnRefreshCanExecuteChanged;
            if (newCommand != null) newCommand.CanExecuteChanged += OnRefreshCanExecuteChanged;
            OnRefreshCanExecuteChanged(this, EventArgs.Empty);
        }

        void OnRefreshCanExecuteChanged(object sender, EventArgs e) => refreshCommandCanExecute = RefreshCommand?.CanExecute(null) ?? true;

        public void BeginRefresh()
        {
            if (!RefreshAllowed) return;
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            RefreshCommand?.Execute(null);
        }

        public void EndRefresh() => IsRefreshing = false;

        // What a pull-to-refresh gesture does on the platform.
        public void SendRefreshing() => BeginRefresh();

        public void SendCellAppearing(Cell cell) => ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(cell?.BindingContext, GetGlobalIndexOfItem(cell?.BindingContext)));
        public void SendCellDisappearing(Cell cell) => ItemDisappearing?.Invoke(this, new ItemVisibilityEventArgs(cell?.BindingContext, GetGlobalIndexOfItem(cell?.BindingContext)));

        // The console screen shows every row, so there is nothing to scroll into view.
        public void ScrollTo(object item, ScrollToPosition position, bool animated) { }
        /// <summary>
        /// Neither overload looks at IsGroupingEnabled here. Xamarin.Forms throws
        /// InvalidOperationException from the overload without a group when grouping is on, and
        /// from this one when grouping is off.
        /// </summary>
        public void ScrollTo(object item, object group, ScrollToPosition position, bool animated) { }

        // A tap on a row, as the platform reports it: index counts rows as shown (with a header row per group when grouping is on).
        public void NotifyRowTapped(int index, Cell cell = null)
        {
            if (!IsGroupingEnabled)
            {
                NotifyRowTapped(0, index, cell);
                return;
            }
            var groupIndex = 0;
            foreach (var group in Items)
            {
                var size = 1 + Enumerate(group as IEnumerable).Count();
                if (index < size)
                {
                    NotifyRowTapped(groupIndex, index - 1, cell);
                    return;
                }
                index -= size;
                groupIndex++;
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public void NotifyRowTapped(int groupIndex, int inGroupIndex, Cell cell = null)
        {
            object group = null, item;
            if (IsGroupingEnabled)
            {
                group = Items.ElementAtOrDefault(groupIndex);
                item = cell != null ? cell.BindingContext : Enumerate(group as IEnumerable).ElementAtOrDefault(inGroupIndex);
            }
            else item = cell != null ? cell.BindingContext : Items.ElementAtOrDefault(inGroupIndex);
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            cell?.OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(group, item, GetGlobalIndexOfItem(item)));
        }

        void OnSelectedItemChanged(object item) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, GetGlobalIndexOfItem(item)));

        IEnumerable<object> Items => Enumerate(ItemsSource);

        static IEnumerable<object> Enumerate(IEnumerable source) => source == null ? Enumerable.Empty<object>() : source.Cast<object>();

        int GetGlobalIndexOfItem(object item)
        {
            if (item == null) return -1;
            var index = 0;
            foreach (var entry in Items)
            {
                if (!IsGroupingEnabled)
                {
                    if (Equals(entry, item)) return index;
                    index++;
                    continue;
                }
                index++;
                foreach (var inner in Enumerate(entry as IEnumerable))
                {
                    if (Equals(inner, item)) return index;
                    index++;
                }
            }
            return -1;
        }
    }
}
