// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Element, IElementController, name scopes, Effect and RoutingEffect.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface IElementController
    {
        IReadOnlyList<Element> LogicalChildren { get; }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public abstract class Element : BindableObject, IElementController
    {
        static readonly IReadOnlyList<Element> None = new Element[0];
        readonly List<Element> logicalChildren = new List<Element>();
        Element parent;
        IList<Effect> effects;

        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string StyleId { get; set; }
        public Guid Id { get; } = Guid.NewGuid();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler ParentChanged;

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                OnPropertyChanging();
                parent = value;
                SetInheritedBindingContext(this, value?.BindingContext);
                OnParentSet();
                OnPropertyChanged();
                ParentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IList<Effect> Effects
        {
            get
            {
                if (effects == null)
                {
                    var list = new ObservableCollection<Effect>();
                    // This stub attaches an effect as soon as it is added, even when no platform
                    // renderer exists, and attaches again an effect that is already on another
                    // element. Xamarin.Forms attaches effects only once a renderer is registered,
                    // and throws when one effect is given to a second element.
                    list.CollectionChanged += (s, e) =>
                    {
                        if (e.OldItems != null) foreach (Effect effect in e.OldItems) effect.Detach();
                        if (e.NewItems != null) foreach (Effect effect in e.NewItems) effect.Attach(this);
                    };
                    effects = list;
                }
                return effects;
            }
        }

        IReadOnlyList<Element> IElementController.LogicalChildren => LogicalChildrenInternal;

        internal virtual IReadOnlyList<Element> LogicalChildrenInternal => logicalChildren.Count == 0 ? None : logicalChildren;

        protected virtual void OnParentSet() => RefreshResourcesTree();

        /// <summary>
        /// This stub raises no DescendantAdded or DescendantRemoved events for the child or its
        /// subtree, unlike Xamarin.Forms.
        /// </summary>
        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            if (child.Parent == this) child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        // For single-child properties (Content, View, Detail…): swaps the logical child and its Parent.
        internal void ReplaceLogicalChild(Element oldChild, Element newChild)
        {
            if (oldChild != null && logicalChildren.Remove(oldChild)) OnChildRemoved(oldChild);
            if (newChild == null) return;
            logicalChildren.Add(newChild);
            OnChildAdded(newChild);
        }

        internal void AddLogicalChild(Element child) => ReplaceLogicalChild(null, child);
        internal void RemoveLogicalChild(Element child) => ReplaceLogicalChild(child, null);

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildrenInternal) SetInheritedBindingContext(child, BindingContext);
            base.OnBindingContextChanged();
        }

        public object FindByName(string name)
        {
            var scope = GetNameScope();
            if (scope == null) throw new InvalidOperationException("this element is not in a namescope");
            return scope.FindByName(name);
        }

        internal INameScope GetNameScope()
        {
            for (var e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return scope;
            }
            return null;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            SetDynamicResourceKey(property, key);
            ResourceDictionary.RegisterDynamicKey(key);
            if (TryGetResource(key, out var value)) SetValueFromResource(property, value);
        }

        // Resource lookup as XF does it: this element's resources, then each parent's, then the application's.
        internal bool TryGetResource(string key, out object value)
        {
            for (var e = this; e != null; e = e.Parent)
                if (e is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value)) return true;
            value = null;
            var app = Application.Current;
            return app != null && app.IsResourcesCreated && app.Resources.TryGetValue(key, out value);
        }

        internal virtual void RefreshResources()
        {
            foreach (var pair in new List<KeyValuePair<BindableProperty, string>>(DynamicResources))
                if (TryGetResource(pair.Value, out var value)) SetValueFromResource(pair.Key, value);
        }

        internal void RefreshResourcesTree()
        {
            RefreshResources();
            foreach (var child in LogicalChildrenInternal) child.RefreshResourcesTree();
        }
    }

    public interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }
        ResourceDictionary Resources { get; set; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public abstract partial class Effect
    {
        internal Effect() { }
        public Element Element { get; private set; }
        public bool IsAttached { get; private set; }
        public string ResolveId { get; internal set; }

        internal void Attach(Element element)
        {
            Element = element;
            IsAttached = true;
            OnAttached();
        }

        internal void Detach()
        {
            if (!IsAttached) return;
            OnDetached();
            IsAttached = false;
            Element = null;
        }

        protected abstract void OnAttached();
        protected abstract void OnDetached();
    }

    // A routing effect attaches the platform effect exported under its name; with none it does nothing, as an unregistered effect does in XF.
    public class RoutingEffect : Effect
    {
        readonly Effect inner;
        protected RoutingEffect(string effectId) { ResolveId = effectId; inner = Resolve(effectId); }
        protected override void OnAttached() => inner?.Attach(Element);
        protected override void OnDetached() => inner?.Detach();
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
        }

        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name)) throw new ArgumentException("An element with the same key already exists in NameScope", nameof(name));
            names[name] = scopedElement;
        }

        public void UnregisterName(string name) => names.Remove(name);
    }
}
