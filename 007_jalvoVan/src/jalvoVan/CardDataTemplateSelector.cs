/*
 * Picks which cell layout a card list shows for each item. The constructor builds one DataTemplate
 * per cell class and keeps it in a field. OnSelectTemplate reads the item's CardLayout Type, walks
 * a chain of equality checks against FeaturedTemplates values, and returns the matching stored
 * template. Before returning it, the selector writes the list container's BindingContext onto that
 * template through BaseTemplateCell.ParentBindingContextProperty, so cells built from it receive
 * the container's context as well as their own item. A Type with no branch yields null.
 */
using jalvoVan.Core.Helpers;
using jalvoVan.Models;
using jalvoVan.Views.Cells;
using Xamarin.Forms;

namespace jalvoVan
{
    public class CardDataTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Each field holds one template built in the constructor and handed out for every item of
        /// its card type. A field's name usually matches its FeaturedTemplates value; the
        /// exceptions are noted where they are chosen.
        /// </summary>
        private readonly DataTemplate WelcomeVTemplate;
        private readonly DataTemplate WelcomeHomeTemplate;
        private readonly DataTemplate WayPTK1Template;
        private readonly DataTemplate CarpoolHomeTemplate;
        private readonly DataTemplate FoodChartTemplate;
        private readonly DataTemplate BarChartTemplate;
        private readonly DataTemplate CarTemplate;
        private readonly DataTemplate CarTemplateNotParked;
        private readonly DataTemplate CarTemplateNotRegistered;
        private readonly DataTemplate LiveChartTemplate;
        private readonly DataTemplate LockerTemplate;
        /// <summary>
        /// Built from the LockerAvailabilityTemplate cell and returned for
        /// FeaturedTemplates.LockerAvilabilityTemplate; the field, the cell class and the
        /// FeaturedTemplates value each spell the word differently.
        /// </summary>
        private readonly DataTemplate LockerAvailbalityTemp;
        private readonly DataTemplate SubTextSingleActionTemplate;
        private readonly DataTemplate TextSingleActionTemplate;
        private readonly DataTemplate TextDoubleActionTemplate;
        private readonly DataTemplate SpecialOfferTemplate;
        private readonly DataTemplate RestaurentChoiceActionTemplate;
        private readonly DataTemplate TextSliderTemplate;
        private readonly DataTemplate NoPostMessageBoardTemplate;
        /// <summary>
        /// Holds the SpecialFoodForTodayTemplate cell and is returned for
        /// FeaturedTemplates.SpecialFoodForToday.
        /// </summary>
        private readonly DataTemplate SpecialFoodForTodayList;
        private readonly DataTemplate TrafficTemplate;
        private readonly DataTemplate AppointmentTemplate;
        private readonly DataTemplate CommuteNotificationTemplate;

        /// <summary>
        /// Templates are created once here and reused, because Xamarin.Forms expects a selector to
        /// return the same DataTemplate instance for the same kind of item rather than a new one on
        /// each call.
        /// </summary>
        public CardDataTemplateSelector()
        {
            // Retain instances!
            WelcomeVTemplate = new DataTemplate(typeof(WelcomeVFeaturesTemplate));
            WelcomeHomeTemplate = new DataTemplate(typeof(WelcomeTemplate));
            WayPTK1Template = new DataTemplate(typeof(WayToPtkTemplate));
            CarpoolHomeTemplate = new DataTemplate(typeof(CarpoolTemplate));
            FoodChartTemplate = new DataTemplate(typeof(FoodOccupancyTemplate));
            // Inside typeof the name resolves to the cell class from jalvoVan.Views.Cells, not to
            // the field of the same name. The same holds on the other lines where a field and its
            // cell class share a name.
            BarChartTemplate = new DataTemplate(typeof(BarChartTemplate));
            CarTemplate = new DataTemplate(typeof(CarTemplate));
            CarTemplateNotParked = new DataTemplate(typeof(CarTemplateNotParked));
            CarTemplateNotRegistered = new DataTemplate(typeof(CarTemplateNotRegistered));
            LiveChartTemplate = new DataTemplate(typeof(LiveChartTemplate));
            LockerTemplate = new DataTemplate(typeof(LockerTemplate));
            LockerAvailbalityTemp = new DataTemplate(typeof(LockerAvailabilityTemplate));
            // The cell class is spelled SubtextSingleActionTemplate with a lowercase t, unlike the
            // field.
            SubTextSingleActionTemplate = new DataTemplate(typeof(SubtextSingleActionTemplate));
            TextSingleActionTemplate = new DataTemplate(typeof(TextSingleActionTemplate));
            TextDoubleActionTemplate = new DataTemplate(typeof(TextDoubleActionTemplate));
            SpecialOfferTemplate = new DataTemplate(typeof(SpecialOfferTemplateCell));
            RestaurentChoiceActionTemplate = new DataTemplate(typeof(RestaurantChoiceTemplate));
            TextSliderTemplate = new DataTemplate(typeof(TextSliderTemplate));
            NoPostMessageBoardTemplate = new DataTemplate(typeof(NoPostMessageBoardTemplate));
            SpecialFoodForTodayList = new DataTemplate(typeof(SpecialFoodForTodayTemplate));
            TrafficTemplate = new DataTemplate(typeof(TrafficTemplate));
            // The AppointmentTemplate field holds the plural AppointmentsTemplate cell.
            AppointmentTemplate = new DataTemplate(typeof(AppointmentsTemplate));
            CommuteNotificationTemplate = new DataTemplate(typeof(CommuteNotificationTemplate));
             }

