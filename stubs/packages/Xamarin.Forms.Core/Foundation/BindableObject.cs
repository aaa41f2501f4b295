// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): BindableObject, BindableProperty, BindablePropertyKey, BindingMode.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public static readonly object UnsetValue = new object();

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly)
        {
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            ReturnType = returnType ?? throw new ArgumentNullException(nameof(returnType));
            // Xamarin.Forms throws ArgumentNullException for a null declaringType; this stub
            // accepts it.
            DeclaringType = declaringType;
            if (defaultValue == null && returnType.GetTypeInfo().IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            // Xamarin.Forms throws ArgumentException when a non-null defaultValue is not an
            // instance of returnType; this stub stores any object, so a mismatched default only
            // fails later when GetValue's result is cast.
            DefaultValue = defaultValue;
            // Xamarin.Forms rejects a defaultBindingMode outside the defined BindingMode values
            // with ArgumentException; this stub stores it unchecked and maps only Default to
            // OneWay.
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            PropertyChanging = propertyChanging;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
            IsReadOnly = isReadOnly;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; }
        internal CoerceValueDelegate CoerceValue { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));

        public static BindablePropertyKey CreateAttachedReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => CreateReadOnly(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        // Converts a value to the property's type the way XF does for SetValue: assignable, implicit operators, IConvertible, type converters.
        internal bool TryConvert(ref object value)
        {
            if (value == null)
                return !ReturnType.GetTypeInfo().IsValueType || Nullable.GetUnderlyingType(ReturnType) != null;
            return TypeConversion.TryConvert(ref value, ReturnType);
        }

        public override string ToString() => PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; private set; }
    }

    static class TypeConversion
    {
        public static bool TryConvert(ref object value, Type type)
        {
            if (value == null) return !type.GetTypeInfo().IsValueType || Nullable.GetUnderlyingType(type) != null;
            var valueType = value.GetType();
            if (type.IsAssignableFrom(valueType)) return true;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsAssignableFrom(valueType)) return true;
            var op = FindImplicit(valueType, valueType, target) ?? FindImplicit(target, valueType, target);
            if (op != null) { value = op.Invoke(null, new[] { value }); return true; }
            try
            {
                if (target == typeof(string)) { value = Convert.ToString(value, CultureInfo.InvariantCulture); return true; }
                if (target.GetTypeInfo().IsEnum)
                {
                    if (value is string s) { value = Enum.Parse(target, s, true); return true; }
                    if (value is IConvertible) { value = Enum.ToObject(target, value); return true; }
                    return false;
                }
                if (value is string str && TypeConverterAttribute.GetConverter(target) is TypeConverter converter)
                {
                    value = converter.ConvertFromInvariantString(str);
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    value = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException || e is InvalidOperationException) { }
            return false;
        }

        static MethodInfo FindImplicit(Type on, Type from, Type to)
        {
            foreach (var m in on.GetRuntimeMethods())
                if (m.IsStatic && (m.Name == "op_Implicit") && to.IsAssignableFrom(m.ReturnType))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
                }
            return null;
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public bool Created;
            public bool FromStyle;
            public BindingExpression Binding;
            public string DynamicResourceKey;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        object inheritedContext;
        bool contextExplicit;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.BindingContextPropertyChanged());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        void BindingContextPropertyChanged()
        {
            foreach (var pair in new List<KeyValuePair<BindableProperty, Slot>>(slots))
                if (pair.Value.Binding != null && pair.Key != BindingContextProperty)
                    pair.Value.Binding.Apply(BindingContext);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected void ApplyBindings() => BindingContextPropertyChanged();

        // The context this object inherits from its parent; a value set on the object itself (or a binding on BindingContext) wins over it.
        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null) return;
            bindable.inheritedContext = value;
            if (bindable.slots.TryGetValue(BindingContextProperty, out var slot) && slot.Binding != null)
            {
                slot.Binding.Apply(value);
                return;
            }
            if (bindable.contextExplicit) return;
            bindable.SetValueCore(BindingContextProperty, value, SetFlags.Inherited);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (slots.TryGetValue(property, out var slot) && (slot.IsSet || slot.Created)) return slot.Value;
            if (property.DefaultValueCreator != null)
            {
                slot = GetSlot(property);
                slot.Value = property.DefaultValueCreator(this);
                slot.Created = true;
                return slot.Value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueCore(property, value, SetFlags.Manual);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            if (propertyKey == null) throw new ArgumentNullException(nameof(propertyKey));
            SetValueCore(propertyKey.BindableProperty, value, SetFlags.Manual);
        }

        public void ClearValue(BindableProperty property)
        {
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            ClearValueCore(property);
        }

        public void ClearValue(BindablePropertyKey propertyKey) => ClearValueCore(propertyKey.BindableProperty);

        void ClearValueCore(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot) || !slot.IsSet) return;
            var old = slot.Value;
            var value = property == BindingContextProperty ? inheritedContext : property.DefaultValueCreator != null ? property.DefaultValueCreator(this) : property.DefaultValue;
            if (property == BindingContextProperty) contextExplicit = false;
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.IsSet = false;
            slot.Created = property.DefaultValueCreator != null;
            slot.Value = value;
            if (!Equals(old, value))
            {
                property.PropertyChanged?.Invoke(this, old, value);
                OnPropertyChanged(property.PropertyName);
            }
        }

        public bool IsSet(BindableProperty targetProperty) => slots.TryGetValue(targetProperty, out var slot) && slot.IsSet;

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            var slot = GetSlot(targetProperty);
            slot.Binding?.Unapply();
            slot.DynamicResourceKey = null;
            slot.Binding = new BindingExpression(binding, this, targetProperty);
            slot.Binding.Apply(targetProperty == BindingContextProperty ? inheritedContext : BindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Unapply();
                slot.Binding = null;
            }
        }

        internal BindingBase GetBinding(BindableProperty property) => slots.TryGetValue(property, out var slot) ? slot.Binding?.Binding : null;

        internal IEnumerable<KeyValuePair<BindableProperty, string>> DynamicResources
        {
            get
            {
                foreach (var pair in slots)
                    if (pair.Value.DynamicResourceKey != null) yield return new KeyValuePair<BindableProperty, string>(pair.Key, pair.Value.DynamicResourceKey);
            }
        }

        internal void SetDynamicResourceKey(BindableProperty property, string key)
        {
            var slot = GetSlot(property);
            slot.Binding?.Unapply();
            slot.Binding = null;
            slot.DynamicResourceKey = key;
        }

        internal void SetValueFromResource(BindableProperty property, object value) => SetValueCore(property, value, SetFlags.Resource);

        internal void SetValueFromStyle(BindableProperty property, object value)
        {
            // A value set on the element itself or by a binding wins over a style's setter.
            if (slots.TryGetValue(property, out var slot) && slot.IsSet && !slot.FromStyle) return;
            SetValueCore(property, value, SetFlags.Style);
        }

        internal void ClearValueFromStyle(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.IsSet && slot.FromStyle) ClearValueCore(property);
        }

        [Flags]
        internal enum SetFlags { Manual = 1, Binding = 2, Inherited = 4, Style = 8, Resource = 16 }

        internal void SetValueFromBinding(BindableProperty property, object value) => SetValueCore(property, value, SetFlags.Binding);

        void SetValueCore(BindableProperty property, object value, SetFlags flags)
        {
            if (value == BindableProperty.UnsetValue) { ClearValueCore(property); return; }
            if (!property.TryConvert(ref value))
                throw new ArgumentException($"Value of type {value?.GetType().Name ?? "null"} is not assignable to property {property.PropertyName} of type {property.ReturnType.Name}.", nameof(value));
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);

            var slot = GetSlot(property);
            if (property == BindingContextProperty && (flags & SetFlags.Inherited) == 0) contextExplicit = true;
            if ((flags & SetFlags.Manual) != 0)
            {
                slot.DynamicResourceKey = null;
                if (slot.Binding != null && (slot.Binding.Mode == BindingMode.OneWay || slot.Binding.Mode == BindingMode.OneTime))
                {
                    slot.Binding.Unapply();
                    slot.Binding = null;
                }
            }
            var old = slot.IsSet || slot.Created ? slot.Value : property.DefaultValue;
            // As Xamarin.Forms does, a value equal to the current one (the default while unset) raises no change.
            var same = Equals(old, value);
            slot.FromStyle = (flags & SetFlags.Style) != 0;
            if (same)
            {
                slot.Value = value;
                slot.IsSet = true;
                return;
            }
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            slot.IsSet = true;
            // As Xamarin.Forms does, a TwoWay binding writes the source before the change events run.
            if ((flags & SetFlags.Binding) == 0 && slot.Binding != null) slot.Binding.TargetChanged(value);
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        Slot GetSlot(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot)) slots[property] = slot = new Slot();
            return slot;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        protected void UnapplyBindings()
        {
            foreach (var slot in slots.Values) slot.Binding?.Unapply();
        }
    }
}
