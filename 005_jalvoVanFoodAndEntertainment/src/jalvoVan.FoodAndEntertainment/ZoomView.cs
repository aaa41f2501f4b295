/*
 * Clamps a double into [min, max], so 5.0.Clamp(1, 3) gives 3.
 */
using System;

namespace jalvoVan.FoodAndEntertainment
{
    public static class DoubleExtensions_Zoom
    {
        public static double Clamp(this double self, double min, double max)
            => Math.Min(max, Math.Max(self, min));
    }
}
