// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): OnPlatform<T>, On.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty("Value")]
    public class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        bool hasDefault;
        T defaultValue;

        public OnPlatform() { Platforms = new List<On>(); }

        public T Default { get => defaultValue; set { hasDefault = true; defaultValue = value; } }
        public IList<On> Platforms { get; private set; }

        // The old per-platform properties; they win over Platforms, as in XF.
        readonly Dictionary<string, T> legacy = new Dictionary<string, T>();
        public T Android { get => Legacy(Device.Android); set => legacy[Device.Android] = value; }
        public T iOS { get => Legacy(Device.iOS); set => legacy[Device.iOS] = value; }
        public T WinPhone { get => Legacy("WinPhone"); set => legacy["WinPhone"] = value; }
        T Legacy(string platform) => legacy.TryGetValue(platform, out var value) ? value : default(T);

        // The value for Device.RuntimePlatform, converted to T as XF does (the XAML loader converts string values through T's converter first).
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            if (onPlatform.legacy.TryGetValue(Device.RuntimePlatform, out var old)) return old;
            foreach (var on in onPlatform.Platforms)
            {
                if (on.Platform == null || !on.Platform.Contains(Device.RuntimePlatform)) continue;
                var value = on.Value;
                if (value is T typed) return typed;
                if (TypeConversion.TryConvert(ref value, typeof(T))) return (T)value;
                return default(T);
            }
            return onPlatform.hasDefault ? onPlatform.defaultValue : default(T);
        }
    }
}
