// Stand-in for Xam.Plugins.Forms.ImageCircle: CircleImage, an Image drawn in a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image { }
}
