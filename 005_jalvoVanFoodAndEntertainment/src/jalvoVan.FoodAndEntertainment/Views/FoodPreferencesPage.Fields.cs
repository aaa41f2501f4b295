/*
 * Holds the preference page's named controls and builds its list templates: group headers come
 * from CreateGroupHeaderTemplate, and items come through PreferenceItemTemplate, which receives
 * the page itself as its parent value.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodPreferencesPage : ContentPage
    {
        private FoodPreferencesPage preferencePage;
        private CustomSwitch reminderSwitch;
        private CustomSwitch notificationSwitch;
        private ExtendedTimePicker TimePickerPicker;
        private ExtendedTimePicker notificationTimePicker;
        private StackLayout lunchStack;
        private StackLayout restaurantStack;
        private ListView theListView;

        private object LoadGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadItemTemplate()
        {
            // Only a page with no name scope gets one, and preferencePage is registered in it; an
            // existing scope is left untouched, so this registers the name once.
            if (NameScope.GetNameScope(this) == null)
            {
                var nameScope = new NameScope();
                NameScope.SetNameScope(this, nameScope);
                ((INameScope)nameScope).RegisterName("preferencePage", preferencePage);
            }
            return new PreferenceItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class PreferenceItemTemplate
        {
            /// <summary>
            /// Set to a one-element array holding the page before LoadDataTemplate runs.
            /// </summary>
            public object[] parentValues;
        }
    }
}
