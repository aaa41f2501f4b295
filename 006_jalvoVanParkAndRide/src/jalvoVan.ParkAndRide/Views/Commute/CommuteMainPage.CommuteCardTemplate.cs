/*
 * Builds the item template for the commute list as code-built Xamarin.Forms views rather than
 * XAML. LoadDataTemplate returns a DataTemplate whose factory creates a new card each time it
 * runs: a header grid with a mode icon, title and travel time, then a grid with a subtitle and the
 * from and to locations. All styles, colours and sizes come from the application resource
 * dictionary by key, and every changing value is a binding resolved against the cell's binding
 * context.
 */
using System;
using Xamarin.Forms;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Resources;
using Xamarin.Forms.Skeleton;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteMainPage : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The lambda runs once per realised cell, so every control and column definition below
            // is created anew for each card and no view instance is shared between items.
            return new DataTemplate(() =>
            {
                // Header columns: the icon column sizes to its content, and the two star columns
                // split the remaining width equally between the title and the travel time.
                ColumnDefinition Width_Auto = new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") };
                ColumnDefinition Width_Divider = new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
                ColumnDefinition Width_Star = new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };

                // The resource dictionary indexer throws for a missing key and the cast throws if
                // the entry has another type, so each key used here must exist in application
                // resources with the matching type.
                Frame avetarHolder = new Frame
                {
                    Style = (Style)Application.Current.Resources["RoundedImageFrameStyle"]
                };

                Grid TravelInfoHeader = new Grid
                {
                    ColumnDefinitions = { Width_Auto, Width_Divider, Width_Star }
                };

                Image ModeIcon = new Image
                {
                    Style = (Style)Application.Current.Resources["RoundedImageStyle"],

                };
                // The mode name string is turned into an image source by the converter registered
                // under this key; the binding has no Source, so it reads the property from the
                // cell's binding context.
                ModeIcon.SetBinding(Image.SourceProperty, new Binding { Converter = (IValueConverter)Application.Current.Resources["stringToImageConverter"], Path = "CommuteModeName" });
                avetarHolder.Content = ModeIcon;

                Label TitleText = new Label
                {
                    Style = (Style)Application.Current.Resources["Font24_label_DarkBlack"],
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The frame holding the icon gets no column, so it stays in the default column 0;
                // the title takes the first star column.
                Grid.SetColumn(TitleText, 1);
                TitleText.SetBinding(Label.TextProperty, new Binding { Path = "Title" });
                // TextColor and FontSize are set directly, so they override any matching setters
                // in the style assigned below, because local values take precedence over style
                // values whatever the order of assignment.
                Label TravelTime = new Label
                {
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                    Margin = new Thickness(0, 10, 8, 0),
                    FontSize = (double)Application.Current.Resources["FontSizeHeader"],
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(TravelTime, 2);
                TravelTime.SetBinding(Label.TextProperty, new Binding { Path = "TravelTime" });

                TravelInfoHeader.Children.Add(avetarHolder);
                TravelInfoHeader.Children.Add(TitleText);
                TravelInfoHeader.Children.Add(TravelTime);

                // Body grid: an Auto row for the subtitle above a star row for the two location
                // blocks, with a star column and an Auto column.
                Grid row1 = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    RowDefinitions = { new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }
                    , new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }},
                    ColumnDefinitions = { new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }
                    , new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }}
                };
                Label LblPickup = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                };
                Grid.SetRow(LblPickup, 0);
                Grid.SetColumn(LblPickup, 0);
                // Spanning both columns lets the subtitle use the full card width instead of only
                // the star column.
                Grid.SetColumnSpan(LblPickup, 2);
                LblPickup.SetBinding(Label.TextProperty, new Binding { Path = "SubTitle" });

                // Each location block stacks a fixed caption from the localized resources above a
                // bound value label.
                StackLayout pickupLocationStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        new Label{
                            Style = (Style)Application.Current.Resources["Font14_label_Grey"] ,
                            Text = AppResources.FromLabel,
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalTextAlignment = TextAlignment.Start
                        },
                        new Label
                        {
                            Style = (Style)Application.Current.Resources["Font14_label_Grey"] ,
                            TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalTextAlignment = TextAlignment.Start,
                            LineBreakMode = LineBreakMode.TailTruncation,
                            }
                    }
                };
                // The pickup block goes in row 1, under the subtitle, and in the first column.
                Grid.SetRow(pickupLocationStackLayout, 1);
                Grid.SetColumn(pickupLocationStackLayout, 0);
                ((Label)pickupLocationStackLayout.Children[1]).SetBinding(Label.TextProperty, new Binding { Path = "CommuteFromLabel" });

                StackLayout dropOffLocationStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        new Label{
                            Style = (Style)Application.Current.Resources["Font14_label_Grey"] ,
                            Text = AppResources.ToLabel,
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalTextAlignment = TextAlignment.Start
                        },
                        new Label
                        {
                            Style = (Style)Application.Current.Resources["Font14_label_Grey"] ,
                            TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalTextAlignment = TextAlignment.Start,
                            LineBreakMode = LineBreakMode.TailTruncation,
                        }

                    }
                };
                Grid.SetRow(dropOffLocationStackLayout, 1);
                Grid.SetColumn(dropOffLocationStackLayout, 2);
                ((Label)dropOffLocationStackLayout.Children[1]).SetBinding(Label.TextProperty, new Binding { Path = "CommuteToLabel" });
                row1.Children.Add(LblPickup);
                row1.Children.Add(pickupLocationStackLayout);
                row1.Children.Add(dropOffLocationStackLayout);

                // The header and body stack vertically with no extra spacing beyond the layout's
                // default.
                StackLayout Container = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Children = { TravelInfoHeader, row1 }
                };
                // The card sits in a ViewCell so the list can host it; the outer margin spaces
                // cards 12 above and 4 below and 16 at each side, and the padding insets the
                // content 8 horizontally and 16 vertically.
                return new ViewCell { View = new ExtendedFrame { Margin = new Thickness(16, 12, 16, 4), Padding = new Thickness(8, 16, 8, 16), CornerRadius = 5, HasShadow = false, Content = Container } };
            });

        }
    }
}
