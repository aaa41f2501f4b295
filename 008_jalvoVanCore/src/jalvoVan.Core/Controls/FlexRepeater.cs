/*
 * Renders each element of a bound collection as a child of a flex layout, building each child from
 * ItemTemplate with the element as its binding context. Setting ItemsSource runs ItemsChanged,
 * which moves the CollectionChanged subscription from the old collection to the new one and
 * rebuilds through UpdateItems. UpdateItems shows either the empty-state view or one view per
 * element. CollectionChanged then patches Children in place for add, move, remove and replace, and
 * rebuilds on reset. Each item can carry a tap command, a pannable side panel and a separator, and
 * failures in these paths go to AnalyticsSingleton instead of propagating.
 */
using jalvoVan.Core.CustomException;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class FlexRepeater : FlexLayout
    {
		/// <summary>
		/// A plain field, not a bindable property, so changing it does not rebuild existing
		/// children; it takes effect the next time GetItemView builds an item.
		/// </summary>
		private bool _showSeparator;
		/// <summary>
		/// Raised with empty EventArgs at the end of UpdateItems and CollectionChanged, after
		/// Children has been changed.
		/// </summary>
		public event DataUpdateEventHandler OnDataUpdate;
		public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(FlexRepeater), null, BindingMode.OneWay);

		
		/// <summary>
		/// Optional template for a panel placed before each item view and revealed by a horizontal
		/// pan; when null, items get no pan handling.
		/// </summary>
		public static readonly BindableProperty PanLeftItemTemplateProperty =
		   BindableProperty.Create("PanLeftItemTemplate", typeof(DataTemplate), typeof(FlexRepeater), null, BindingMode.OneWay);


		public static readonly BindableProperty SeparatorTemplateProperty =
	            BindableProperty.Create("SeparatorTemplate", typeof(DataTemplate), typeof(FlexRepeater), null, BindingMode.OneWay);


        public static readonly BindableProperty EmptyTextTemplateProperty =
            BindableProperty.Create("EmptyTextTemplate", typeof(DataTemplate), typeof(FlexRepeater), null, BindingMode.OneWay);

        public static readonly BindableProperty EmptyTextProperty =
            BindableProperty.Create("EmptyText", typeof(string), typeof(FlexRepeater), string.Empty, BindingMode.OneWay);


        /// <summary>
        /// Defaults to an empty List so IsEmpty can read Count before anything is bound; the
        /// property-changed callback rewires collection notifications and rebuilds the children.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
			    BindableProperty.Create("ItemsSource", typeof(ICollection), typeof(FlexRepeater), new List<object>(),
				    BindingMode.TwoWay, null, (bindable, oldValue, newValue) => ItemsChanged(bindable, (ICollection)oldValue, (ICollection)newValue));

		public static readonly BindableProperty SelectedItemCommandProperty =
            BindableProperty.Create("SelectedItemCommand", typeof(System.Windows.Input.ICommand), typeof(FlexRepeater), null, BindingMode.OneWay);

        public static readonly BindableProperty SeparatorColorProperty =
            BindableProperty.Create("SeparatorColor", typeof(Color), typeof(FlexRepeater), Color.Default, BindingMode.OneWay);

        /// <summary>
        /// Height of the BoxView separator, used only when SeparatorTemplate is null.
        /// </summary>
        public static readonly BindableProperty SeparatorHeightProperty =
            BindableProperty.Create("SeparatorHeight", typeof(double), typeof(FlexRepeater), 1.5, BindingMode.OneWay);

        public ICollection ItemsSource
        {
            get { return (ICollection)GetValue(ItemsSourceProperty); }
            set
            {
                // Assigning the same collection again returns here, so neither the ItemsChanged
                // callback nor the IsEmpty notification runs.
                if (Equals(ItemsSource, value))
                {
                    return;
                }
                SetValue(ItemsSourceProperty, value);
                // IsEmpty is derived from ItemsSource, so listeners are told it may have changed.
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set
            {
                if (Equals(ItemTemplate, value))
                {
                    return;
                }
                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged(nameof(ItemTemplate));
            }
        }

		public DataTemplate PanLeftItemTemplate
		{
			get { return (DataTemplate)GetValue(PanLeftItemTemplateProperty); }
			set
			{
				if (Equals(PanLeftItemTemplate, value))
				{
					return;
				}
				SetValue(PanLeftItemTemplateProperty, value);
				OnPropertyChanged(nameof(PanLeftItemTemplate));
			}
		}

		public DataTemplate SeparatorTemplate
        {
            get { return (DataTemplate)GetValue(SeparatorTemplateProperty); }
            set
            {
                if (Equals(SeparatorTemplate, value))
                {
                    return;
                }
                SetValue(SeparatorTemplateProperty, value);
                OnPropertyChanged(nameof(SeparatorTemplate));
            }
        }

        public DataTemplate EmptyTextTemplate
        {
            get { return (DataTemplate)GetValue(EmptyTextTemplateProperty); }
            set
            {
                if (Equals(EmptyTextTemplate, value))
                {
                    return;
                }
                SetValue(EmptyTextTemplateProperty, value);
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(EmptyTextTemplate));
            }
        }

        public string EmptyText
        {
            get { return (string)GetValue(EmptyTextProperty); }
            set
            {
                if (string.Equals(EmptyText, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(EmptyTextProperty, value);
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(EmptyText));
            }
        }

        public System.Windows.Input.ICommand SelectedItemCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(SelectedItemCommandProperty); }
            set
            {
                if (Equals(SelectedItemCommand, value))
                {
                    return;
                }
                SetValue(SelectedItemCommandProperty, value);
                OnPropertyChanged(nameof(SelectedItemCommand));
            }
        }

        public Color SeparatorColor
        {
            get { return (Color)GetValue(SeparatorColorProperty); }
            set
            {
                if (SeparatorColor == value)
                {
                    return;
                }
                SetValue(SeparatorColorProperty, value);
                OnPropertyChanged(nameof(SeparatorColor));
            }
        }

        public double SeparatorHeight
        {
            get { return (double)GetValue(SeparatorHeightProperty); }
            set
            {
                if (SeparatorHeight == value)
                {
                    return;
                }
                SetValue(SeparatorHeightProperty, value);
                OnPropertyChanged(nameof(SeparatorHeight));
            }
        }

        public bool ShowSeparator
        {
            get { return _showSeparator; }
            set
            {
                if (_showSeparator == value)
                {
                    return;
                }
                _showSeparator = value;
                OnPropertyChanged(nameof(ShowSeparator));
            }
        }

        /// <summary>
        /// True only when there are no elements and there is something to show for the empty state.
        /// With neither EmptyTextTemplate nor a non-empty EmptyText, an empty collection gives
        /// false, so UpdateItems takes the BuildItems path, which just clears Children.
        /// </summary>
        public bool IsEmpty => ItemsSource.Count == 0 && (EmptyTextTemplate != null || !string.IsNullOrEmpty(EmptyText));

        /// <summary>
        /// SelectedItemCommand and SeparatorTemplate are applied to each child when it is built, so
        /// a change to either rebuilds all children. A null command skips the rebuild, and children
        /// already built keep their existing tap recognizers.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                if (propertyName == SelectedItemCommandProperty.PropertyName)
                {
                    if (SelectedItemCommand == null)
                    {
                        return;
                    }

                    UpdateItems();
                }

                if (propertyName == SeparatorTemplateProperty.PropertyName)
                {
                    UpdateItems();
                }

            }
            catch(Exception ex)
            {
	            AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Unsubscribes from the old collection first so that it no longer drives this control,
        /// then rebuilds and subscribes to the new one if it raises change notifications. A null
        /// new value only unsubscribes and leaves the current children in place.
        /// </summary>
        static void ItemsChanged(BindableObject bindable, ICollection oldValue, ICollection newValue)
        {
            try
            {
	            FlexRepeater flexRepeater = (FlexRepeater)bindable;

	            if (oldValue is INotifyCollectionChanged observable)
	            {
		            observable.CollectionChanged -= flexRepeater.CollectionChanged;
	            }

	            if (newValue != null)
	            {
		            flexRepeater.UpdateItems();

		            // ItemsSource already holds the new value when this callback runs, so this is
		            // the same collection as newValue.
		            if (flexRepeater.ItemsSource is INotifyCollectionChanged onOservable)
		            {
			            onOservable.CollectionChanged += flexRepeater.CollectionChanged;
		            }
	            }
            }
            catch(Exception ex)
            {
	            AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Both builders clear Children first, so whichever one IsEmpty selects replaces everything
        /// currently shown.
        /// </summary>
        void UpdateItems()
        {
	        try
	        {
		        if (IsEmpty)
		        {
			        BuildEmptyText();
		        }
		        else
		        {
			        BuildItems();
		        }
		        OnDataUpdate?.Invoke(this, new EventArgs());
	        }
	        catch(Exception ex)
	        {
		        AnalyticsSingleton.GetInstance.Analyze(ex);
	        }
        }

        /// <summary>
        /// Uses a fresh instance of SeparatorTemplate when one is set; otherwise returns a
        /// full-width BoxView with SeparatorColor and SeparatorHeight.
        /// </summary>
        View BuildSeparator()
        {
            if (SeparatorTemplate != null)
            {
                var templateRoot = SeparatorTemplate.CreateContent();

                // A template root must be a View or a ViewCell. A ViewCell is unwrapped to its
                // View, and anything else raises InvalidViewException, which the calling builder's
                // catch passes to analytics.
                if (!(templateRoot is View) && !(templateRoot is ViewCell))
                {
                    throw new InvalidViewException("Templated control must be a View or a ViewCell (SeparatorTemplate)");
                }

                return templateRoot is View ? templateRoot as View : ((ViewCell)templateRoot).View;
            }

            var boxView = new BoxView()
            {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                BackgroundColor = SeparatorColor,
                HeightRequest = SeparatorHeight
            };

            return boxView;
        }

        void BuildEmptyText()
        {
            try
            {
	            Children.Clear();

	            if (EmptyTextTemplate == null)
	            {
		            // Without a template, the empty state is a red 14-point label that shows
		            // EmptyText.
		            Children.Add(new Label()
		            {
			            Text = EmptyText,
			            Margin = new Thickness(4),
			            TextColor = Color.Red,
			            FontSize = 14
		            });
	            }
	            else
	            {
		            var templateRoot = EmptyTextTemplate.CreateContent();

		            if (!(templateRoot is View) && !(templateRoot is ViewCell))
		            {
			            throw new InvalidViewException("Templated control must be a View or a ViewCell (EmptyTextTemplate)");
		            }

		            var view = templateRoot is View ? templateRoot as View : ((ViewCell)templateRoot).View;

		            Children.Add(view);
	            }
            }
            catch(Exception ex)
            {
	            AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Public, so callers can force a full rebuild. Unlike UpdateItems, it neither checks
        /// IsEmpty nor raises OnDataUpdate. An exception on one element ends the loop, leaving only
        /// the views built before it.
        /// </summary>
        public void BuildItems()
        {
	        try
	        {
				Children.Clear();
		        foreach (var item in ItemsSource)
		        {
			        Children.Add(GetItemView(item));
		        }
	        }
	        catch(Exception ex)
	        {
		        AnalyticsSingleton.GetInstance.Analyze(ex);
	        }
        }

        /// <summary>
        /// Builds the child for one element in this order: inflate ItemTemplate, bind it to the
        /// element, attach the tap command, optionally pair it with the pan panel, then optionally
        /// add a separator.
        /// </summary>
        View GetItemView(object item)
        {
            var templateRoot = ItemTemplate.CreateContent();

            if (!(templateRoot is View) && !(templateRoot is ViewCell))
            {
                throw new InvalidViewException("Templated control must be a View or a ViewCell (ItemTemplate)");
            }

            var view = templateRoot is View ? templateRoot as View : ((ViewCell)templateRoot).View;

            view.BindingContext = item;

            // Removes any gesture recognizers the template declared, so only those added below
            // remain.
            if (view.GestureRecognizers.Any())
            {
                view.GestureRecognizers.Clear();
            }

            // CanExecute is checked once here for the element; an element for which it returns
            // false gets no tap recognizer, and the check is not repeated later.
            if (SelectedItemCommand != null && SelectedItemCommand.CanExecute(item))
            {
                BindSelectedItemCommand(view);
            }

            View mainView;
            // The panel starts at zero width and hidden as the first child of a horizontal
            // StackLayout. BindLeftPanel's handler finds it as Children[0] and widens it to reveal
            // it beside the item.
            if (PanLeftItemTemplate != null)
            {
	            View rightPanel = BuildLeftPanelItems();
	            rightPanel.WidthRequest = 0;
	            rightPanel.IsVisible = false;
	            rightPanel.BindingContext = item;
	            mainView = new StackLayout()
	            {
		            Spacing = 0,
		            Orientation = StackOrientation.Horizontal
	            };
	            ((StackLayout)mainView).Children.Add(rightPanel);
	            ((StackLayout)mainView).Children.Add(view);
	            BindLeftPanel(mainView);

	        }
            else
            {
	            mainView = view;
            }

	        if (ShowSeparator)
	        {
		        // Every element except the last in ItemsSource is wrapped in a vertical
		        // StackLayout with a separator under it; for elements A, B, C only A and B get
		        // one. The != here compares object references.
		        if (ItemsSource.Cast<object>().Last() != item)
		        {
			        var boxView = new StackLayout()
			        {
				        Spacing = 0
			        };

			        boxView.Children.Add(mainView);
			        boxView.Children.Add(BuildSeparator());
			        return boxView;
		        }
	        }
            return mainView;
        }

        private void BindSelectedItemCommand(View view)
        {
            try
            {
                // The command parameter is the element the view is bound to when the recognizer is
                // created.
                var tapped = new TapGestureRecognizer()
                {
                    Command = SelectedItemCommand,
                    CommandParameter = view.BindingContext
                };

                view.GestureRecognizers.Add(tapped);
            }
            catch(Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Panel width at the start of the current pan. A single field serves every item's handler,
        /// so it only holds state for the pan in progress.
        /// </summary>
        private double _startingWidth = 0;
        private void BindLeftPanel(View view)
        {
            try
            {
                var panRecognizer = new PanGestureRecognizer();
                // The sender is the horizontal StackLayout built in GetItemView, whose first child
                // is the panel.
                panRecognizer.PanUpdated += (sender, e) =>
                {
                    StackLayout nSender = (StackLayout)sender;
                    View currentView = nSender.Children[0];
                    switch (e.StatusType)
                    {
                        case GestureStatus.Started:
                            currentView.IsVisible = true;
                            _startingWidth = currentView.WidthRequest;
                            break;
                        case GestureStatus.Running:
                            // TotalX is the offset since the pan began, so the panel follows the
                            // finger; a starting width of 0 and a drag of 60 gives a width of 60.
                            currentView.WidthRequest = _startingWidth + e.TotalX;
                            break;
                        case GestureStatus.Completed:

                            // On release, a positive width animates open to a quarter of the row
                            // width (80 for a 320-wide row), in 16 ms steps over 750 ms. Any other
                            // width animates back to zero.
                            if (currentView.WidthRequest > 0)
                            {
                                currentView.Animate(AppResources.Open.ToLower(), (arg) => currentView.WidthRequest = arg, currentView.WidthRequest, nSender.Width / 4, 16, 750, Easing.CubicInOut);
                            }
                            else
                            {
                                currentView.Animate(AppResources.Open.ToLower(), (arg) => currentView.WidthRequest = arg, currentView.WidthRequest, 0, 16, 750, Easing.CubicInOut);
                            }
                            _startingWidth = 0;
                            break;
                        // Cancel collapses and hides the panel at once, with no animation.
                        case GestureStatus.Canceled:
                            currentView.WidthRequest = 0;
                            currentView.IsVisible = false;
                            break;
                    }
                };

                view.GestureRecognizers.Add(panRecognizer);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        View BuildLeftPanelItems()
        {

            var templateRoot = PanLeftItemTemplate.CreateContent();

            if (!(templateRoot is View) && !(templateRoot is ViewCell))
            {
                throw new InvalidViewException("Templated control must be a View or a ViewCell (PanLeftItemTemplate)");
            }

            return templateRoot is View ? templateRoot as View : ((ViewCell)templateRoot).View;
        }

        /// <summary>
        /// Updates Children to match a single collection change without rebuilding everything. This
        /// depends on child indexes lining up with element indexes, which holds only while every
        /// child is an item view.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
	            // Snapshot of the collection after the change, used to fetch elements by index and
	            // to compare counts.
	            var list = ItemsSource.Cast<object>().ToList();

	            int index;
	            object item;
	            switch (e.Action)
	            {
	                case NotifyCollectionChangedAction.Add:
	                    // When the added items are the whole list, the collection was empty and
	                    // Children may hold the empty-state view, so a full rebuild replaces it
	                    // instead of inserting beside it.
	                    if (list.Count == e.NewItems.Count)
	                    {
	                        BuildItems();
	                        break;
	                    }
	                    // Views are inserted in sequence from NewStartingIndex; adding two
	                    // elements at index 3 puts them at children 3 and 4.
	                    index = e.NewStartingIndex;

	                    foreach (var newItem in e.NewItems)
	                    {
	                        Children.Insert(index++, GetItemView(newItem));
	                    }

	                    break;
	                case NotifyCollectionChangedAction.Move:
	                    // The moved element is read from the snapshot at its new index. Its view
	                    // is rebuilt there after the old child is removed.
	                    item = list[e.NewStartingIndex];

	                    Children.RemoveAt(e.OldStartingIndex);
	                    Children.Insert(e.NewStartingIndex, GetItemView(item));

	                    break;
	                case NotifyCollectionChangedAction.Remove:
	                    // Removes one child at the old index and shows the empty-state view if the
	                    // list is now empty.
	                    Children.RemoveAt(e.OldStartingIndex);
	                    if (IsEmpty)
	                    {
	                        BuildEmptyText();
	                    }
		                break;

	                case NotifyCollectionChangedAction.Replace:
	                    // The replacement view is built from the snapshot element at the new
	                    // index.
	                    Children.RemoveAt(e.OldStartingIndex);
	                    Children.Insert(e.NewStartingIndex, GetItemView(list[e.NewStartingIndex]));

	                    break;
	                case NotifyCollectionChangedAction.Reset:
	                    // Reset carries no item details, so everything is rebuilt.
	                    UpdateItems();
		                break;

	            }

	            // Raised for every action, including after a Reset that already raised it inside
	            // UpdateItems.
	            OnDataUpdate?.Invoke(this, new EventArgs());
            }
            catch(Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Thrown when a template's root is neither a View nor a ViewCell.
        /// </summary>
        public class InvalidViewException : Exception
        {
            public InvalidViewException() { }

            public InvalidViewException(string message) : base(message) { }

            public InvalidViewException(string message, Exception innerException) : base(message, innerException) { }
        }
    }
}
