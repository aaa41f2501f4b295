/*
 * Holds the category list read from the "data" member of a JSON reply. Each Locin item pairs the
 * server's category name and id with colour strings and a selection flag for the UI to bind to.
 * Every settable colour and IsSelected notify listeners through Prism's BindableBase, so a list
 * can be restyled by changing these values in place.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Prism.Mvvm;

namespace jalvoVan.MapsAndFacility.Models
{
    public class BuildingCategoryList
    {

        [JsonProperty(PropertyName = "data")]
        public List<Locin> BuildingList { get; set; }
    }

    public class Locin : BindableBase
    {
        private bool _IsSelected;
        /// <summary>
        /// Colours are stored as strings, either named or hex, and keep these defaults until the UI
        /// sets them.
        /// </summary>
        private string selectedColorr = "Transparent";
        private string selectedTabColor = "#80FFFFFF";
        private string _backColour = "Transparent";
        private string _TextColor = "#252525";
        private string _BackgroundColor = "#FFFFFF";

        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }


        public string SelectedColorr { get => selectedColorr; set { selectedColorr = value; RaisePropertyChanged(nameof(SelectedColorr)); } }
        public string SelectedTabColor { get => selectedTabColor; set { selectedTabColor = value; RaisePropertyChanged(nameof(SelectedTabColor)); } }

        public string BackColour { get => _backColour; set => SetProperty(ref _backColour, value); }

        public string TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                // SetProperty notifies only when the value changes, and the next line notifies
                // again regardless, so an unchanged set raises one event and a changed one raises
                // two.
                SetProperty(ref _TextColor, value);
                RaisePropertyChanged(nameof(TextColor));
            }
        }
        public string BackgroundColor
        {
            get
            {
                return _BackgroundColor;
            }
            set
            {
                SetProperty(ref _BackgroundColor, value);
                RaisePropertyChanged(nameof(BackgroundColor));
            }
        }
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
