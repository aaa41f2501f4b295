// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): BindingBase, Binding, IValueConverter, BindableObjectExtensions and the binding expression behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        internal BindingBase() { }
        /// <summary>
        /// These are plain auto-properties that accept any value at any time. In Xamarin.Forms, the
        /// Mode setter throws ArgumentException for a value outside BindingMode. Once the binding
        /// is applied, it and Binding's Path, Converter and Source setters also throw.
        /// </summary>
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding() { }

        /// <summary>
        /// A null, empty or whitespace path is stored as given, and BindingExpression.Parse later
        /// turns it into the self path ".". The Xamarin.Forms constructor throws
        /// ArgumentNullException for a null path and ArgumentException for an empty or whitespace
        /// one.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

    }

    // One binding applied to one target property: walks the path from the source, listens for changes along it, and writes back for TwoWay/OneWayToSource.
    sealed class BindingExpression
    {
        sealed class Part
        {
            public string Name;   // property name, null for a pure indexer or self
            public string Index;  // indexer argument, null if none
            public bool IsSelf;
        }

        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Part[] parts;
        readonly List<Action> unsubscribe = new List<Action>();
        object context;
        bool applying;

        public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property)
        {
            Binding = binding;
            this.target = target;
            this.property = property;
            Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
            parts = Parse((binding as Binding)?.Path);
        }

        public BindingBase Binding { get; }
        public BindingMode Mode { get; }
        Binding Config => Binding as Binding;

        static Part[] Parse(string path)
        {
            path = path?.Trim();
            if (string.IsNullOrEmpty(path) || path == ".") return new[] { new Part { IsSelf = true } };
            var result = new List<Part>();
            foreach (var raw in path.Split('.'))
            {
                var text = raw.Trim();
                while (text.Length > 0)
                {
                    var open = text.IndexOf('[');
                    if (open < 0) { result.Add(new Part { Name = text }); break; }
                    if (open > 0) result.Add(new Part { Name = text.Substring(0, open) });
                    var close = text.IndexOf(']', open);
                    result.Add(new Part { Index = text.Substring(open + 1, close - open - 1).Trim() });
                    text = text.Substring(close + 1);
                }
            }
            return result.ToArray();
        }

        public void Apply(object newContext)
        {
            context = newContext;
            Unapply();
            var source = Config?.Source ?? context;
            var listen = Mode != BindingMode.OneTime;
            if (Mode == BindingMode.OneWayToSource)
            {
                TargetChanged(target.GetValue(property));
                return;
            }
            object value;
            if (source != null && Resolve(source, parts.Length, listen, out var raw))
            {
                value = raw;
                if (Config?.Converter != null) value = Config.Converter.Convert(value, property.ReturnType, Config.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == null && Binding.TargetNullValue != null) value = Binding.TargetNullValue;
                if (Binding.StringFormat != null && value != BindableProperty.UnsetValue) value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
                if (value == BindableProperty.UnsetValue) value = Binding.FallbackValue ?? property.DefaultValue;
                if (!TypeConversion.TryConvert(ref value, property.ReturnType)) return;
            }
            else
            {
                value = Binding.FallbackValue ?? property.DefaultValue;
                if (!TypeConversion.TryConvert(ref value, property.ReturnType)) return;
            }
            applying = true;
            try { target.SetValueFromBinding(property, value); }
            finally { applying = false; }
        }

        public void Unapply()
        {
            foreach (var action in unsubscribe) action();
            unsubscribe.Clear();
        }

        // Walks the first `count` parts from the source; subscribes to change notifications along the way if asked.
        bool Resolve(object current, int count, bool listen, out object value)
        {
            value = current;
            for (var i = 0; i < count; i++)
            {
                var part = parts[i];
                if (part.IsSelf) continue;
                if (current == null) return false;
                if (listen) Listen(current, part);
                if (!TryGet(current, part, out current)) return false;
            }
            value = current;
            return true;
        }

        void Listen(object source, Part part)
        {
            if (source is INotifyPropertyChanged npc)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    var name = e.PropertyName;
                    if (string.IsNullOrEmpty(name) || name == part.Name || (part.Name == null && (name == "Item[]" || name == "Item" || name == "Item[" + part.Index + "]")))
                        SourceChanged();
                };
                npc.PropertyChanged += handler;
                unsubscribe.Add(() => npc.PropertyChanged -= handler);
            }
            if (part.Name == null && source is INotifyCollectionChanged ncc)
            {
                NotifyCollectionChangedEventHandler handler = (s, e) => SourceChanged();
                ncc.CollectionChanged += handler;
                unsubscribe.Add(() => ncc.CollectionChanged -= handler);
            }
        }

        void SourceChanged()
        {
            var services = Device.PlatformServices;
            if (services != null && services.IsInvokeRequired) services.BeginInvokeOnMainThread(() => Apply(context));
            else Apply(context);
        }

        static bool TryGet(object source, Part part, out object value)
        {
            value = null;
            if (part.Name != null)
            {
                var prop = FindProperty(source.GetType(), part.Name);
                if (prop == null || prop.GetMethod == null) return false;
                value = prop.GetValue(source);
                return true;
            }
            if (source is IList list && int.TryParse(part.Index, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
            {
                if (i < 0 || i >= list.Count) return false;
                value = list[i];
                return true;
            }
            if (source is IDictionary dict)
            {
                if (!dict.Contains(part.Index)) return false;
                value = dict[part.Index];
                return true;
            }
            var indexer = FindIndexer(source.GetType(), part.Index, out var arg);
            if (indexer == null) return false;
            try { value = indexer.GetValue(source, new[] { arg }); return true; }
            catch (TargetInvocationException) { return false; }
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.GetTypeInfo().BaseType)
            {
                var p = t.GetTypeInfo().GetDeclaredProperty(name);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return type.GetRuntimeProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }

        static PropertyInfo FindIndexer(Type type, string index, out object arg)
        {
            arg = null;
            foreach (var p in type.GetRuntimeProperties())
            {
                var ps = p.GetIndexParameters();
                if (ps.Length != 1) continue;
                object a = index;
                if (TypeConversion.TryConvert(ref a, ps[0].ParameterType)) { arg = a; return p; }
            }
            return null;
        }

        // The target's value changed: write it back to the source for TwoWay/OneWayToSource.
        public void TargetChanged(object value)
        {
            if (applying || (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource)) return;
            var source = Config?.Source ?? context;
            if (source == null) return;
            var last = parts[parts.Length - 1];
            if (last.IsSelf) return;
            if (!Resolve(source, parts.Length - 1, false, out var owner) || owner == null) return;
            if (Config?.Converter != null) value = Config.Converter.ConvertBack(value, SourceType(owner, last), Config.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == BindableProperty.UnsetValue) return;
            if (last.Name != null)
            {
                var prop = FindProperty(owner.GetType(), last.Name);
                if (prop?.SetMethod == null || !prop.SetMethod.IsPublic) return;
                if (!TypeConversion.TryConvert(ref value, prop.PropertyType)) return;
                prop.SetValue(owner, value);
            }
            else if (owner is IList list && int.TryParse(last.Index, out var i) && i >= 0 && i < list.Count) list[i] = value;
            else if (owner is IDictionary dict) dict[last.Index] = value;
            else
            {
                var indexer = FindIndexer(owner.GetType(), last.Index, out var arg);
                if (indexer?.SetMethod == null || !TypeConversion.TryConvert(ref value, indexer.PropertyType)) return;
                indexer.SetValue(owner, value, new[] { arg });
            }
        }

        static Type SourceType(object owner, Part part)
        {
            if (part.Name != null) return FindProperty(owner.GetType(), part.Name)?.PropertyType ?? typeof(object);
            return FindIndexer(owner.GetType(), part.Index, out _)?.PropertyType ?? typeof(object);
        }
    }
}
