/*
 * Builds the item template for a list of accepted rides, where each item becomes a centered
 * rounded button showing its Name, coloured by its IsSelected flag, and running a cancel-reason
 * command. The constructor stores the template builder in LoadDataTemplate and then loads the
 * XAML, and the builder reads acceptedRideView only when it runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Controls;

namespace jalvoVan.ParkAndRide.Views.Cells {
    public partial class AcceptedRidesViewCell : BaseTemplate {

        public AcceptedRidesViewCell() {


            // The lambda is deferred, so acceptedRideView and its resources are read each time it
            // is invoked, not when it is assigned.
            this.LoadDataTemplate = () => {

                #region Declarations

                var outerLayout = new StackLayout { VerticalOptions = LayoutOptions.Center, StyleId = "Item" };
                // The converter and its parameters are the cell's own resources (InitializeComponent), not the application's.
                var resources = ((StackLayout)((Frame)acceptedRideView.View).Content).Resources;
                var buttonColorConverter = (IValueConverter)resources["dynamicButtonColorConverter"];
                var btn = new Button() {

                    CornerRadius = 25,
                    HeightRequest = 50,
                    MinimumHeightRequest = 50,
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                    FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14,
                    BorderWidth = 1,
                    Padding = new Thickness(8, 0, 8, 0),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(6, 10, 0, 0)
                };

                btn.SetBinding(Button.TextProperty, new Binding("Name"));
                // One converter serves all three colour bindings, and the parameter picks which
                // resource colour it applies for the IsSelected value.
                btn.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: buttonColorConverter, converterParameter: resources["selectedBackground"]));
                btn.SetBinding(Button.TextColorProperty, new Binding("IsSelected", converter: buttonColorConverter, converterParameter: resources["selectedText"]));
                btn.SetBinding(Button.BorderColorProperty, new Binding("IsSelected", converter: buttonColorConverter, converterParameter: resources["selectedBorder"]));

                // The command comes from acceptedRideView's ParentBindingContext, because the
                // button's own binding context is the item.
                btn.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.CancelReasonCommand", source: acceptedRideView));
                // The "." path passes the whole bound item to the command.
                btn.SetBinding(Button.CommandParameterProperty, new Binding("."));

                #endregion

                outerLayout.Children.Add(btn);
                return outerLayout;
            };
            InitializeComponent();

        }
    }
}
