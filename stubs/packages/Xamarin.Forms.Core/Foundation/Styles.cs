// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): ResourceDictionary, Style, Setter, TriggerBase, DataTrigger, Behavior, Behavior<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.StyleSheets;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        static readonly HashSet<string> dynamicKeys = new HashSet<string>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> merged = new ObservableCollection<ResourceDictionary>();
        readonly List<StyleSheet> styleSheets = new List<StyleSheet>();

        public ResourceDictionary() { merged.CollectionChanged += (s, e) => Changed(null); }

        // Set by the XAML loader (Source="/Styles/Colors.xaml"); the loader adds the loaded dictionary to MergedDictionaries.
        public Uri Source { get; set; }
        public ICollection<ResourceDictionary> MergedDictionaries => merged;

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var value)) return value;
                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set
            {
                values[index] = value;
                Changed(index);
            }
        }

        public void Add(string key, object value)
        {
            if (values.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            values.Add(key, value);
            Changed(key);
        }

        public void Add(Style style)
        {
            if (style.TargetType == null) throw new ArgumentException("The Style has no TargetType.", nameof(style));
            // The stub stores the style under a single key and silently replaces any earlier style
            // with the same target type or class. Xamarin.Forms behaves differently: it throws an
            // ArgumentException for a duplicate implicit style, and it collects class styles in a
            // list of styles under the prefixed class key.
            values[style.Class != null ? Style.StyleClassPrefix + style.Class : style.TargetType.FullName] = style;
            Changed(null);
        }

        public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);
        public void Add(StyleSheet styleSheet) => styleSheets.Add(styleSheet);

        public bool TryGetValue(string key, out object value)
        {
            if (values.TryGetValue(key, out value)) return true;
            for (var i = merged.Count - 1; i >= 0; i--)
                if (merged[i].TryGetValue(key, out value)) return true;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key)
        {
            var removed = values.Remove(key);
            if (removed) Changed(key);
            return removed;
        }
        public void Clear() { values.Clear(); Changed(null); }
        public int Count => values.Count;
        public ICollection<string> Keys => values.Keys;
        public ICollection<object> Values => values.Values;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)values).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)values).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)values).Remove(item) && Changed(item.Key);

        internal static void RegisterDynamicKey(string key) { lock (dynamicKeys) dynamicKeys.Add(key); }

        // A changed value reaches the {DynamicResource} users and implicit styles of the shown tree.
        bool Changed(string key)
        {
            if (key != null && !key.Contains(".")) { lock (dynamicKeys) if (!dynamicKeys.Contains(key)) return true; }
            Application.Current?.RefreshResourcesTree();
            return true;
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        internal const string StyleClassPrefix = "Xamarin.Forms.StyleClass.";

        public Style(Type targetType) { TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType)); }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Style BasedOn { get; set; }
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public bool CanCascade { get; set; }
        public string Class { get; set; }

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var setter in Setters) setter.ApplyFromStyle(target);
        }

        internal void UnApply(BindableObject target)
        {
            foreach (var setter in Setters) target.ClearValueFromStyle(setter.Property);
            BasedOn?.UnApply(target);
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        internal void ApplyFromStyle(BindableObject target)
        {
            if (Property == null) return;
            if (Value is BindingBase binding) target.SetBinding(Property, binding);
            else target.SetValueFromStyle(Property, Value);
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        internal TriggerBase(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        internal abstract void AttachTo(BindableObject bindable);
        internal abstract void DetachFrom(BindableObject bindable);
    }

    // Applies its Setters while its Binding (evaluated on the target's BindingContext) equals Value, and restores the previous values otherwise.
    [ContentProperty("Setters")]
    public sealed class DataTrigger : TriggerBase
    {
        sealed class State { public List<Tuple<BindableProperty, object, bool>> Saved; }
        readonly ConditionalWeakTable<BindableObject, State> states = new ConditionalWeakTable<BindableObject, State>();
        readonly BindableProperty conditionProperty;

        public DataTrigger(Type targetType) : base(targetType)
        {
            conditionProperty = BindableProperty.CreateAttached("DataTriggerBinding", typeof(object), typeof(DataTrigger), null,
                propertyChanged: (b, o, n) => Evaluate(b, n));
        }

        public BindingBase Binding { get; set; }
        public object Value { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal override void AttachTo(BindableObject bindable)
        {
            states.GetValue(bindable, _ => new State());
            if (Binding != null) bindable.SetBinding(conditionProperty, Binding);
        }

        internal override void DetachFrom(BindableObject bindable)
        {
            bindable.RemoveBinding(conditionProperty);
            Leave(bindable);
            states.Remove(bindable);
        }

        void Evaluate(BindableObject bindable, object bound)
        {
            if (Matches(bound)) Enter(bindable);
            else Leave(bindable);
        }

        bool Matches(object bound)
        {
            var expected = Value;
            if (bound == null || expected == null) return bound == expected || (expected is string s && s.Length == 0 && bound == null);
            if (!TypeConversion.TryConvert(ref expected, bound.GetType())) return false;
            return Equals(bound, expected);
        }

        void Enter(BindableObject bindable)
        {
            if (!states.TryGetValue(bindable, out var state) || state.Saved != null) return;
            state.Saved = Setters.Where(s => s.Property != null).Select(s => Tuple.Create(s.Property, bindable.GetValue(s.Property), bindable.IsSet(s.Property))).ToList();
            foreach (var setter in Setters.Where(s => s.Property != null)) bindable.SetValueFromResource(setter.Property, setter.Value);
        }

        void Leave(BindableObject bindable)
        {
            if (!states.TryGetValue(bindable, out var state) || state.Saved == null) return;
            foreach (var saved in state.Saved) bindable.SetValueFromResource(saved.Item1, saved.Item2);
            state.Saved = null;
        }
    }

    public abstract class Behavior : BindableObject
    {
        internal Behavior(Type associatedType) { AssociatedType = associatedType; }
        protected Type AssociatedType { get; }

        internal void AttachTo(BindableObject bindable)
        {
            if (!AssociatedType.IsInstanceOfType(bindable)) throw new InvalidOperationException("bindable not an instance of AssociatedType");
            OnAttachedTo(bindable);
        }

        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(T bindable) { }
        protected virtual void OnDetachingFrom(T bindable) { }
    }
}

namespace Xamarin.Forms.StyleSheets
{
    // CSS style sheets are not applied by this stand-in; a sheet is read and kept.
    public sealed class StyleSheet
    {
        StyleSheet(string text) { Text = text; }
        internal string Text { get; }

        public static StyleSheet FromAssemblyResource(System.Reflection.Assembly assembly, string resourceId, System.Xml.IXmlLineInfo lineInfo = null)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceId))
            {
                if (stream == null) throw new ArgumentException($"No resource found for '{resourceId}'.", nameof(resourceId));
                using (var reader = new System.IO.StreamReader(stream)) return new StyleSheet(reader.ReadToEnd());
            }
        }

        public static StyleSheet FromAssemblyResourceStream(System.Reflection.Assembly assembly, string resourceId) => FromAssemblyResource(assembly, resourceId);
    }
}
