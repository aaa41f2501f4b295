using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Controls
{
    /// <summary>
    /// A section of the carpool home screen: a caption line (e.g. "My planned rides for 01/02/2025") above its content.
    /// </summary>
    public class RideListSection : StackLayout
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(RideListSection), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RideListSection)bindable).captionLabel.Text = (string)newValue);

        private readonly Label captionLabel = new Label { FontAttributes = FontAttributes.Bold };

        public RideListSection()
        {
            Children.Add(captionLabel);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }
}
