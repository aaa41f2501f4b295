// Stand-in for Xamarin.FFImageLoading.Transformations: the transformations the app asks for, kept as their settings (a console screen draws no pixels).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class BlurredTransformation : ITransformation
    {
        public BlurredTransformation() { Radius = 20d; }
        public BlurredTransformation(double radius) { Radius = radius; }

        public double Radius { get; set; }
    }

    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }
    }
}