        /// <summary>
        /// Called by the list for each item. The item must be a CardLayout, because every branch
        /// casts it directly: any other object throws InvalidCastException, and a null item throws
        /// NullReferenceException on the first check. Checks run top to bottom, and the first equal
        /// Type wins.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (((CardLayout)item).Type == Models.FeaturedTemplates.BarChartTemplate)
            {
                // DataTemplate.SetValue stores the value on the shared template and applies it to
                // each cell the template creates after that. One instance serves every list, so a
                // call from a different container replaces the stored context for later cells,
                // while cells already built keep the value they got.
                BarChartTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return BarChartTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.WelcomeVTemplate)
            {
                WelcomeVTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return WelcomeVTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.WelcomeHomeTemplate)
            {
                WelcomeHomeTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return WelcomeHomeTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.WayPTK1Template)
            {
                WayPTK1Template.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return WayPTK1Template;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.CarpoolHomeTemplate)
            {
                CarpoolHomeTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return CarpoolHomeTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.CarTemplate)
            {
                // Each of the three car variants gets its own cell. No other field of the item is
                // read, so the Type alone decides among them.
                CarTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return CarTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.CarTemplateNotParked)
            {
                CarTemplateNotParked.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return CarTemplateNotParked;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.CarTemplateNotRegistered)
            {
                CarTemplateNotRegistered.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return CarTemplateNotRegistered;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.FoodTemplate)
            {
                // FeaturedTemplates.FoodTemplate maps to FoodChartTemplate, which was built from
                // the FoodOccupancyTemplate cell.
                FoodChartTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return FoodChartTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.AppointmentTemplate)
            {
                AppointmentTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return AppointmentTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.LiveChartTemplate)
            {
                LiveChartTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return LiveChartTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.CommuteNotificationTemplate)
            {
                CommuteNotificationTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return CommuteNotificationTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.SubTextSingleActionTemplate)
            {
                SubTextSingleActionTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return SubTextSingleActionTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.TextSingleAction)
            {
                // The Type value here is TextSingleAction, without the Template suffix that the
                // field and cell class carry.
                TextSingleActionTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return TextSingleActionTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.TextDoubleActionTemplate)
            {
                TextDoubleActionTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return TextDoubleActionTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.LockerTemplate)
            {
                LockerTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return LockerTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.LockerAvilabilityTemplate)
            {
                LockerAvailbalityTemp.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return LockerAvailbalityTemp;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.SpecialOfferTemplate)
            {
                SpecialOfferTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return SpecialOfferTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.RestaurentChoiceActionTemplate)
            {
                // The field and the FeaturedTemplates value share the Restaurent spelling, but the
                // cell class behind them is RestaurantChoiceTemplate.
                RestaurentChoiceActionTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return RestaurentChoiceActionTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.TextSliderTemplate)
            {
                TextSliderTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return TextSliderTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.NoPostMessageBoardTemplate)
            {
                NoPostMessageBoardTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return NoPostMessageBoardTemplate;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.SpecialFoodForToday)
            {
                SpecialFoodForTodayList.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return SpecialFoodForTodayList;
            }
            else if (((CardLayout)item).Type == FeaturedTemplates.TrafficTemplate)
            {
                TrafficTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return TrafficTemplate;
            }
            else
            {
                // Reached when the Type equals none of the 23 values above, and the list then gets
                // null instead of a template. A new card type therefore needs both a field built
                // in the constructor and a branch here.
                return null;

            }
        }
    }

}
