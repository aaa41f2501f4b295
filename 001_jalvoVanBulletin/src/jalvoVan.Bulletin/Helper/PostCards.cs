/*
 * Builds post cards in code: a framed stack whose labels bind to the post item, plus optional
 * image and event rows and a row of action buttons. Create builds a whole cell, while AddParts
 * only adds the image and event rows, so templates that already have the labels can reuse it.
 * Labels bind to the cell's item, but the image tap and buttons bind to the page's BindingContext,
 * so their commands come from the page's view model.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Helper
{
    /// <summary>
    /// The post cards the posts pages' data templates load: title, author, category and description of an AllPostData,
    /// the post image (tap opens it) when the post has one, venue and time for events, and the page's actions on the post.
    /// </summary>
    public static class PostCards
    {
        /// <summary>
        /// Each action pairs button text with a command property name on the page's view model; for
        /// example ("Delete", "DeleteCommand") binds to page.BindingContext.DeleteCommand.
        /// </summary>
        public static ViewCell Create(Page page, bool withImage, bool isEvent, params (string Text, string Command)[] actions)
        {
            var stack = new StackLayout { Margin = new Thickness(8, 16) };
            stack.Children.Add(BoundLabel("Title", 16));
            stack.Children.Add(BoundLabel("Name", 14));
            stack.Children.Add(BoundLabel("Category", 14));
            var description = BoundLabel("Description", 14);
            description.SetBinding(VisualElement.IsVisibleProperty, "IsDescription");
            stack.Children.Add(description);
            var cell = new ExtendedViewCellCore { View = new Frame { Margin = new Thickness(16, 12, 16, 4), HasShadow = false, CornerRadius = 4, Content = stack } };
            // AddParts runs after the four labels so the image lands above the title and the event
            // rows below the description. Buttons are added afterwards so they stay last.
            AddParts(stack, page, withImage, isEvent);
            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var action in actions)
            {
                var button = new Button { Text = action.Text };
                // The source is the page because the cell's binding context is the post item; the
                // "." parameter passes that item to the command.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + action.Command, source: page));
                button.SetBinding(Button.CommandParameterProperty, ".");
                buttons.Children.Add(button);
            }
            stack.Children.Add(buttons);
            return cell;
        }

        /// <summary>
        /// The image is inserted at index 0, above whatever the stack already holds. Its tap sends
        /// the post's Image value to the page's ImagePopUpCommand. Event rows are appended to the
        /// current end of the stack.
        /// </summary>
        public static void AddParts(StackLayout stack, Page page, bool withImage, bool isEvent)
        {
            if (withImage)
            {
                var image = new Image { Aspect = Aspect.AspectFill, HeightRequest = 160 };
                image.SetBinding(Image.SourceProperty, "Image");
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ImagePopUpCommand", source: page));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Image");
                image.GestureRecognizers.Add(tap);
                stack.Children.Insert(0, image);
            }
            if (isEvent)
            {
                stack.Children.Add(new Label { Text = AppResources.LocationLabel, FontSize = 14 });
                stack.Children.Add(BoundLabel("Loacation", 14));
                stack.Children.Add(BoundLabel("Time", 14));
            }
        }

        /// <summary>
        /// Text binds to the given path on the cell's item and wraps by word.
        /// </summary>
        private static Label BoundLabel(string path, double fontSize)
        {
            var label = new Label { FontSize = fontSize, LineBreakMode = LineBreakMode.WordWrap };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
