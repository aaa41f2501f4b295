/*
 * Builds the cell template for child offers, where each cell is a fixed 200×100 frame holding an
 * image bound to the offer's image path, with a skeleton placeholder driven by the offer's
 * ShowShimmer flag.
 */
using Xamarin.Forms;
using jalvoVan.Services.Models;

namespace jalvoVan.Services.Views {
	public partial class CategorieDetailPage : ContentPage {
		private DataTemplate CreateChildOfferTemplate () {
			// The factory runs once per realized cell, so each cell gets its own frame and image.
			return new DataTemplate (() => {
				var cell = new ViewCell ();

				var frame = new Frame {
					HasShadow = false,
					CornerRadius = 4f,
					Margin = new Thickness (0),
					Padding = new Thickness (0),
					HeightRequest = 100d,
					WidthRequest = 200d,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				// While ShowShimmer is true, the frame shows its skeleton busy state.
				frame.SetBinding (Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, new Binding (nameof (ChildOffer.ShowShimmer)));
				frame.SetValue (Xamarin.Forms.Skeleton.Skeleton.HideProperty, true);

				var image = new Image {
					Aspect = Aspect.AspectFill,
					HeightRequest = 100d,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 200d,
					Margin = new Thickness (0, 0, 0, 0)
				};
				image.SetBinding (Image.SourceProperty, new Binding (nameof (ChildOffer.OfferImagePath)));

				object whiteColor;
				// A WhiteColor defined on this page takes precedence over the application-wide
				// resource.
				if (!Resources.TryGetValue ("WhiteColor", out whiteColor))
					Application.Current.Resources.TryGetValue ("WhiteColor", out whiteColor);
				image.BackgroundColor = (Color)whiteColor;

				frame.Content = image;
				cell.View = frame;
				return cell;
			});
		}
	}
}
