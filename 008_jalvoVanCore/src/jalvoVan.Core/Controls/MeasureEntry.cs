/*
 * On UWP only, invalidates the entry's measure on every text change so that its size is
 * recalculated for the new text.
 */
using Xamarin.Forms;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Core.Controls
{
    public class MeasureEntry:Entry
    {
        public MeasureEntry()
        {
			if(Device.RuntimePlatform == Device.UWP)
            {
				this.TextChanged += MeasureEntry_TextChanged;
			}
        }

		private void MeasureEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.InvalidateMeasure();
		}
	}
}
