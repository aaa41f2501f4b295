/*
 * Builds, in code, the list cell shown for each service item on the home page. The cell is a
 * cached image with a half-transparent dark strip at its top-left that holds the service name.
 * CreateServiceItemTemplate gives CreateServiceCell to a DataTemplate as a factory, so every item
 * gets its own views and bindings. Colors, the label style and the image converter are looked up
 * by key through FindTemplateResource.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class ServicesHomePage : ContentPage
    {
        private DataTemplate CreateServiceItemTemplate()
        {
            // The method itself is passed, not a finished cell, so the template calls it to build
            // new views for each item instead of sharing one view tree between rows.
            return new DataTemplate(CreateServiceCell);
        }

        private ViewCell CreateServiceCell()
        {
            var serviceImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 200d,
                Margin = new Thickness(0d, 0d, 0d, 0d),
                BackgroundColor = (Color)FindTemplateResource("WhiteColor"),
                DownsampleToViewSize = true,
                LoadingPlaceholder = ImageSource.FromFile("image_placeholder.png")
            };
            // The image source binds to the item's EventImage through the converter resource, and
            // the placeholder file name is passed as the converter parameter.
            serviceImage.SetBinding(CachedImage.SourceProperty, new Binding(
                "EventImage",
                converter: (IValueConverter)FindTemplateResource("cnvPlaceholderImageFormatter"),
                converterParameter: "image_placeholder.png"));

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                Style = (Style)FindTemplateResource("Font14_label_WhiteBold")
            };
            // The name comes from the item's ServiceName, and a long name is cut off at its end
            // inside the 100-wide strip.
            nameLabel.SetBinding(Label.TextProperty, "ServiceName");

            // Opacity 0.5 applies to the whole frame, label included, so the name text is dimmed
            // along with the black background.
            var nameFrame = new Frame
            {
                BackgroundColor = (Color)FindTemplateResource("BlackColor"),
                Opacity = 0.5,
                CornerRadius = 0f,
                MinimumHeightRequest = 30d,
                HeightRequest = 30d,
                WidthRequest = 100d,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Content = nameLabel
            };

            var cardLayout = new AbsoluteLayout();
            // Children added later are drawn on top, so adding the image first keeps the name
            // strip above it.
            cardLayout.Children.Add(serviceImage);
            cardLayout.Children.Add(nameFrame);

            var cardFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 0f,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d),
                HeightRequest = 100d,
                WidthRequest = 200d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = cardLayout
            };
            Grid.SetRow(cardFrame, 0);
            AbsoluteLayout.SetLayoutBounds(cardFrame, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(cardFrame, AbsoluteLayoutFlags.All);

            var cellLayout = new StackLayout();
            cellLayout.Children.Add(cardFrame);

            return new ViewCell { View = cellLayout };
        }
    }
}
