/*
 * StackLayout that adds one view per ItemsSource item, built from ItemTemplate or from the
 * template a DataTemplateSelector picks for that item. Changing the source, template, separator
 * flag or empty text, or a CollectionChanged from an observable source, rebuilds all children
 * through Populate. Tapping an item view runs SelectedItemCommand with that item.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: ItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public static readonly BindableProperty SelectedItemCommandProperty =
            BindableProperty.Create(nameof(SelectedItemCommand), typeof(ICommand), typeof(RepeaterView), null);

        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(RepeaterView), true, propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        /// <summary>
        /// A colour change does not trigger a rebuild, because each separator binds its colour to
        /// this property and picks up the new value directly.
        /// </summary>
        public static readonly BindableProperty SeparatorColorProperty =
            BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(RepeaterView), Color.Default);

        public static readonly BindableProperty EmptyTextProperty =
            BindableProperty.Create(nameof(EmptyText), typeof(string), typeof(RepeaterView), null, propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ICommand SelectedItemCommand
        {
            get { return (ICommand)GetValue(SelectedItemCommandProperty); }
            set { SetValue(SelectedItemCommandProperty, value); }
        }

        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }

        public Color SeparatorColor
        {
            get { return (Color)GetValue(SeparatorColorProperty); }
            set { SetValue(SeparatorColorProperty, value); }
        }

        public string EmptyText
        {
            get { return (string)GetValue(EmptyTextProperty); }
            set { SetValue(EmptyTextProperty, value); }
        }

        /// <summary>
        /// The old collection is unhooked before the new one is hooked, so a replaced collection
        /// stops triggering rebuilds. A plain IEnumerable is read once, and later changes to it go
        /// unseen.
        /// </summary>
        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= repeater.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += repeater.OnCollectionChanged;
            }
            repeater.Populate();
        }

        /// <summary>
        /// Every kind of change, from a single add to a reset, leads to a full rebuild.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        private void Populate()
        {
            // Clearing removes old item views, separators and the empty label alike.
            Children.Clear();
            // isEmpty keeps a separator from coming before the first item, and afterwards tells
            // whether any item was added. With three items and ShowSeparator true, the children
            // are item, separator, item, separator, item: five in all.
            bool isEmpty = true;
            if (ItemsSource != null && ItemTemplate != null)
            {
                foreach (var item in ItemsSource)
                {
                    if (!isEmpty && ShowSeparator)
                    {
                        var separator = new BoxView { HeightRequest = 1 };
                        separator.SetBinding(BoxView.ColorProperty, new Binding(nameof(SeparatorColor), source: this));
                        Children.Add(separator);
                    }
                    Children.Add(ViewFor(item));
                    isEmpty = false;
                }
            }
            // A null source or template also counts as empty, so EmptyText shows then; with no
            // EmptyText set, the layout stays empty.
            if (isEmpty && !string.IsNullOrEmpty(EmptyText))
            {
                Children.Add(new Label { Text = EmptyText });
            }
        }

        private View ViewFor(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            // A ViewCell template is unwrapped to its View; content that is neither a ViewCell nor
            // a View throws InvalidCastException.
            var view = content is ViewCell cell ? cell.View : (View)content;
            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            // The handler captures this item and reads SelectedItemCommand at tap time, so a
            // command bound later still applies.
            tap.Tapped += (sender, e) =>
            {
                if (SelectedItemCommand != null && SelectedItemCommand.CanExecute(item))
                {
                    SelectedItemCommand.Execute(item);
                }
            };
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
