// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): value types and enums (Color, Thickness, LayoutOptions, GridLength, Rectangle, Point, CornerRadius, Font, Brush…).
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(ColorTypeConverter))]
    public struct Color : IEquatable<Color>
    {
        // default(Color) is Color.Default, as in XF.
        readonly bool hasValue;
        readonly double r, g, b, a;

        public Color(double r, double g, double b, double a)
        {
            this.r = Clamp(r); this.g = Clamp(g); this.b = Clamp(b); this.a = Clamp(a);
            hasValue = true;
        }

        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }

        static double Clamp(double v) => Math.Min(1, Math.Max(0, v));

        public double R => hasValue ? r : -1;
        public double G => hasValue ? g : -1;
        public double B => hasValue ? b : -1;
        public double A => hasValue ? a : -1;
        public bool IsDefault => !hasValue;

        public static Color Default => default(Color);
        public static Color Accent { get; set; } = FromRgb(0x33, 0x99, 0xFF);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255d, g / 255d, b / 255d, a / 255d);
        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);

        // "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB", with or without '#'; anything else is Default, as in XF.
        public static Color FromHex(string hex)
        {
            // A null string gives Default here. Xamarin.Forms reads the string's length first, so
            // null throws NullReferenceException there.
            if (hex == null) return Default;
            // This stub drops surrounding whitespace and every leading '#'. Xamarin.Forms trims no
            // whitespace and drops at most one leading '#' before counting the digits.
            hex = hex.Trim().TrimStart('#');
            // Here, any character that is not a hex digit makes the result Default. Xamarin.Forms
            // reads such a character as 0, so a six-character string like "12G456" still gives a
            // colour there.
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return Default;
            switch (hex.Length)
            {
                case 3: return FromRgb(Dup(v >> 8), Dup(v >> 4), Dup(v));
                case 4: return FromRgba(Dup(v >> 8), Dup(v >> 4), Dup(v), Dup(v >> 12));
                case 6: return FromRgb((int)(v >> 16) & 0xff, (int)(v >> 8) & 0xff, (int)v & 0xff);
                case 8: return FromRgba((int)(v >> 16) & 0xff, (int)(v >> 8) & 0xff, (int)v & 0xff, (int)(v >> 24));
                default: return Default;
            }
        }

        static int Dup(uint nibble) => (int)(nibble & 0xf) * 17;

        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public bool Equals(Color other) => hasValue == other.hasValue && (!hasValue || (r == other.r && g == other.g && b == other.b && a == other.a));
        public override int GetHashCode() => hasValue ? (r, g, b, a).GetHashCode() : -1;
        public static bool operator ==(Color color1, Color color2) => color1.Equals(color2);
        public static bool operator !=(Color color1, Color color2) => !color1.Equals(color2);
        /// <summary>
        /// Xamarin.Forms prints one pattern for every colour, Default included, and adds Hue,
        /// Saturation and Luminosity after B. This stub leaves those three out and prints its own
        /// text for Default.
        /// </summary>
        public override string ToString() => IsDefault ? "[Color: Default]" : string.Format(CultureInfo.InvariantCulture, "[Color: A={0}, R={1}, G={2}, B={3}]", A, R, G, B);

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color AliceBlue = FromRgb(240, 248, 255);
        public static readonly Color Aqua = FromRgb(0, 255, 255);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Brown = FromRgb(165, 42, 42);
        public static readonly Color Cyan = FromRgb(0, 255, 255);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color DarkGreen = FromRgb(0, 100, 0);
        public static readonly Color Fuchsia = FromRgb(255, 0, 255);
        public static readonly Color Gold = FromRgb(255, 215, 0);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color LightBlue = FromRgb(173, 216, 230);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color LightGreen = FromRgb(144, 238, 144);
        public static readonly Color Lime = FromRgb(0, 255, 0);
        public static readonly Color Magenta = FromRgb(255, 0, 255);
        public static readonly Color Maroon = FromRgb(128, 0, 0);
        public static readonly Color Navy = FromRgb(0, 0, 128);
        public static readonly Color Olive = FromRgb(128, 128, 0);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color Pink = FromRgb(255, 192, 203);
        public static readonly Color Purple = FromRgb(128, 0, 128);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Silver = FromRgb(192, 192, 192);
        public static readonly Color Teal = FromRgb(0, 128, 128);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
    }

    [TypeConverter(typeof(ThicknessTypeConverter))]
    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public bool Equals(Thickness other) => Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
        public static bool operator ==(Thickness left, Thickness right) => left.Equals(right);
        public static bool operator !=(Thickness left, Thickness right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Top, Right, Bottom);
    }

    [TypeConverter(typeof(CornerRadiusTypeConverter))]
    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }

        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }

        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius other) => TopLeft == other.TopLeft && TopRight == other.TopRight && BottomLeft == other.BottomLeft && BottomRight == other.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => (TopLeft, TopRight, BottomLeft, BottomRight).GetHashCode();
        public static bool operator ==(CornerRadius left, CornerRadius right) => left.Equals(right);
        public static bool operator !=(CornerRadius left, CornerRadius right) => !left.Equals(right);
    }

    public enum LayoutAlignment { Start = 0, Center = 1, End = 2, Fill = 3 }

    [TypeConverter(typeof(LayoutOptionsConverter))]
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }

        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public bool Equals(LayoutOptions other) => Alignment == other.Alignment && Expands == other.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions o && Equals(o);
        public override int GetHashCode() => (Alignment, Expands).GetHashCode();
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    public enum GridUnitType { Absolute, Star, Auto }

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public struct GridLength : IEquatable<GridLength>
    {
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type)
        {
            if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength other) => Value == other.Value && GridUnitType == other.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => (Value, GridUnitType).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Value, GridUnitType);
    }

    /// <summary>
    /// This Point has no ToString of its own, so it prints its type name. Xamarin.Forms prints it
    /// as {X=… Y=…}.
    /// </summary>
    [TypeConverter(typeof(PointTypeConverter))]
    public struct Point : IEquatable<Point>
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool Equals(Point other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is Point p && Equals(p);
        public override int GetHashCode() => (X, Y).GetHashCode();
        public static bool operator ==(Point a, Point b) => a.Equals(b);
        public static bool operator !=(Point a, Point b) => !a.Equals(b);
    }

    [TypeConverter(typeof(RectangleTypeConverter))]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public bool Equals(Rectangle other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
        public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
        public override int GetHashCode() => (X, Y, Width, Height).GetHashCode();
        public static bool operator ==(Rectangle r1, Rectangle r2) => r1.Equals(r2);
        public static bool operator !=(Rectangle r1, Rectangle r2) => !r1.Equals(r2);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{X={0} Y={1} Width={2} Height={3}}}", X, Y, Width, Height);
    }

    [Flags]
    [TypeConverter(typeof(FontAttributesConverter))]
    public enum FontAttributes { None = 0, Bold = 1 << 0, Italic = 1 << 1 }

    public enum NamedSize { Default = 0, Micro = 1, Small = 2, Medium = 3, Large = 4, Body, Header, Title, Subtitle, Caption }

    [TypeConverter(typeof(FontTypeConverter))]
    public struct Font
    {
        public string FontFamily { get; private set; }
        public double FontSize { get; private set; }
        public NamedSize NamedSize { get; private set; }
        public FontAttributes FontAttributes { get; private set; }
        public bool IsDefault => FontFamily == null && FontSize == 0 && NamedSize == NamedSize.Default && FontAttributes == FontAttributes.None;
        public static Font Default => default(Font);

        public static Font SystemFontOfSize(double size, FontAttributes attributes = FontAttributes.None) => new Font { FontSize = size, FontAttributes = attributes };
        public static Font SystemFontOfSize(NamedSize size, FontAttributes attributes = FontAttributes.None) => new Font { NamedSize = size, FontAttributes = attributes };
        public static Font OfSize(string name, double size) => new Font { FontFamily = name, FontSize = size };
        public Font WithAttributes(FontAttributes fontAttributes) { var f = this; f.FontAttributes = fontAttributes; return f; }
    }

    [TypeConverter(typeof(TextAlignmentConverter))]
    public enum TextAlignment { Start, Center, End }

    [TypeConverter(typeof(FlowDirectionConverter))]
    public enum FlowDirection { MatchParent = 0, LeftToRight = 1, RightToLeft = 2 }

    public enum Aspect { AspectFit, AspectFill, Fill }

    public enum OSAppTheme { Unspecified, Light, Dark }

    [TypeConverter(typeof(BrushTypeConverter))]
    public abstract class Brush : BindableObject
    {
        public static Brush Default => new SolidColorBrush(Color.Default);
        public static SolidColorBrush Transparent => new SolidColorBrush(Color.Transparent);
        public static SolidColorBrush White => new SolidColorBrush(Color.White);
        public static SolidColorBrush Black => new SolidColorBrush(Color.Black);
        public abstract bool IsEmpty { get; }
        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
    }

    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), Color.Default);
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public virtual Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public override bool IsEmpty => Color.IsDefault;
    }
}
