/*
 * Lays out one child view per item of ItemsSource inside a StackLayout, building each from
 * ItemTemplate. Changing either ItemsSource or ItemTemplate clears every child and builds them
 * again. Buttons placed directly in a template's root layout are wired to an internal command that
 * passes the item on to SelectedItemCommand. Failures during a rebuild go to AnalyticsSingleton
 * and are not thrown.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.CustomRenderers
{
    [ExcludeFromCodeCoverage]
    public class RepeaterView : StackLayout
    {
        /// <summary>
        /// Every wired Button shares this command. It reads SelectedItemCommand when a button is
        /// tapped, so a command bound after the children were built still receives the tapped item.
        /// </summary>
        private ICommand ItemSelectedCommand { get; set; }

        public RepeaterView()
        {
            Spacing = 10;
            ItemSelectedCommand = new Command((item) =>
            {
                SelectedItemCommand?.Execute(item);
            });
        }

        public static readonly BindableProperty ItemTemplateProperty =
    BindableProperty.Create(
        "ItemTemplate",
        typeof(DataTemplate),
        typeof(RepeaterView),
        null, BindingMode.OneWay,
        propertyChanged: ItemTemplateChanged
);

        public static readonly BindableProperty ItemsSourceProperty =
    BindableProperty.Create(
        propertyName: "ItemsSource",
        returnType: typeof(ICollection),
        declaringType: typeof(RepeaterView),
        defaultValue: default(IEnumerable),
        propertyChanged: ItemsChanged,
        defaultBindingMode: BindingMode.OneWay
);

        public ICollection ItemsSource
        {
            get { return (ICollection)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        /// <summary>
        /// Rebuilds using the current ItemsSource; if ItemsSource is still null, the children are
        /// only cleared.
        /// </summary>
        private static void ItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ItemsChanged(bindable, null, (bindable as RepeaterView)?.ItemsSource);
        }


        /// <summary>
        /// Each call discards all existing children and creates new ones, so item views keep no
        /// state across changes. If ViewFor throws partway through, the items added so far stay and
        /// the rest are missing.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (!(bindable is RepeaterView RepeaterViewObject)) return;

                RepeaterViewObject.Children.Clear();

                var collection = (ICollection)newValue;
                if (collection == null) return;

                foreach (var item in collection)
                {
                    // ViewFor returns null while ItemTemplate is unset, so items set before the
                    // template produce no children until the template arrives.
                    var view = RepeaterViewObject.ViewFor(item);
                    if (view != null)
                        RepeaterViewObject.Children.Add(view);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public static readonly BindableProperty SelectedItemCommandProperty =
            BindableProperty.Create(
                "SelectedItemCommand",
                typeof(ICommand),
                typeof(RepeaterView),
                null,
                BindingMode.TwoWay,
                propertyChanged: SelectedItemCommandChanged
            );


        public ICommand SelectedItemCommand
        {
            get { return (ICommand)GetValue(SelectedItemCommandProperty); }
            set { SetValue(SelectedItemCommandProperty, value); }
        }

        /// <summary>
        /// Nothing needs to happen here, because the forwarding command looks up
        /// SelectedItemCommand each time it runs.
        /// </summary>
        private static void SelectedItemCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        /// <summary>
        /// Creates a fresh template instance for each item, and a template whose content is not a
        /// View yields null. Only Buttons that are direct children of a root Layout&lt;View&gt; get
        /// wired: a Button inside a nested Grid keeps its own Command.
        /// </summary>
        protected View ViewFor(object item)
        {
            View view = null;
            if (ItemTemplate != null)
            {
                view = ItemTemplate.CreateContent() as View;

                if (view == null) return null;
                if (view is Layout<View> layout)
                {
                    foreach (View child in layout.Children)
                    {
                        if (child is Button)
                        {
                            (child as Button).Command = ItemSelectedCommand;
                            (child as Button).CommandParameter = item;
                        }
                    }
                }

                // The item becomes the view's BindingContext, so bindings inside the template
                // resolve against the item.
                view.BindingContext = item;
            }
            return view;
        }
    }
}
