// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): the shared text/font bindable properties (TextElement, FontElement…), so a Label style's setters also apply to Spans, Buttons and Entries as in XF.
namespace Xamarin.Forms
{
    static class TextElement
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(TextElement), Color.Default);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create("TextTransform", typeof(TextTransform), typeof(TextElement), TextTransform.Default);

        public static string Transform(string text, TextTransform transform)
            => text == null ? null : transform == TextTransform.Uppercase ? text.ToUpperInvariant() : transform == TextTransform.Lowercase ? text.ToLowerInvariant() : text;
    }

    static class FontElement
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(FontElement), null);
        /// <summary>
        /// An unset font size stays -1 in this stub. In Xamarin.Forms, a default value creator
        /// gives the element its platform default size instead.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(FontElement), -1d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(FontElement), FontAttributes.None);
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font), typeof(FontElement), default(Font),
            propertyChanged: (b, o, n) =>
            {
                var font = (Font)n;
                if (font.FontFamily != null) b.SetValue(FontFamilyProperty, font.FontFamily);
                if (font.FontSize > 0) b.SetValue(FontSizeProperty, font.FontSize);
                b.SetValue(FontAttributesProperty, font.FontAttributes);
            });
    }

    static class TextAlignmentElement
    {
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(TextAlignmentElement), TextAlignment.Start);
    }

    static class PaddingElement
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(PaddingElement), default(Thickness));
    }

    static class LineHeightElement
    {
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create("LineHeight", typeof(double), typeof(LineHeightElement), -1d);
    }

    static class DecorableTextElement
    {
        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create("TextDecorations", typeof(TextDecorations), typeof(DecorableTextElement), TextDecorations.None);
    }
}
