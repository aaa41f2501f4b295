/*
 * Provides a fixed palette of Xamarin.Forms colors through one shared instance, which is created
 * the first time Instance is read. It also nests an enum that names three popup kinds.
 */
using Xamarin.Forms;

namespace jalvoVan.Core
{
    public class ColorCode
    {
        private static ColorCode _instance;

        private ColorCode()
        {
            
        }

        public static ColorCode Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ColorCode();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Each palette property parses its hex string into a new Color on every read; the value is
        /// not cached.
        /// </summary>
        public Color WhiteColor => Color.FromHex("#FFFFFF");

        public Color BlackColor => Color.FromHex("#252525");

        public Color GrayColor => Color.FromHex("#BBBBBB");

        public Color DarkBlueColor => Color.FromHex("#0071C5");

        public Color LightVioletColor => Color.FromHex("#6699FF");

        public enum AlertPopupType
        {
            Success,
            Warning,
            Error
        }

    }
}
