/*
 * On UWP only, forces one re-measure of the editor at its first text change and then unsubscribes,
 * so later edits do not re-measure.
 */
using Xamarin.Forms;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Core.Controls
{
    public class MeasureEditor:Editor
    {
		public MeasureEditor()
        {
			if (Device.RuntimePlatform == Device.UWP)
			{
				this.TextChanged += MeasureEditor_TextChanged;
			}

		}

		private void MeasureEditor_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.InvalidateMeasure();
			this.TextChanged -= MeasureEditor_TextChanged;
		}
	}
}
