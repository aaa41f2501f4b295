/*
 * Builds the archived bulletin page: it merges the font and theme dictionaries into the page
 * resources, loads the XAML, then shows today's day of month in BulletinDate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Bulletin.Controllers;
using jalvoVan.Core;
using jalvoVan.Bulletin.Models;
using jalvoVan.Core.EventArg;
using Newtonsoft.Json.Linq;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static jalvoVan.Core.Helpers.Dictionaries;
using Xamarin.Essentials;
using jalvoVan.Bulletin.ViewModels;
using MediaPicker = jalvoVan.Core.Helpers.MediaPicker;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletinArchivedPage : ContentPage
    {
        public BulletinArchivedPage()
        {
            var themeData = new Themes.AppFonts();
            var appThemeInstance = new Themes.AppTheme();

            // The dictionaries are merged before InitializeComponent so that StaticResource
            // lookups made while the XAML loads can find their keys.
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(themeData);
            Resources.MergedDictionaries.Add(appThemeInstance);

            InitializeComponent();

            // Only the local day of month is shown, with no padding, so on the 9th the label reads
            // "9".
            int bulletinDay = DateTime.Now.Day;

            BulletinDate.Text = $"{bulletinDay}";
        }
    }
}
