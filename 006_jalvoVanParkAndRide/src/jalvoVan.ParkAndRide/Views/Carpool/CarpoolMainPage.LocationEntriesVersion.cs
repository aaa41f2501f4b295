/*
 * Sets up the carpool page's origin and destination entries, picking one of two entry pairs by
 * CoreSettings.UseAbsoluteLayout. The constructor shows one pair and hides the other. In the
 * absolute-layout case, OnAppearing copies the bound view model's from and to addresses into the
 * visible pair. A helper builds a list-item template bound to LocationName, resolving styles and
 * colors through the page's resources and then the application's.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.GeneralModels;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Dto;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using jalvoVan.ParkAndRide.ViewModels.CommuteHomepage;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarpoolMainPage : ContentPage
    {
        public CarpoolMainPage()
        {
            InitializeComponent();
            this.BindingContextChanged += CarpoolMainPage_BindingContextChanged;
            // When the flag is set, the uwp pair is both hidden and disabled so it cannot take
            // input; otherwise only visibility changes.
            if (CoreSettings.UseAbsoluteLayout)
            {
                this.uwpfromEntry.IsVisible = false;
                this.uwptoEntry.IsVisible = false;
                this.uwptoEntry.IsEnabled = false;
                this.uwpfromEntry.IsEnabled = false;
                this.fromEntry.IsVisible = true;
                this.toEntry.IsVisible = true;
            }
            else
            {
                this.fromEntry.IsVisible = false;
                this.toEntry.IsVisible = false;
                this.uwptoEntry.IsVisible = true;
                this.uwpfromEntry.IsVisible = true;
            }

        }

        private void CarpoolMainPage_BindingContextChanged(object sender, EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (CoreSettings.UseAbsoluteLayout)
                {
                    // A binding context that is null or not a CarpoolMainViewModel, or a null
                    // SetLocationPreferencesDto, throws here; the catch logs the message and
                    // leaves both entries as they were.
                    var vm = (CarpoolMainViewModel)BindingContext;
                    this.fromEntry.Text = vm.SetLocationPreferencesDto.fromAdd;
                    this.toEntry.Text = vm.SetLocationPreferencesDto.toAdd;
                }
            } catch(Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        private DataTemplate CreateLocationItemTemplate()
        {
            // The factory runs once per created cell, so each item gets its own label and stack.
            return new DataTemplate(() =>
            {
                var locationLabel = new Label
                {
                    Margin = new Thickness(16, 8, 16, 8),
                    Style = (Style)FindResource("Font14_label_Grey"),
                    TextColor = (Color)FindResource("DarkBlackColor"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                locationLabel.SetBinding(Label.TextProperty, "LocationName");

                var itemStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("WhiteColor")
                };
                itemStack.Children.Add(locationLabel);

                return new ViewCell { View = itemStack };
            });
        }

        /// <summary>
        /// Page-level keys win over application-level keys of the same name; the fallback uses the
        /// indexer without checking that the key exists.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
