/*
 * Holds the image address passed in navigation under "ImageUrl", for a popup page to bind to.
 */
namespace jalvoVan.Core.ViewModels
{
    using Prism.Navigation;
    using System;

    internal class ImagePopupViewModel : ViewModelBase
    {
        private string _postimage;
        public string ImageUrl { get { return _postimage; } set { if (string.Equals(_postimage, value, StringComparison.Ordinal)) return; _postimage = value; RaisePropertyChanged(); } }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the key, ImageUrl keeps its earlier value.
            if (parameters.ContainsKey("ImageUrl"))
            {
                ImageUrl = (string)parameters["ImageUrl"];
            }
        }
    }
}
