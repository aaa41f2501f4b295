/*
 * Builds the view for one floor entry: a round button whose text comes from the bound FloorName
 * and whose style switches between two application-wide resources as the bound IsSelectedImage
 * changes, wrapped in a vertically centred stack layout.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinCreatePostPage : CustomContentPage
    {
        private sealed partial class FloorButtonTemplate
        {
            internal object LoadDataTemplate()
            {
                var stackLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
                // CornerRadius 25 is half the 50 by 50 size, which makes the button a circle; UWP
                // gets a larger font and a thicker border.
                var floorButton = new Button
                {
                    CornerRadius = 25,
                    HeightRequest = 50,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14,
                    BorderWidth = Device.RuntimePlatform == Device.UWP ? 2 : 1,
                    Triggers =
                    {
                        new DataTrigger(typeof(Button))
                        {
                            // The two triggers match only the values true and false, so any other
                            // value, such as null, leaves the default style; each style is read
                            // from the resource dictionary once, when the button is built.
                            Binding = new Binding("IsSelectedImage"),
                            Value = "true",
                            Setters =
                            {
                                new Setter{Property = Button.StyleProperty, Value = Application.Current.Resources["CreatePostFloorSelectedButton"]},
                            }
                        },
                        new DataTrigger(typeof(Button))
                        {
                            Binding = new Binding("IsSelectedImage"),
                            Value = "false",
                            Setters =
                            {
                                new Setter{Property = Button.StyleProperty, Value = Application.Current.Resources["CreatePostFloornotSelectedButton"]},
                            }
                        }

                    }
                };
                // The bindings name no source, so they read from whatever BindingContext the
                // returned layout receives.
                floorButton.SetBinding(Button.TextProperty, new Binding("FloorName"));
                stackLayout.Children.Add(floorButton);
                return stackLayout;
            }
        }
    }
}
