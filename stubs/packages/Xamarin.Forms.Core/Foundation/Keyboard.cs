// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Keyboard, KeyboardTypeConverter.
using System;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        internal Keyboard(string name) { Name = name; }
        internal string Name { get; }

        public static Keyboard Plain { get; } = new Keyboard("Plain");
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");

        public override string ToString() => Name;
    }

    public class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value?.Trim();
            if (name != null && name.StartsWith("Keyboard.", StringComparison.Ordinal)) name = name.Substring(9);
            var property = name == null ? null : typeof(Keyboard).GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            if (property?.PropertyType == typeof(Keyboard)) return property.GetValue(null);
            throw Fail(value, typeof(Keyboard));
        }
    }
}
