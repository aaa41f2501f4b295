// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): ItemsView, StructuredItemsView, SelectableItemsView, CollectionView, CarouselView and the items layouts. The platform (the console screen) makes the items from ItemsSource and ItemTemplate; a tap selects by setting SelectedItem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ParameterAttribute : Attribute
    {
        public ParameterAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>
    /// This stub has none of the EmptyView, RemainingItemsThreshold or Scrolled members of the
    /// Xamarin.Forms ItemsView, and its ScrollTo raises no ScrollToRequested event.
    /// </summary>
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty ItemsUpdatingScrollModeProperty = BindableProperty.Create(nameof(ItemsUpdatingScrollMode), typeof(ItemsUpdatingScrollMode), typeof(ItemsView), ItemsUpdatingScrollMode.KeepItemsInView);

        internal ItemsView() { }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ItemsUpdatingScrollMode ItemsUpdatingScrollMode { get => (ItemsUpdatingScrollMode)GetValue(ItemsUpdatingScrollModeProperty); set => SetValue(ItemsUpdatingScrollModeProperty, value); }

        // The console screen shows every item, so there is nothing to scroll into view.
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) { }

        internal List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        internal virtual void OnItemsSourceChanged() { }
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).UpdateHeader());
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).UpdateHeader());
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).UpdateFooter());
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).UpdateFooter());
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);

        Element headerElement, footerElement;

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty); set => SetValue(ItemSizingStrategyProperty, value); }

        // The header/footer views the platform shows above and below the items.
        public Element HeaderElement => headerElement;
        public Element FooterElement => footerElement;

        void UpdateHeader()
        {
            var old = headerElement;
            headerElement = HeaderFooter.Create(this, Header, HeaderTemplate);
            ReplaceLogicalChild(old, headerElement);
        }

        void UpdateFooter()
        {
            var old = footerElement;
            footerElement = HeaderFooter.Create(this, Footer, FooterTemplate);
            ReplaceLogicalChild(old, footerElement);
        }
    }

    /// <summary>
    /// Only single selection exists in this stub because there is no SelectedItems collection. In
    /// Xamarin.Forms, Multiple mode fills SelectedItems and SelectionChanged lists every selected
    /// item.
    /// </summary>
    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectionChanged(o, n));
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnSelectionChanged(object oldItem, object newItem)
        {
            var args = new SelectionChangedEventArgs(oldItem == null ? new object[0] : new[] { oldItem }, newItem == null ? new object[0] : new[] { newItem });
            var command = SelectionChangedCommand;
            var parameter = SelectionChangedCommandParameter;
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
            SelectionChanged?.Invoke(this, args);
        }
    }

    public class CollectionView : SelectableItemsView { }

    /// <summary>
    /// This CarouselView has none of the ItemsLayout, PeekAreaInsets or IndicatorView properties
    /// that Xamarin.Forms gives its CarouselView.
    /// </summary>
    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnCurrentItemChanged(o, n));
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnPositionChanged((int)o, (int)n));
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsScrollAnimatedProperty = BindableProperty.Create(nameof(IsScrollAnimated), typeof(bool), typeof(CarouselView), true);

        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty); set => SetValue(IsSwipeEnabledProperty, value); }
        public bool IsScrollAnimated { get => (bool)GetValue(IsScrollAnimatedProperty); set => SetValue(IsScrollAnimatedProperty, value); }

        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        void OnCurrentItemChanged(object oldItem, object newItem)
        {
            var index = Items.IndexOf(newItem);
            if (index >= 0 && index != Position) Position = index;
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(oldItem, newItem));
        }

        void OnPositionChanged(int oldPosition, int newPosition)
        {
            var items = Items;
            if (newPosition >= 0 && newPosition < items.Count && !Equals(items[newPosition], CurrentItem)) CurrentItem = items[newPosition];
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(oldPosition, newPosition));
        }

        // As on the platform: a carousel shows its first item when it gets items and none is current.
        internal override void OnItemsSourceChanged()
        {
            var items = Items;
            if (items.Count == 0) return;
            if (CurrentItem == null || !items.Contains(CurrentItem)) CurrentItem = items[Math.Min(Math.Max(Position, 0), items.Count - 1)];
            else if (items.IndexOf(CurrentItem) != Position) Position = items.IndexOf(CurrentItem);
        }
    }

    public interface IItemsLayout : INotifyPropertyChanged { }

    /// <summary>
    /// The Xamarin.Forms ItemsLayout also carries SnapPointsType and SnapPointsAlignment bindable
    /// properties, while this stub has only Orientation.
    /// </summary>
    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; }
    }

    /// <summary>
    /// Xamarin.Forms also offers CarouselVertical and CarouselDefault static layouts here, while
    /// this stub defines only Vertical and Horizontal.
    /// </summary>
    public class LinearItemsLayout : ItemsLayout
    {
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0d,
            validateValue: (b, v) => (double)v >= 0);

        public LinearItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { }

        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1,
            validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d,
            validateValue: (b, v) => (double)v >= 0);
        public static readonly BindableProperty HorizontalItemSpacingProperty = BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d,
            validateValue: (b, v) => (double)v >= 0);

        public GridItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, [Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }

        public int Span { get => (int)GetValue(SpanProperty); set => SetValue(SpanProperty, value); }
        public double VerticalItemSpacing { get => (double)GetValue(VerticalItemSpacingProperty); set => SetValue(VerticalItemSpacingProperty, value); }
        public double HorizontalItemSpacing { get => (double)GetValue(HorizontalItemSpacingProperty); set => SetValue(HorizontalItemSpacingProperty, value); }
    }
}
