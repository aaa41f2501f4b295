/*
 * XAML markup extension that looks up Text as a resource key in AppResources for
 * AppResources.Culture. It shows the key itself when no resource exists, and an empty string when
 * Text is null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Resources
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }
    }
}
