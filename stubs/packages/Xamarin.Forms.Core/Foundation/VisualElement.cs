// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): NavigableElement, VisualElement, View, Layout, Layout<T>, gesture recognizer base.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public bool IsFocused { get; }
        public VisualElement VisualElement { get; }
    }

    public class NavigableElement : Element
    {
        INavigation navigation;

        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).StyleChanged((Style)o, (Style)n));
        public static readonly BindableProperty StyleClassProperty = BindableProperty.Create(nameof(StyleClass), typeof(IList<string>), typeof(NavigableElement), null);

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public IList<string> StyleClass { get => (IList<string>)GetValue(StyleClassProperty); set => SetValue(StyleClassProperty, value); }
        internal Style ImplicitStyle { get; private set; }

        // The nearest NavigationPage's stack, else the application's modal stack.
        public INavigation Navigation
        {
            get
            {
                if (navigation != null) return navigation;
                for (Element e = this; e != null; e = e.Parent)
                    if (e is NavigationPage page) return page.NavigationStackImpl;
                return ApplicationNavigation.Instance;
            }
            internal set => navigation = value;
        }

        void StyleChanged(Style oldStyle, Style newStyle)
        {
            var active = newStyle ?? ImplicitStyle;
            if (oldStyle != null && oldStyle != active) oldStyle.UnApply(this);
            else if (newStyle != null && ImplicitStyle != null) ImplicitStyle.UnApply(this);
            active?.Apply(this);
        }

        internal override void RefreshResources()
        {
            base.RefreshResources();
            var found = FindImplicitStyle();
            if (found == ImplicitStyle) return;
            if (Style == null) ImplicitStyle?.UnApply(this);
            ImplicitStyle = found;
            if (Style == null) found?.Apply(this);
        }

        Style FindImplicitStyle()
        {
            for (var type = GetType(); type != null && type != typeof(NavigableElement); type = type.BaseType)
                if (TryGetResource(type.FullName, out var value) && value is Style style && (type == GetType() || style.ApplyToDerivedTypes)) return style;
            return null;
        }
    }

    public class VisualElement : NavigableElement, IResourcesProvider, IAnimatable
    {
        ResourceDictionary resources;
        ObservableCollection<Behavior> behaviors;
        ObservableCollection<TriggerBase> triggers;

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d,
            coerceValue: (b, v) => Math.Min(1, Math.Max(0, (double)v)));
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d,
            propertyChanged: (b, o, n) => ((VisualElement)b).UpdateSize());
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d,
            propertyChanged: (b, o, n) => ((VisualElement)b).UpdateSize());
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        static readonly BindablePropertyKey XPropertyKey = BindableProperty.CreateReadOnly(nameof(X), typeof(double), typeof(VisualElement), 0d);
        static readonly BindablePropertyKey YPropertyKey = BindableProperty.CreateReadOnly(nameof(Y), typeof(double), typeof(VisualElement), 0d);
        static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), 0d);
        static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty XProperty = XPropertyKey.BindableProperty;
        public static readonly BindableProperty YProperty = YPropertyKey.BindableProperty;
        public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;
        public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationXProperty = BindableProperty.Create(nameof(RotationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), 0.5d);
        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), 0.5d);
        static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        public static readonly BindableProperty TabIndexProperty = BindableProperty.Create(nameof(TabIndex), typeof(int), typeof(VisualElement), 0);
        public static readonly BindableProperty IsTabStopProperty = BindableProperty.Create(nameof(IsTabStop), typeof(bool), typeof(VisualElement), true);

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public double X => (double)GetValue(XProperty);
        public double Y => (double)GetValue(YProperty);
        public double Width => (double)GetValue(WidthProperty);
        public double Height => (double)GetValue(HeightProperty);
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
        public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double RotationX { get => (double)GetValue(RotationXProperty); set => SetValue(RotationXProperty, value); }
        public double RotationY { get => (double)GetValue(RotationYProperty); set => SetValue(RotationYProperty, value); }
        public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
        public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public int TabIndex { get => (int)GetValue(TabIndexProperty); set => SetValue(TabIndexProperty, value); }
        public bool IsTabStop { get => (bool)GetValue(IsTabStopProperty); set => SetValue(IsTabStopProperty, value); }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler SizeChanged;
        public event EventHandler MeasureInvalidated;

        public bool IsResourcesCreated => resources != null;

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set
            {
                if (resources == value) return;
                OnPropertyChanging();
                resources = value;
                OnPropertyChanged();
                RefreshResourcesTree();
            }
        }

        public IList<Behavior> Behaviors
        {
            get
            {
                if (behaviors == null)
                {
                    behaviors = new ObservableCollection<Behavior>();
                    behaviors.CollectionChanged += (s, e) => Attach<Behavior>(e, b => b.AttachTo(this), b => b.DetachFrom(this));
                }
                return behaviors;
            }
        }

        public IList<TriggerBase> Triggers
        {
            get
            {
                if (triggers == null)
                {
                    triggers = new ObservableCollection<TriggerBase>();
                    triggers.CollectionChanged += (s, e) => Attach<TriggerBase>(e, t => t.AttachTo(this), t => t.DetachFrom(this));
                }
                return triggers;
            }
        }

        static void Attach<T>(NotifyCollectionChangedEventArgs e, Action<T> attach, Action<T> detach)
        {
            if (e.OldItems != null) foreach (T item in e.OldItems) detach(item);
            if (e.NewItems != null) foreach (T item in e.NewItems) attach(item);
        }

        /// <summary>
        /// Copies the size requests straight into Width and Height, with negative requests as 0,
        /// and raises SizeChanged without calling OnSizeAllocated. In Xamarin.Forms a request only
        /// invalidates the measure, and Width and Height change when a layout pass allocates
        /// bounds, which also calls OnSizeAllocated. Example: WidthRequest -1 and HeightRequest 40
        /// give Width 0 and Height 40.
        /// </summary>
        void UpdateSize()
        {
            var width = Math.Max(0, WidthRequest);
            var height = Math.Max(0, HeightRequest);
            if (width == Width && height == Height) return;
            SetValue(WidthPropertyKey, width);
            SetValue(HeightPropertyKey, height);
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks the element focused, raises Focused and returns true even when no platform view
        /// exists. Xamarin.Forms instead sends the request to the platform through
        /// FocusChangeRequested and returns false when nothing handles it, and the platform sets
        /// IsFocused.
        /// </summary>
        public bool Focus()
        {
            if (!IsFocused)
            {
                SetValue(IsFocusedPropertyKey, true);
                Focused?.Invoke(this, new FocusEventArgs(this, true));
            }
            return true;
        }

        /// <summary>
        /// Clears IsFocused and raises Unfocused right here, while Xamarin.Forms only asks the
        /// platform to drop focus.
        /// </summary>
        public void Unfocus()
        {
            if (!IsFocused) return;
            SetValue(IsFocusedPropertyKey, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>
        /// Both bodies are empty, so batching has no effect here. Xamarin.Forms counts nested
        /// BatchBegin calls and raises BatchCommitted when BatchCommit brings the count back to
        /// zero.
        /// </summary>
        public void BatchBegin() { }
        public void BatchCommit() { }

        protected virtual void InvalidateMeasure() => MeasureInvalidated?.Invoke(this, EventArgs.Empty);
        protected virtual void OnSizeAllocated(double width, double height) { }
    }

    public interface IGestureRecognizer : System.ComponentModel.INotifyPropertyChanged { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public class View : VisualElement
    {
        readonly ObservableCollection<IGestureRecognizer> gestureRecognizers = new ObservableCollection<IGestureRecognizer>();

        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        protected internal View()
        {
            gestureRecognizers.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (var g in e.OldItems.OfType<Element>()) if (g.Parent == this) g.Parent = null;
                if (e.NewItems != null) foreach (var g in e.NewItems.OfType<Element>()) g.Parent = this;
            };
        }

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers;

        protected override void OnBindingContextChanged()
        {
            foreach (var g in gestureRecognizers.OfType<BindableObject>()) SetInheritedBindingContext(g, BindingContext);
            base.OnBindingContextChanged();
        }
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
        public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create(nameof(CascadeInputTransparent), typeof(bool), typeof(Layout), true);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        protected Layout()
        {
            InternalChildren.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Element child in e.OldItems) OnChildRemoved(child);
                if (e.NewItems != null) foreach (Element child in e.NewItems) OnChildAdded(child);
            };
        }

        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        internal ObservableCollection<Element> InternalChildren { get; } = new ObservableCollection<Element>();
        internal override IReadOnlyList<Element> LogicalChildrenInternal => InternalChildren;

        public event EventHandler LayoutChanged;

        /// <summary>
        /// Only raises LayoutChanged, and no child is measured or arranged. LayoutChildren is an
        /// empty virtual here, while in Xamarin.Forms it is abstract and runs on each layout pass.
        /// </summary>
        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
        public void LowerChild(View view) { if (InternalChildren.Remove(view)) InternalChildren.Insert(0, view); }
        public void RaiseChild(View view) { if (InternalChildren.Remove(view)) InternalChildren.Add(view); }
        protected void UpdateChildrenLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
        protected virtual void LayoutChildren(double x, double y, double width, double height) { }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ObservableCollection<T> children = new ObservableCollection<T>();

        protected Layout()
        {
            children.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (var child in InternalChildren.ToList()) { InternalChildren.Remove(child); OnRemoved((T)child); }
                    return;
                }
                if (e.OldItems != null) foreach (T child in e.OldItems) { InternalChildren.Remove(child); OnRemoved(child); }
                if (e.NewItems != null)
                {
                    var index = e.NewStartingIndex;
                    foreach (T child in e.NewItems)
                    {
                        InternalChildren.Insert(index < 0 ? InternalChildren.Count : Math.Min(index++, InternalChildren.Count), child);
                        OnAdded(child);
                    }
                }
            };
        }

        public IList<T> Children => children;

        protected virtual void OnAdded(T view) { }
        protected virtual void OnRemoved(T view) { }
    }
}
