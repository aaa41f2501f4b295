/*
 * Shows the members of one group. OnNavigatedTo reads the group's image, name, admin, id and
 * member collection from the navigation parameters into bindable properties. The members are
 * copied into GroupMembersView, and each is tagged as admin or not by comparing its WWID with
 * GroupAdmin. For that reason the admin parameter is read before the members. Members without an
 * image get a copy that uses a local profile picture.
 */
using System;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Prism.Navigation;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace jalvoVan.Core.ViewModels
{
    public class ViewGroupMembersViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the admin's WWID, as the comparison in Param_GroupMembers shows.
        /// </summary>
        private string ViewGroupAdmin;
        private int ViewGroupID;

        public string GroupAdmin
        {
            get { return ViewGroupAdmin; }
            set
            {
                if (string.Equals(ViewGroupAdmin, value, StringComparison.Ordinal))
                {
                    return;
                }

                ViewGroupAdmin = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set from the "Group_ID" parameter, which must hold a boxed int; anything else makes the
        /// cast throw.
        /// </summary>
        public int _GroupID
        {
            get { return ViewGroupID; }
            set
            {
                if (ViewGroupID == value)
                {
                    return;
                }

                ViewGroupID = value;
                OnPropertyChanged();
            }
        }
        private string _GroupName;
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                if (string.Equals(_GroupName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _GroupName = value;
                RaisePropertyChanged();
            }
        }

        private ImageSource _GroupImage;
        public ImageSource GroupImage
        {
            get { return _GroupImage; }
            set
            {
                if (object.Equals(_GroupImage, value))
                {
                    return;
                }
                _GroupImage = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<EatingGroupMember> groupMembersView;
        public ObservableCollection<EatingGroupMember> GroupMembersView
        {
            get { return groupMembersView; }
            set
            {
                if (object.Equals(groupMembersView, value))
                {
                    return;
                }

                groupMembersView = value;
                OnPropertyChanged();
            }
        }
        public ViewGroupMembersViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Starts empty; Param_GroupMembers only ever appends to it.
            GroupMembersView = new ObservableCollection<EatingGroupMember>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The value "blank_group.png" means no custom image, so the picture is loaded from
            // local files. UWP needs the ms-appx asset path for it. Any other value must be an
            // absolute URI, because the Uri constructor throws on anything else.
            if (parameters.ContainsKey("Group_Image"))
            {
                string getGroupImage = (string)parameters["Group_Image"];
                if (getGroupImage == "blank_group.png")
                {
                    GroupImage = ImageSource.FromFile("blank_group.png");
                    if (Device.RuntimePlatform == "UWP") GroupImage = ImageSource.FromFile("ms-appx:///Assets/blank_group.png");
                } else {
                    Uri gpImgSource = new Uri(getGroupImage);
                    GroupImage = ImageSource.FromUri(gpImgSource);
                }
            }

            if (parameters.ContainsKey("Group_Name"))
            {
                GroupName = (string)parameters["Group_Name"];
            }

            if (parameters.ContainsKey("Group_Admin"))
            {
                GroupAdmin = (string)parameters["Group_Admin"];
            }

            if (parameters.ContainsKey("Group_ID"))
            {
                _GroupID = (int)parameters["Group_ID"];
            }

            // This comes after the Group_Admin check on purpose, so GroupAdmin is already set when
            // each member's WWID is compared with it.
            if (parameters.ContainsKey("Group_Members"))
            {
                Param_GroupMembers(parameters);
            }
        }

        /// <summary>
        /// Expects the parameter to be an ObservableCollection of EatingGroupMember; any other type
        /// makes the cast throw.
        /// </summary>
        private void Param_GroupMembers(NavigationParameters parameters)
        {
            ObservableCollection<EatingGroupMember> Members = (ObservableCollection<EatingGroupMember>)parameters["Group_Members"];
            // ParticipantsString stays empty, so non-admin members get an empty AdminFlag.
            string ParticipantsString = string.Empty;
            foreach (EatingGroupMember eachMember in Members)
            {
                // For example, with GroupAdmin "u1" the member whose WWID is "u1" gets
                // AdminFlagText, and every other member gets an empty flag.
                if (eachMember.WWID == GroupAdmin)
                {
                    // AdminFlag is written onto the passed-in member object itself, so the
                    // sender's collection sees the change as well.
                    eachMember.AdminFlag = AppResources.AdminFlagText;
                }

                else eachMember.AdminFlag = ParticipantsString;

                // Only an exact empty string triggers the placeholder. The new copy keeps the
                // name, WWID and flag but resets the frame state.
                if (eachMember.MemberImage == string.Empty)
                {
                    var image = "Hamburgur_Profile.png";
                    if (Device.RuntimePlatform == "UWP") image = "ms-appx:///Assets/Hamburgur_Profile.png";
                    GroupMembersView.Add(new EatingGroupMember()
                    {
                        MemberImage = image,
                        Name = eachMember.Name
,
                        WWID = eachMember.WWID,
                        FrameColor = Color.White,
                        IsFrameSelected = false,
                        AdminFlag = eachMember.AdminFlag
                    });
                }
                else
                {
                    // Members that have an image are added as the same object, not as a copy.
                    GroupMembersView.Add(eachMember);
                }
            }
        }
    }
}
