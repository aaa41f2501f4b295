/*
 * Collects a number typed across three digit-only entry boxes and joins them into the bindable
 * Pin. Each time the page appears, the view model's TitleName decides which handlers are attached.
 * For "Edit car" the handlers only filter out non-digits. Otherwise Pin is cleared first, and each
 * box gets its own handler that filters input, moves focus once three digits are entered, and
 * rebuilds Pin through CheckPinLength. The hardware back button is passed to the view model's
 * GoBack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.ViewModels.MyCar;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace jalvoVan.ParkAndRide.Views.MyCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterCarPage : Core.Controls.CustomContentPage
    {
        /// <summary>
        /// Pin is backed by a bindable property whose default is an empty string, so its changes go
        /// through the bindable-property system.
        /// </summary>
        private static readonly BindableProperty PinProperty = BindableProperty.Create(nameof(Pin),
            typeof(string), typeof(RegisterCarPage), string.Empty);
        public string Pin
        {
            get => (string)GetValue(PinProperty);
            set => SetValue(PinProperty, value);
        }

        public RegisterCarPage()
        {
            InitializeComponent();
            // The navigation bar is hidden on Android and shown on every other platform.
            if (Device.RuntimePlatform == "Android")
                NavigationPage.SetHasNavigationBar(this, false);
            else
                NavigationPage.SetHasNavigationBar(this, true);
#pragma warning disable CS0612 // Type or member is obsolete
            // Sets the soft-input mode on the whole application, not just this page, so on Android
            // the window resizes when the keyboard opens and the entry boxes stay visible.
            if (Device.RuntimePlatform == Device.Android)
                Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
#pragma warning restore CS0612 // Type or member is obsolete
        }

        // When page appear the following action should taken
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // If BindingContext is not a RegisterCarPageViewModel, the cast yields null and
                // this line throws. The catch below reports the exception, and no handlers are
                // attached.
                if ((BindingContext as RegisterCarPageViewModel).TitleName == "Edit car")
                {
                    EntryBox1.TextChanged += EntryBox_EditTextChanged;
                    EntryBox2.TextChanged += EntryBox_EditTextChanged;
                    EntryBox3.TextChanged += EntryBox_EditTextChanged;
                }
                else
                {
                    // A new entry starts with an empty Pin before the boxes get their handlers.
                    Pin = string.Empty;
                    EntryBox1.TextChanged += EntryBox1_TextChanged;
                    EntryBox2.TextChanged += EntryBox2_TextChanged;
                    EntryBox3.TextChanged += EntryBox3_TextChanged;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        //** To allow the user input only numbers
        void EntryBox_EditTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or whitespace-only text is left untouched, so a box can be cleared completely
            // without being reverted.
            if (!string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                // Any non-digit fails the check. For example, typing "12a" after "12" sets Text
                // back to "12", which raises TextChanged again with digits only.
                var isValid = e.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                ((Entry)sender).Text = isValid ? e.NewTextValue : e.OldTextValue;
            }
        }

        void EntryBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                var isValid = e.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                ((Entry)sender).Text = isValid ? e.NewTextValue : e.OldTextValue;
                if (isValid)
                {
                    var s = sender as Entry;
                    // When the third digit arrives, for example "12" becoming "123", focus moves
                    // on to the second box.
                    if (s.Text.Length == 3 && s.Text != "")
                    {
                        EntryBox2.Focus();
                    }
                    else
                    {
                        s.Focus();
                    }
                    // Pin is recomputed after every accepted change, so it follows the boxes as
                    // the user types.
                    CheckPinLength();
                }
            }
        }

        void EntryBox2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                var isValid = e.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                ((Entry)sender).Text = isValid ? e.NewTextValue : e.OldTextValue;
                if (isValid)
                {
                    var s = sender as Entry;
                    // With three digits here, focus goes to the third box, then to the first empty
                    // box, checking the third box before the first.
                    if (s.Text.Length == 3 && s.Text != "")
                    {
                        EntryBox3.Focus();

                        if (EntryBox3.Text.Length == 0 || string.IsNullOrEmpty(EntryBox3.Text))
                        {
                            EntryBox3.Focus();
                        }
                        else if (EntryBox1.Text.Length == 0 || string.IsNullOrEmpty(EntryBox1.Text))
                        {
                            EntryBox1.Focus();
                        }
                        else
                        {
                            // When the other two boxes are already filled, all three lose focus.
                            s.Unfocus(); EntryBox1.Unfocus(); EntryBox3.Unfocus();
                        }
                    }
                    else
                    {
                        s.Focus();
                        if (s.CursorPosition == 1 && s.Text.Length == 0)
                        {
                            EntryBox1.Focus();
                        }
                    }
                    CheckPinLength();
                }
            }
        }

        void EntryBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                var isValid = e.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                ((Entry)sender).Text = isValid ? e.NewTextValue : e.OldTextValue;
                if (isValid)
                {
                    var s = sender as Entry;
                    // A full third box gives up focus. Focus then returns to the first empty box,
                    // checking box one before box two, or all boxes are unfocused when both are
                    // filled.
                    if (s.Text.Length == 3 && s.Text != "")
                    {
                        EntryBox3.Unfocus();

                        if (EntryBox1.Text.Length == 0 || string.IsNullOrEmpty(EntryBox1.Text))
                        {
                            EntryBox1.Focus();
                        }
                        else if (EntryBox2.Text.Length == 0 || string.IsNullOrEmpty(EntryBox2.Text))
                        {
                            EntryBox2.Focus();
                        }
                        else
                        {
                            s.Unfocus(); EntryBox1.Unfocus(); EntryBox3.Unfocus();
                        }
                    }
                    else
                    {
                        s.Focus();
                        if (s.CursorPosition == 1 && s.Text.Length == 0)
                        {
                            EntryBox2.Focus();
                        }
                    }
                    CheckPinLength();
                }
            }
        }

        //** To Concatenate the pin number
        public void CheckPinLength()
        {
            // Joins the boxes in order, so "123", "456" and "789" give "123456789". A null Text
            // contributes nothing to the interpolated string.
            Pin = string.Format($"{EntryBox1.Text}{EntryBox2.Text}{EntryBox3.Text}");
        }

        /// <summary>
        /// Returning true stops the platform from performing its own back navigation and leaves the
        /// handling to the view model's GoBack.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as RegisterCarPageViewModel).GoBack();
            return true;
        }
    }
}
