/*
 * Parameterless constructor for a content page built from compiled XAML; the class is excluded
 * from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static jalvoVan.Core.Enums.Enums;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletinMyActivePage : ContentPage
    {
        public BulletinMyActivePage ()
		{
			// Builds the page's XAML layout; named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
