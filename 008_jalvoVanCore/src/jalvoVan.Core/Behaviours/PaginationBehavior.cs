/*
 * Runs a bound LoadMoreCommand when a ListView shows the last item of its source, for incremental
 * loading. The behavior mirrors the list's binding context so that the command binding resolves
 * against the list's view model.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace jalvoVan.Core.Behaviours
{
    public class PaginationBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(PaginationBehavior), null);

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        private ListView listView;

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            listView = bindable;
            // Behaviors do not inherit binding context, so it is copied here and again on every
            // change of the list's context.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            // Unhooking is needed because a handler left attached would run with listView set to
            // null and throw.
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            listView = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = listView.BindingContext;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = listView.ItemsSource as IEnumerable;
            // The whole source is enumerated each time to find its last item. With items A, B and
            // C, only C appearing fires the command, and an empty source never fires it.
            if (items == null || !Equals(items.Cast<object>().LastOrDefault(), e.Item))
            {
                return;
            }
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
