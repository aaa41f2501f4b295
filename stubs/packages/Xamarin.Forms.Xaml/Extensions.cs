// Stand-in for Xamarin.Forms (Xamarin.Forms.Xaml): Extensions.LoadFromXaml, the entry of the run-time XAML loader.
using System;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, view.GetType().Assembly, "(string)", XamlLoader.Parse(xaml, "(string)"));
            return view;
        }
    }
}
