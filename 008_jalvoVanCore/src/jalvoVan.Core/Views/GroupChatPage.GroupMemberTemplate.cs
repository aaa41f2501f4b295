/*
 * Builds, in code, the list cell for one group member: a one-row grid holding a round image
 * button, a name label and a role label, bound to the item's UserImage, Name and AdminFlag values.
 * LoadDataTemplate creates the views and draws fonts and colours through FindResource, which
 * searches the parentValues collection before the application's resources. ApplyPlatformFontSize
 * then picks the label size for the running platform.
 */
using System;
using Xamarin.Forms;

namespace jalvoVan.Core.Views
{
	public partial class GroupChatPage : ContentPage
	{
		private sealed partial class GroupMemberTemplate
		{
			/// <summary>
			/// Each call returns a fresh ViewCell, and its bindings read from whatever item becomes
			/// the cell's BindingContext.
			/// </summary>
			internal object LoadDataTemplate()
			{
				ViewCell cell = new ViewCell();

				Grid grid = new Grid();
				grid.Margin = new Thickness(12d, 0d, 12d, 0d);

				RowDefinition w = new RowDefinition();
				w.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
				grid.RowDefinitions.Add(w);

				ColumnDefinition ColumnDef_Image = new ColumnDefinition();
				ColumnDef_Image.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
				grid.ColumnDefinitions.Add(ColumnDef_Image);

				ColumnDefinition ColumnDef_Name = new ColumnDefinition();
				// Star widths share the space left after the Auto image column in a 4:2 ratio. For
				// example, 300 units left gives the name 200 and the role 100.
				ColumnDef_Name.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4*");
				grid.ColumnDefinitions.Add(ColumnDef_Name);

				ColumnDefinition ColumnDef_Role = new ColumnDefinition();
				ColumnDef_Role.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*");
				grid.ColumnDefinitions.Add(ColumnDef_Role);

				ImageButton imgbtn_UserImage = new ImageButton();
				imgbtn_UserImage.HeightRequest = 30d;
				// A radius of 15 on a 30 by 30 button is half its side, which turns it into a
				// circle.
				imgbtn_UserImage.CornerRadius = 15;
				imgbtn_UserImage.WidthRequest = 30d;
				imgbtn_UserImage.SetBinding(ImageButton.SourceProperty, new Binding("UserImage"));
				imgbtn_UserImage.VerticalOptions = LayoutOptions.CenterAndExpand;
				imgbtn_UserImage.HorizontalOptions = LayoutOptions.Center;
				Grid.SetColumn(imgbtn_UserImage, 0);
				Grid.SetRow(imgbtn_UserImage, 0);
				imgbtn_UserImage.Aspect = Aspect.Fill;
				grid.Children.Add(imgbtn_UserImage);

				Label lbl_Name = new Label();
				lbl_Name.SetBinding(Label.TextProperty, new Binding("Name"));
				// FindResource throws when the key is absent, so building the cell fails instead
				// of using a default font.
				lbl_Name.FontFamily = (string)FindResource("IntelRegularFont");
				Grid.SetColumn(lbl_Name, 1);
				Grid.SetRow(lbl_Name, 0);
				lbl_Name.LineBreakMode = LineBreakMode.TailTruncation;
				lbl_Name.TextColor = Color.FromHex("#2AACE2");
				lbl_Name.VerticalOptions = LayoutOptions.CenterAndExpand;
				lbl_Name.HorizontalOptions = LayoutOptions.StartAndExpand;
				ApplyPlatformFontSize(lbl_Name);
				grid.Children.Add(lbl_Name);

				Label lbl_AdminFlag = new Label();
				lbl_AdminFlag.SetBinding(Label.TextProperty, new Binding("AdminFlag"));
				lbl_AdminFlag.FontFamily = (string)FindResource("IntelRegularFont");
				// This cast throws if the value stored under this key is not a Color.
				lbl_AdminFlag.TextColor = (Color)FindResource("GreyColor");
				Grid.SetColumn(lbl_AdminFlag, 2);
				Grid.SetRow(lbl_AdminFlag, 0);
				lbl_AdminFlag.Margin = new Thickness(0d, 0d, 0d, 0d);
				lbl_AdminFlag.VerticalOptions = LayoutOptions.CenterAndExpand;
				lbl_AdminFlag.HorizontalOptions = LayoutOptions.End;
				ApplyPlatformFontSize(lbl_AdminFlag);
				grid.Children.Add(lbl_AdminFlag);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Platforms other than Android, iOS and UWP keep the label's default font size.
			/// </summary>
			private static void ApplyPlatformFontSize(Label label)
			{
				if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
				{
					label.FontSize = 14d;
				}
				else if (Device.RuntimePlatform == Device.UWP)
				{
					label.FontSize = 16d;
				}
			}

			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					// The first VisualElement in enumeration order whose Resources holds the key
					// wins, so earlier entries shadow later ones.
					foreach (object value in parentValues)
					{
						if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object resource))
						{
							return resource;
						}
					}
				}

				// If Application.Current is null, the lookup skips straight to the exception.
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appResource))
				{
					return appResource;
				}

				throw new InvalidOperationException("StaticResource not found for key " + key);
			}
		}
	}
}
