// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): TypeConverter, TypeConverterAttribute, ContentPropertyAttribute and the string type converters of the value types.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public abstract class TypeConverter
    {
        /// <summary>
        /// A null sourceType just yields false here, whereas Xamarin.Forms throws
        /// ArgumentNullException for it.
        /// </summary>
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
        public virtual object ConvertFromInvariantString(string value) => throw new NotSupportedException($"{GetType().Name} cannot convert from string.");
        public virtual string ConvertToInvariantString(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        internal static double ParseDouble(string value) => double.Parse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);

        internal static double[] ParseDoubles(string value) => value.Split(',').Select(ParseDouble).ToArray();

        internal Exception Fail(string value, Type type) => new InvalidOperationException($"Cannot convert \"{value}\" into {type}");
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        static readonly ConcurrentDictionary<Type, TypeConverter> cache = new ConcurrentDictionary<Type, TypeConverter>();

        public TypeConverterAttribute(Type type) { ConverterTypeName = type.AssemblyQualifiedName; ConverterType = type; }
        public TypeConverterAttribute(string typeName) { ConverterTypeName = typeName; }

        public string ConverterTypeName { get; }
        internal Type ConverterType { get; }

        // The converter that a type declares with [TypeConverter], or null.
        internal static TypeConverter GetConverter(Type type)
            => cache.GetOrAdd(type, t =>
            {
                var attribute = t.GetTypeInfo().GetCustomAttribute<TypeConverterAttribute>();
                var converterType = attribute?.ConverterType ?? (attribute != null ? Type.GetType(attribute.ConverterTypeName) : null);
                return converterType == null ? null : Activator.CreateInstance(converterType) as TypeConverter;
            });
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (string.IsNullOrEmpty(text)) throw Fail(value, typeof(Color));
            if (text.StartsWith("#", StringComparison.Ordinal)) return Color.FromHex(text);
            // Only "#" hex, "rgb"/"rgba" and named colors are read. Xamarin.Forms also parses
            // "hsl(...)" and "hsla(...)", which here fall through to the field lookup and end in
            // InvalidOperationException.
            if (text.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                var open = text.IndexOf('(');
                var parts = ParseDoubles(text.Substring(open + 1, text.LastIndexOf(')') - open - 1));
                return parts.Length == 4 ? Color.FromRgba(parts[0] / 255, parts[1] / 255, parts[2] / 255, parts[3]) : Color.FromRgb(parts[0] / 255, parts[1] / 255, parts[2] / 255);
            }
            if (text.StartsWith("Color.", StringComparison.Ordinal)) text = text.Substring(6);
            if (text.Equals("Default", StringComparison.OrdinalIgnoreCase)) return Color.Default;
            if (text.Equals("Accent", StringComparison.OrdinalIgnoreCase)) return Color.Accent;
            var field = typeof(Color).GetRuntimeFields().FirstOrDefault(f => f.IsStatic && f.FieldType == typeof(Color) && f.Name.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (field != null) return (Color)field.GetValue(null);
            throw Fail(value, typeof(Color));
        }
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value != null)
            {
                var v = ParseDoubles(value);
                switch (v.Length)
                {
                    case 1: return new Thickness(v[0]);
                    case 2: return new Thickness(v[0], v[1]);
                    case 4: return new Thickness(v[0], v[1], v[2], v[3]);
                }
            }
            throw Fail(value, typeof(Thickness));
        }
    }

    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value != null)
            {
                var v = ParseDoubles(value);
                if (v.Length == 1) return new CornerRadius(v[0]);
                if (v.Length == 4) return new CornerRadius(v[0], v[1], v[2], v[3]);
            }
            throw Fail(value, typeof(CornerRadius));
        }
    }

    public class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (text != null && text.StartsWith("LayoutOptions.", StringComparison.Ordinal)) text = text.Substring(14);
            var field = text == null ? null : typeof(LayoutOptions).GetRuntimeFields().FirstOrDefault(f => f.IsStatic && f.Name == text);
            if (field != null) return field.GetValue(null);
            throw Fail(value, typeof(LayoutOptions));
        }
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (string.IsNullOrEmpty(text)) throw Fail(value, typeof(GridLength));
            if (text.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (text == "*") return new GridLength(1, GridUnitType.Star);
            if (text.EndsWith("*", StringComparison.Ordinal)) return new GridLength(ParseDouble(text.Substring(0, text.Length - 1)), GridUnitType.Star);
            if (text.EndsWith("px", StringComparison.OrdinalIgnoreCase)) text = text.Substring(0, text.Length - 2);
            return new GridLength(ParseDouble(text));
        }
    }

    public class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value == null ? null : ParseDoubles(value);
            if (v?.Length == 4) return new Rectangle(v[0], v[1], v[2], v[3]);
            throw Fail(value, typeof(Rectangle));
        }
    }

    // AbsoluteLayout.LayoutBounds: "x,y" or "x,y,w,h", where "AutoSize" means -1.
    public class BoundsTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value?.Split(',').Select(p => p.Trim()).ToArray();
            double d(string p) => p.Equals("AutoSize", StringComparison.OrdinalIgnoreCase) ? -1 : ParseDouble(p);
            if (parts?.Length == 2) return new Rectangle(d(parts[0]), d(parts[1]), -1, -1);
            if (parts?.Length == 4) return new Rectangle(d(parts[0]), d(parts[1]), d(parts[2]), d(parts[3]));
            throw Fail(value, typeof(Rectangle));
        }
    }

    public class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value == null ? null : ParseDoubles(value);
            if (v?.Length == 2) return new Point(v[0], v[1]);
            throw Fail(value, typeof(Point));
        }
    }

    public class FontAttributesConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var result = FontAttributes.None;
            foreach (var part in (value ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Enum.TryParse(part, true, out FontAttributes attribute)) throw Fail(value, typeof(FontAttributes));
                result |= attribute;
            }
            return result;
        }
    }

    public class FontTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Only a bare number or a NamedSize name is accepted, matched case-sensitively.
            // Xamarin.Forms' FontTypeConverter also reads comma-separated lists that mix
            // attributes such as Bold, sizes and a family name. This stub rejects any of those
            // with InvalidOperationException.
            var text = value?.Trim() ?? throw Fail(value, typeof(Font));
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var size)) return Font.SystemFontOfSize(size);
            if (Enum.TryParse(text, out NamedSize named)) return Font.SystemFontOfSize(named);
            throw Fail(value, typeof(Font));
        }
    }

    // "Small", "Medium", "Large", "Micro"… through Device.GetNamedSize, or a number.
    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? throw Fail(value, typeof(double));
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var size)) return size;
            if (text.StartsWith("NamedSize.", StringComparison.Ordinal)) text = text.Substring(10);
            if (Enum.TryParse(text, true, out NamedSize named)) return Device.GetNamedSize(named, typeof(View));
            throw Fail(value, typeof(double));
        }
    }

    public class TextAlignmentConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (text != null && text.StartsWith("TextAlignment.", StringComparison.Ordinal)) text = text.Substring(14);
            switch (text?.ToLowerInvariant())
            {
                case "start": case "left": return TextAlignment.Start;
                case "center": case "middle": return TextAlignment.Center;
                case "end": case "right": return TextAlignment.End;
            }
            throw Fail(value, typeof(TextAlignment));
        }
    }

    public class FlowDirectionConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (text != null && text.StartsWith("FlowDirection.", StringComparison.Ordinal)) text = text.Substring(14);
            switch (text?.ToLowerInvariant())
            {
                case "ltr": case "lefttoright": return FlowDirection.LeftToRight;
                case "rtl": case "righttoleft": return FlowDirection.RightToLeft;
                case "inherit": case "matchparent": return FlowDirection.MatchParent;
            }
            throw Fail(value, typeof(FlowDirection));
        }
    }

    public class BrushTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only a solid color is read, through ColorTypeConverter, so its errors surface here.
        /// Xamarin.Forms' BrushTypeConverter also parses linear-gradient(...) and
        /// radial-gradient(...) strings, which this stub rejects.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
            => new SolidColorBrush((Color)new ColorTypeConverter().ConvertFromInvariantString(value));
    }

    // On.Platform="Android, iOS"
    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => value?.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList() ?? throw Fail(value, typeof(List<string>));
    }

    public class UriTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => string.IsNullOrWhiteSpace(value) ? null : new Uri(value, UriKind.RelativeOrAbsolute);
    }
}
