/*
 * Builds in code the list cell that shows one group on the dashboard: a card with a round image,
 * the group name, a members row and delete and edit buttons. LoadDataTemplate hands back a new
 * cell from CreateGroupCell on every call. Each child binds its data to the list item and binds
 * its commands to the page's BindingContext, passing the item itself as the command parameter.
 * Nearly every visual also binds the skeleton IsBusy property to ShowShimmer, so grey placeholder
 * blocks with a beat animation appear while the item is loading. Styles and colours are looked up
 * through GetResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using ImageCircle.Forms.Plugin.Abstractions;
using Prism.Behaviors;
using jalvoVan.Core.Effects;
using jalvoVan.Core.Resources;
using SkeletonView = Xamarin.Forms.Skeleton.Skeleton;

namespace jalvoVan.Core.Views
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Skeleton background for every child while ShowShimmer is true; the frame itself uses
        /// white, so the grey blocks stand out against the card.
        /// </summary>
        private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

        /// <summary>
        /// Looks in the page's own dictionary first and falls back to the application dictionary,
        /// so a page-level key hides an application-level key with the same name.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// UWP gets slightly larger metrics: members row 24 instead of 20, buttons 36 instead of
        /// 32, corner radius 4 instead of 2.
        /// </summary>
        private static bool IsUwp => Device.RuntimePlatform == Device.UWP;

        /// <summary>
        /// Returns a freshly built cell each time, so no view instance is shared between rows.
        /// </summary>
        private object LoadDataTemplate()
        {
            return CreateGroupCell();
        }

        private ViewCell CreateGroupCell()
        {
            var frame = new Frame
            {
                CornerRadius = 4f,
                HasShadow = false,
                Margin = new Thickness(16, 8, 16, 8),
                Padding = new Thickness(12)
            };
            frame.SetBinding(VisualElement.BackgroundColorProperty, "FrameColor");
            frame.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            // The markup extension is run by hand outside XAML, with no service provider, to get
            // the Beat animation instance that XAML would otherwise supply.
            var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Beat }).ProvideValue(null);
            frame.SetValue(SkeletonView.AnimationProperty, animation);
            frame.SetValue(SkeletonView.BackgroundColorProperty, Color.White);
            // Marks the frame as the skeleton parent; its IsBusy is bound to the same ShowShimmer
            // flag as its children.
            frame.SetValue(SkeletonView.IsParentProperty, true);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, not the item, so the path reaches TapCommand on the page's
            // view model. The "." parameter passes the cell's item, which flows down from the
            // ViewCell's BindingContext.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            frame.GestureRecognizers.Add(tap);

            var content = new Grid { VerticalOptions = LayoutOptions.CenterAndExpand };
            // The inner grid is wired to the same TapCommand and item through GestureEffect, in
            // addition to the frame's tap recognizer.
            content.SetBinding(GestureEffect.CommandParameterProperty, ".");
            content.SetBinding(GestureEffect.TapCommandProperty, new Binding("BindingContext.TapCommand", BindingMode.OneWay, source: this));
            content.Effects.Add(new GestureEffect());
            // Three auto rows: the header (image and name), the members line, and the action
            // buttons. The first column sizes to the 50-unit image, and the star column takes the
            // rest.
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var groupImage = new CircleImage
            {
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.Fill
            };
            groupImage.SetBinding(Image.SourceProperty, "GroupImage");
            Grid.SetRow(groupImage, 0);
            Grid.SetColumn(groupImage, 0);
            groupImage.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            groupImage.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            content.Children.Add(groupImage);

            var groupName = new Label
            {
                Style = (Style)GetResource("Font16_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(12, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            groupName.SetBinding(Label.TextProperty, "GroupName");
            Grid.SetRow(groupName, 0);
            Grid.SetColumn(groupName, 1);
            groupName.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            groupName.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            content.Children.Add(groupName);

            var membersGrid = new Grid();
            Grid.SetRow(membersGrid, 1);
            Grid.SetColumn(membersGrid, 0);
            // Spans both outer columns, so the members line starts at the card's left edge, under
            // the image.
            Grid.SetColumnSpan(membersGrid, 2);
            // A single fixed-height row keeps the members line to one line.
            membersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(IsUwp ? 24 : 20) });
            membersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            membersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The caption and the count keep their natural widths, while the star middle column
            // absorbs the remaining space.
            membersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The caption text is static, not bound, but it still shows a placeholder while
            // loading, like the bound labels.
            var membersCaption = new Label
            {
                Text = AppResources.MembersText,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)GetResource("Font14_label_Grey")
            };
            Grid.SetRow(membersCaption, 0);
            Grid.SetColumn(membersCaption, 0);
            membersCaption.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            membersCaption.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            membersGrid.Children.Add(membersCaption);

            var allMembers = new Label
            {
                Style = (Style)GetResource("Font14_label_DarkBlack_regulr"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            allMembers.SetBinding(Label.TextProperty, "AllMembersString");
            Grid.SetRow(allMembers, 0);
            Grid.SetColumn(allMembers, 1);
            allMembers.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            allMembers.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            membersGrid.Children.Add(allMembers);

            var remainingCount = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)GetResource("Font14_label_Grey")
            };
            remainingCount.SetBinding(Label.TextProperty, "RemainingMemberCount");
            Grid.SetRow(remainingCount, 0);
            Grid.SetColumn(remainingCount, 2);
            remainingCount.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            remainingCount.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            membersGrid.Children.Add(remainingCount);

            content.Children.Add(membersGrid);

            var actionsGrid = new Grid();
            Grid.SetRow(actionsGrid, 2);
            Grid.SetColumn(actionsGrid, 0);
            Grid.SetColumnSpan(actionsGrid, 2);

            var actions = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            // The delete and edit buttons share a size and colour. Only the left margin differs: 0
            // for delete and 8 for edit, which spaces them apart in the zero-spacing horizontal
            // stack.
            var deleteButton = new Button
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = (Color)GetResource("LightBlue"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = IsUwp ? 36 : 32,
                HeightRequest = IsUwp ? 36 : 32,
                CornerRadius = IsUwp ? 4 : 2
            };
            // The string converts implicitly to a FileImageSource that names a bundled image file.
            deleteButton.SetValue(Button.ImageProperty, (FileImageSource)"delete_group.png");
            deleteButton.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            deleteButton.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            // The button's Clicked event is turned into DeleteGroupCommand on the page's view
            // model, with the item as the parameter; the button's own Command property is not
            // used.
            var deleteBehavior = new EventToCommandBehavior { EventName = "Clicked" };
            deleteBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.DeleteGroupCommand", source: this));
            deleteBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
            deleteButton.Behaviors.Add(deleteBehavior);
            actions.Children.Add(deleteButton);

            var editButton = new Button
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0),
                BackgroundColor = (Color)GetResource("LightBlue"),
                WidthRequest = IsUwp ? 36 : 32,
                HeightRequest = IsUwp ? 36 : 32,
                CornerRadius = IsUwp ? 4 : 2
            };
            editButton.SetValue(Button.ImageProperty, (FileImageSource)"edit_group.png");
            editButton.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
            editButton.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            var editBehavior = new EventToCommandBehavior { EventName = "Clicked" };
            // Same wiring as delete, but routed to EditGroupCommand.
            editBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.EditGroupCommand", source: this));
            editBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
            editButton.Behaviors.Add(editBehavior);
            actions.Children.Add(editButton);

            actionsGrid.Children.Add(actions);
            content.Children.Add(actionsGrid);

            frame.Content = content;

            // The frame is wrapped in a ContentView, which becomes the ViewCell's root view.
            var container = new ContentView { Content = frame };
            return new ViewCell { View = container };
        }
    }
}
