// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): ResolutionGroupNameAttribute, ExportEffectAttribute, PlatformEffect and Effect.Resolve, by which a RoutingEffect finds the platform's effect.
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { ShortName = name; }
        internal string ShortName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName) { Type = effectType; Id = uniqueName; }
        internal Type Type { get; }
        internal string Id { get; }
    }

    public abstract class PlatformEffect<TContainer, TControl> : Effect where TContainer : class where TControl : class
    {
    }

    public abstract partial class Effect
    {
        // The effect exported as "<ResolutionGroupName>.<ExportEffect name>" by a loaded assembly, else null.
        public static Effect Resolve(string name)
        {
            var export = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetCustomAttributes<ExportEffectAttribute>().Select(e => (Group: a.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName, Effect: e)))
                .FirstOrDefault(e => e.Group + "." + e.Effect.Id == name).Effect;
            // An unknown name gives null here and leaves ResolveId unset; Xamarin.Forms instead
            // returns a do-nothing effect whose ResolveId is the name.
            return export == null ? null : (Effect)Activator.CreateInstance(export.Type);
        }
    }
}
