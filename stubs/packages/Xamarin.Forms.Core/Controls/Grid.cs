// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Grid (attached Row/Column/spans, IGridList), Row/ColumnDefinition and their collections, AbsoluteLayout (LayoutBounds/LayoutFlags, IAbsoluteList).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public interface IDefinition
    {
        event EventHandler SizeChanged;
    }

    public sealed class RowDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((RowDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public event EventHandler SizeChanged;
    }

    public sealed class ColumnDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((ColumnDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public event EventHandler SizeChanged;
    }

    /// <summary>
    /// This stub's collection raises no event when a definition is added, removed or resized, so
    /// nothing makes a Grid lay itself out again. In Xamarin.Forms the collection reports
    /// ItemSizeChanged and the Grid invalidates its layout.
    /// </summary>
    public class DefinitionCollection<T> : Collection<T> where T : IDefinition
    {
        internal DefinitionCollection() { }
    }

    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

    // A typed view of a layout's Children list that adds the layout's own Add overloads.
    abstract class ChildrenList : IList<View>
    {
        protected readonly IList<View> inner;
        protected ChildrenList(IList<View> inner) { this.inner = inner; }
        public View this[int index] { get => inner[index]; set => inner[index] = value; }
        public int Count => inner.Count;
        public bool IsReadOnly => false;
        public void Add(View item) => inner.Add(item);
        public void Clear() => inner.Clear();
        public bool Contains(View item) => inner.Contains(item);
        public void CopyTo(View[] array, int arrayIndex) => inner.CopyTo(array, arrayIndex);
        public IEnumerator<View> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();
        public int IndexOf(View item) => inner.IndexOf(item);
        public void Insert(int index, View item) => inner.Insert(index, item);
        public bool Remove(View item) => inner.Remove(item);
        public void RemoveAt(int index) => inner.RemoveAt(index);
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        readonly GridElementCollection children;

        public Grid() { children = new GridElementCollection(base.Children); }

        public new IGridList<View> Children => children;
        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        /// <summary>
        /// This interface lacks the AddHorizontal and AddVertical overloads of the Xamarin.Forms
        /// interface, which append views in a new column or row.
        /// </summary>
        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
        }

        sealed class GridElementCollection : ChildrenList, IGridList<View>
        {
            public GridElementCollection(IList<View> inner) : base(inner) { }

            public void Add(View view, int left, int top)
            {
                if (left < 0) throw new ArgumentOutOfRangeException(nameof(left));
                if (top < 0) throw new ArgumentOutOfRangeException(nameof(top));
                Add(view, left, left + 1, top, top + 1);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                if (right <= left) throw new ArgumentOutOfRangeException(nameof(right));
                if (bottom <= top) throw new ArgumentOutOfRangeException(nameof(bottom));
                SetRow(view, top);
                SetColumn(view, left);
                SetRowSpan(view, bottom - top);
                SetColumnSpan(view, right - left);
                inner.Add(view);
            }
        }
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        public const double AutoSize = -1;

        readonly AbsoluteElementCollection children;

        public AbsoluteLayout() { children = new AbsoluteElementCollection(base.Children); }

        public new IAbsoluteList<View> Children => children;

        [TypeConverter(typeof(BoundsTypeConverter))]
        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);

        /// <summary>
        /// This interface lacks the Xamarin.Forms Add(View, Point) overload, which places a view at
        /// a position and leaves its size automatic.
        /// </summary>
        public interface IAbsoluteList<T> : IList<T> where T : View
        {
            void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None);
        }

        sealed class AbsoluteElementCollection : ChildrenList, IAbsoluteList<View>
        {
            public AbsoluteElementCollection(IList<View> inner) : base(inner) { }

            public void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None)
            {
                SetLayoutBounds(view, bounds);
                SetLayoutFlags(view, flags);
                inner.Add(view);
            }
        }
    }
}
