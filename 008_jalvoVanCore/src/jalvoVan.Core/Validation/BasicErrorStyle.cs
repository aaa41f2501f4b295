/*
 * Shows and hides a small red error label placed directly after a view inside its StackLayout
 * parent. A label belongs to a view when its StyleId equals that view's Id string, so both methods
 * only check the next child. ShowError reuses that label or inserts a new one, while RemoveError
 * only hides it and leaves it in the layout.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace jalvoVan.Core.Validation
{
    public class BasicErrorStyle : IErrorStyle
    {
        public void RemoveError(View view)
        {
            StackLayout parent = view.Parent as StackLayout;
            int index = parent.Children.IndexOf(view);
            if ((index + 1) < parent.Children.Count)
            {
                View element = parent.Children[index + 1];
                if (element.StyleId == view.Id.ToString())
                {
                    element.IsVisible = false;
                }
            }
        }

        public void ShowError(View view, string message)
        {
            StackLayout parent = view.Parent as StackLayout;
            int index = parent.Children.IndexOf(view);
            if ((index + 1) < parent.Children.Count)
            {
                View element = parent.Children[index + 1];
                if (element.StyleId == view.Id.ToString())
                {
                    (element as Label).Text = message;
                    (element as Label).IsVisible = true;
                }
                else
                {
                    // The next sibling belongs to something else, so a new label is inserted
                    // between it and the view.
                    parent.Children.Insert(index + 1, new Label { Text = message, FontSize = 10, StyleId = view.Id.ToString(), TextColor = Color.Red });
                }
            }
            else
            {
                parent.Children.Insert(index + 1, new Label { Text = message, FontSize = 10, StyleId = view.Id.ToString(), TextColor= Color.Red });
            }
        }
    }
}
