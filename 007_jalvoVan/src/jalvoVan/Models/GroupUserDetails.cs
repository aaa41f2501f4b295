/*
 * Models the tiles of a grouped list. GroupUserDetails is one item whose visual state (visibility,
 * selection, colours and image) raises change notifications. GroupedListDetails is an
 * ObservableCollection of those items that also carries the group's header name and flags, so the
 * collection itself acts as one group for the list.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace jalvoVan.Models
{
    public class GroupUserDetails : BindableBase
    {
        bool isDataVisible = false;
        int isSelectedImageUser;
        /// <summary>
        /// Selected text starts as a dark hex colour string and the background starts as the named
        /// colour "White"; both are kept as strings, not Color values.
        /// </summary>
        string selectedTextColor = "#252525";
        string textColor;
        string backgroundColour = "White";
        string imageName;
        /// <summary>
        /// ShowShimmer, UserName and NavigationPage are plain auto-properties that raise no change
        /// notification, unlike the properties below.
        /// </summary>
        public bool ShowShimmer { get; set; }
        public string UserName { get; set; }
        public string NavigationPage { get; set; }
        public bool IsDataVisible
        {
            get { return isDataVisible; }
            set
            {
                isDataVisible = value;
                RaisePropertyChanged("IsDataVisible");
            }
        }

        /// <summary>
        /// This is an int, not a bool; the class assigns no meaning to its values.
        /// </summary>
        public int IsSelectedImageUser
        {
            get { return isSelectedImageUser; }
            set
            {
                isSelectedImageUser = value;
                RaisePropertyChanged("IsSelectedImageUser");
            }
        }
        public string TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                RaisePropertyChanged("TextColor");
            }
        }
        public string ImageName
        {
            get { return imageName; }
            set
            {
                imageName = value;
                RaisePropertyChanged("ImageName");
            }
        }
        public string SelectedTextColor
        {
            get { return selectedTextColor; }
            set
            {
                selectedTextColor = value;
                RaisePropertyChanged("SelectedTextColor");
            }
        }
        public string BackgroundColour
        {
            get { return backgroundColour; }
            set
            {
                backgroundColour = value;
                RaisePropertyChanged("BackgroundColour");
            }
        }
    }
    /// <summary>
    /// Adding or removing items raises CollectionChanged, but GroupName, IsSelectedImage and
    /// ShowShimmer raise no notification when they are reassigned.
    /// </summary>
    public class GroupedListDetails : ObservableCollection<GroupUserDetails>
    {
        public string GroupName { get; set; }
        public bool IsSelectedImage { get; set; }
        public bool ShowShimmer { get; set; }
    }
}
