// Stand-in for Xamarin.Forms (Xamarin.Forms.Xaml): the run-time XAML loader (elements, properties, converters, markup extensions, resources, templates, events).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    // One name scope of a load: the root XAML, or one instance of a DataTemplate's content.
    internal sealed class XamlContext
    {
        public Assembly Assembly;
        public string File;
        public object Root;
        public XamlContext Outer;
        public Dictionary<string, object> Names = new Dictionary<string, object>();
        public NameScope Scope = new NameScope();
        public List<object> Stack = new List<object>();
        public List<Action> Deferred = new List<Action>();
        public bool CanDefer = true;
    }

    // A property, attached property or event that an attribute or property element names.
    internal sealed class XamlMember
    {
        public object Target;
        public string Name;
        public BindableProperty Bindable;
        public PropertyInfo Property;
        public MethodInfo AttachedGetter, AttachedSetter;
        public EventInfo Event;
        public Type Type;
        public List<MemberInfo> ConverterSources = new List<MemberInfo>();
        public bool Found => Bindable != null || Property != null || AttachedSetter != null || AttachedGetter != null;
    }

    internal sealed class XamlServiceProvider : IServiceProvider, IProvideValueTarget, IRootObjectProvider
    {
        public XamlServiceProvider(XamlMember member, object root) { Member = member; RootObject = root; }
        public XamlMember Member { get; }
        public object TargetObject => Member?.Target;
        public object TargetProperty => (object)Member?.Bindable ?? Member?.Property;
        public object RootObject { get; }
        /// <summary>
        /// Only the interfaces this object implements are served, and any other service type, such
        /// as IXamlTypeResolver or INameScopeProvider, gives null. Xamarin.Forms supplies those
        /// services to markup extensions.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
    }

    internal sealed class MarkupNode
    {
        public string Name;
        public object Positional;
        public List<KeyValuePair<string, object>> Named = new List<KeyValuePair<string, object>>();
        public object Get(string key) => Named.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault();
    }

    internal sealed class DeferException : Exception { }

    internal static class XamlLoader
    {
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml", X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms", Design = "http://xamarin.com/schemas/2014/forms/design";
        const string Compatibility = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        static readonly object Skip = new object(), NoValue = new object();

        static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type>
        {
            ["String"] = typeof(string), ["Int32"] = typeof(int), ["Int64"] = typeof(long), ["Int16"] = typeof(short), ["Double"] = typeof(double),
            ["Single"] = typeof(float), ["Boolean"] = typeof(bool), ["Object"] = typeof(object), ["Char"] = typeof(char), ["Byte"] = typeof(byte),
            ["Decimal"] = typeof(decimal), ["TimeSpan"] = typeof(TimeSpan), ["DateTime"] = typeof(DateTime), ["Uri"] = typeof(Uri), ["Type"] = typeof(Type),
        };
        /// <summary>
        /// Here xmlns URIs map to CLR namespaces only through this fixed table, plus clr-namespace:
        /// and using: forms, and ResolveType returns null for any other URI. Xamarin.Forms instead
        /// reads XmlnsDefinition attributes from the assemblies.
        /// </summary>
        static readonly Dictionary<string, string[]> UriNamespaces = new Dictionary<string, string[]>
        {
            [Forms] = new[] { "Xamarin.Forms", "Xamarin.Forms.Xaml" },
            ["http://prismlibrary.com"] = new[] { "Prism.Mvvm", "Prism.Behaviors", "Prism.Navigation.Xaml", "Prism.Xaml", "Prism.Ioc", "Prism.Unity", "Prism.Services.Dialogs.Xaml", "Prism.Regions.Xaml" },
            ["http://xamarin.com/schemas/2020/toolkit"] = new[] { "Xamarin.CommunityToolkit.UI.Views", "Xamarin.CommunityToolkit.Behaviors", "Xamarin.CommunityToolkit.Converters", "Xamarin.CommunityToolkit.Effects", "Xamarin.CommunityToolkit.Extensions" },
        };

        static readonly ConcurrentDictionary<string, XDocument> Documents = new ConcurrentDictionary<string, XDocument>();
        static readonly ConcurrentDictionary<string, ResourceDictionary> SourceDictionaries = new ConcurrentDictionary<string, ResourceDictionary>();
        static readonly ConcurrentDictionary<string, Type> Types = new ConcurrentDictionary<string, Type>();
        static readonly HashSet<Assembly> ReferencesLoaded = new HashSet<Assembly>();

        // ---- entry points ----

        public static void Load(object view, Type callingType)
        {
            var attribute = callingType.Assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Type == callingType)
                ?? throw new XamlParseException($"No embedded XAML (XamlResourceId) found for {callingType.FullName}", null);
            Load(view, callingType.Assembly, attribute.ResourceId);
        }

        static void Load(object view, Assembly assembly, string resourceId) => Load(view, assembly, resourceId, Document(assembly, resourceId));

        public static void Load(object view, Assembly assembly, string file, XDocument document)
        {
            var context = new XamlContext { Assembly = assembly, File = file, Root = view };
            if (view is BindableObject bindable) NameScope.SetNameScope(bindable, context.Scope);
            Fill(view, document.Root, context, new HashSet<XName>());
            RunDeferred(context);
        }

        public static XDocument Parse(string xaml, string file)
        {
            try { return XDocument.Parse(xaml, LoadOptions.SetLineInfo); }
            catch (XmlException e) { throw new XamlParseException($"{file}: {e.Message}", null, e); }
        }

        static XDocument Document(Assembly assembly, string resourceId) => Documents.GetOrAdd(assembly.FullName + "|" + resourceId, _ =>
        {
            using (var stream = assembly.GetManifestResourceStream(resourceId) ?? throw new XamlParseException($"Embedded resource '{resourceId}' not found in {assembly.GetName().Name}", null))
            using (var reader = new StreamReader(stream))
                return Parse(reader.ReadToEnd(), resourceId);
        });

        static void RunDeferred(XamlContext context)
        {
            context.CanDefer = false;
            foreach (var action in context.Deferred.ToList()) action();
            context.Deferred.Clear();
        }

        static XamlParseException Error(XamlContext context, XObject at, string message, Exception inner = null)
            => new XamlParseException($"{context.File}: {message}", at as IXmlLineInfo, inner);

        // ---- elements ----

        static bool IsPropertyElement(XElement e) => e.Name.LocalName.Contains(".");
        static bool Ignorable(XName name, XElement at)
        {
            var ns = name.NamespaceName;
            if (ns == Design || ns == Compatibility) return true;
            for (var e = at; e != null; e = e.Parent)
            {
                var ignorable = (string)e.Attribute(XName.Get("Ignorable", Compatibility));
                if (ignorable != null && ignorable.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(p => e.GetNamespaceOfPrefix(p)?.NamespaceName == ns)) return true;
            }
            return false;
        }

        static string Text(XElement e)
        {
            var text = string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
            return text.Length == 0 ? null : text;
        }

        static object Build(XElement e, XamlContext context, XamlMember target)
        {
            var ns = e.Name.NamespaceName;
            if (ns == Forms && e.Name.LocalName == "OnPlatform") return BuildOnPlatform(e, context, target);
            if (ns == Forms && e.Name.LocalName == "DataTemplate") return BuildDataTemplate(e, context);
            // Of the x: elements, only x:Null and the names in XTypes resolve here. An x:Arguments
            // element fails type lookup with an error, whereas Xamarin.Forms passes its children
            // to a constructor.
            if ((ns == X2009 || ns == X2006) && e.Name.LocalName == "Null") return null;
            var type = ElementType(e, context);
            var text = Text(e);
            if (ns == X2009 || ns == X2006 || (text != null && !e.Elements().Any() && Convertible(type)))
                return ConvertString(text ?? "", type, null, context, e);

            var consumed = new HashSet<XName>();
            object value;
            try { value = Create(type, e, context, consumed); }
            catch (TargetInvocationException ex) when (!(ex.InnerException is XamlParseException)) { throw Error(context, e, $"Creating {type.FullName} failed: {ex.InnerException?.Message}", ex.InnerException); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
            if (value is Setter && !SetterProperty((Setter)value, e, context)) return Skip;
            if (value is Setter) consumed.Add("Property");
            Fill(value, e, context, consumed);
            if (value is IMarkupExtension extension)
                return extension.ProvideValue(new XamlServiceProvider(target, context.Root));
            return value;
        }

        static Type ElementType(XElement e, XamlContext context)
        {
            var args = (string)e.Attribute(XName.Get("TypeArguments", X2009));
            var typeArguments = args == null ? new Type[0] : args.Split(',').Select(a => TypeFromName(a.Trim(), e, context)).ToArray();
            return ResolveType(e.Name.NamespaceName, e.Name.LocalName, typeArguments, context, false)
                ?? throw Error(context, e, $"Type {e.Name.LocalName} not found in xmlns {e.Name.NamespaceName}");
        }

        static object Create(Type type, XElement e, XamlContext context, HashSet<XName> consumed)
        {
            // Attributes that only a constructor takes (a [Parameter] or a property without public setter, e.g. Style.TargetType, ListView.CachingStrategy) pick that constructor.
            foreach (var constructor in type.GetConstructors().Where(c => c.GetParameters().Length > 0).OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                var attributes = parameters.Select(p => e.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None && string.Equals(a.Name.LocalName, ParameterName(p), StringComparison.OrdinalIgnoreCase))).ToArray();
                if (attributes.Any(a => a == null) || !parameters.All(p => HasParameterAttribute(p) || PropertyOf(type, ParameterName(p))?.GetSetMethod() == null)) continue;
                var arguments = parameters.Select((p, i) => AttributeValue(attributes[i], p.ParameterType, context)).ToArray();
                foreach (var a in attributes) consumed.Add(a.Name);
                return constructor.Invoke(arguments);
            }
            if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            throw Error(context, e, $"{type.FullName} has no constructor the XAML can call");
        }

        static object AttributeValue(XAttribute attribute, Type type, XamlContext context)
        {
            var text = attribute.Value;
            if (!text.StartsWith("{", StringComparison.Ordinal) || text.StartsWith("{}", StringComparison.Ordinal))
                return ConvertString(text.StartsWith("{}", StringComparison.Ordinal) ? text.Substring(2) : text, type, null, context, attribute);
            var value = Evaluate(ParseMarkup(text, context, attribute), attribute.Parent, context, null, attribute);
            return value is string s ? ConvertString(s, type, null, context, attribute) : Coerce(value == NoValue ? null : value, type);
        }

        static bool HasParameterAttribute(ParameterInfo parameter) => parameter.GetCustomAttributesData().Any(a => a.AttributeType.Name == "ParameterAttribute");

        static string ParameterName(ParameterInfo parameter)
            => parameter.GetCustomAttributesData().Where(a => a.AttributeType.Name == "ParameterAttribute").Select(a => a.ConstructorArguments[0].Value as string).FirstOrDefault()
               ?? char.ToUpperInvariant(parameter.Name[0]) + parameter.Name.Substring(1);

        static void Fill(object value, XElement e, XamlContext context, HashSet<XName> consumed)
        {
            context.Stack.Add(value);
            try
            {
                var name = (string)e.Attribute(XName.Get("Name", X2009));
                if (name != null) Register(context, name, value, e);
                var children = e.Elements().Where(c => !Ignorable(c.Name, c)).ToList();
                foreach (var resources in children.Where(c => IsPropertyElement(c) && c.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)))
                    ApplyPropertyElement(value, resources, context);
                foreach (var attribute in e.Attributes().OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1))
                    if (!consumed.Contains(attribute.Name)) ApplyAttribute(value, attribute, e, context);
                var content = new List<XElement>();
                foreach (var child in children)
                {
                    if (!IsPropertyElement(child)) content.Add(child);
                    else if (!child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)) ApplyPropertyElement(value, child, context);
                }
                if (content.Count > 0) ApplyContent(value, content, e, context);
                else if (Text(e) is string text && ContentProperty(value.GetType()) is string contentProperty)
                    Assign(Member(value, null, contentProperty), text, true, context, e);
            }
            finally { context.Stack.RemoveAt(context.Stack.Count - 1); }
        }

        static void Register(XamlContext context, string name, object value, XElement e)
        {
            if (context.Names.ContainsKey(name)) throw Error(context, e, $"An element with the name \"{name}\" already exists in this NameScope");
            context.Names[name] = value;
            context.Scope.RegisterName(name, value);
        }

        static void ApplyContent(object value, List<XElement> content, XElement e, XamlContext context)
        {
            if (value is ResourceDictionary dictionary)
            {
                foreach (var child in content) AddResource(dictionary, child, Build(child, context, null), context);
                return;
            }
            var contentProperty = ContentProperty(value.GetType());
            if (contentProperty != null) { ApplyValues(Member(value, null, contentProperty), content, context, e); return; }
            foreach (var child in content)
            {
                var item = Build(child, context, null);
                if (item != Skip && !AddToCollection(value, item)) throw Error(context, child, $"{value.GetType().Name} has no content property");
            }
        }

        static void ApplyPropertyElement(object value, XElement element, XamlContext context)
        {
            var dot = element.Name.LocalName.LastIndexOf('.');
            var owner = ResolveType(element.Name.NamespaceName, element.Name.LocalName.Substring(0, dot), new Type[0], context, false)
                ?? throw Error(context, element, $"Type {element.Name.LocalName.Substring(0, dot)} not found");
            var property = element.Name.LocalName.Substring(dot + 1);
            var member = value is Setter setter && property == "Value" ? SetterValueMember(setter) : Member(value, owner.IsInstanceOfType(value) ? null : owner, property);
            if (!member.Found) return;
            Deferrable(context, () => ApplyValues(member, element.Elements().Where(c => !Ignorable(c.Name, c)).ToList(), context, element));
        }

        // Values of a property element or of content: set the property, or add to the collection / dictionary it holds.
        static void ApplyValues(XamlMember member, List<XElement> elements, XamlContext context, XElement at)
        {
            try
            {
                if (typeof(ResourceDictionary).IsAssignableFrom(member.Type) && !(elements.Count == 1 && IsDictionaryElement(elements[0], context)))
                {
                    var dictionary = Get(member) as ResourceDictionary;
                    if (dictionary == null) Set(member, dictionary = new ResourceDictionary(), context, at);
                    foreach (var child in elements) AddResource(dictionary, child, Build(child, context, null), context);
                    return;
                }
                var values = new List<object>();
                foreach (var child in elements)
                {
                    var item = Build(child, context, member);
                    if (item != Skip) values.Add(item);
                }
                if (values.Count == 1 && Assignable(member.Type, values[0])) { Assign(member, values[0], false, context, at); return; }
                var collection = Get(member);
                if (collection == null && member.Type != null && !member.Type.IsAbstract && !member.Type.IsInterface && member.Type.GetConstructor(Type.EmptyTypes) != null)
                    Set(member, collection = Activator.CreateInstance(member.Type), context, at);
                foreach (var item in values)
                    if (collection == null || !AddToCollection(collection, item)) throw Error(context, at, $"Cannot add {item?.GetType().Name ?? "null"} to {member.Name}");
            }
            catch (DeferException) { throw; }
            catch (XamlParseException) { throw; }
            catch (Exception ex) { throw Error(context, at, $"Setting {member.Name}: {ex.Message}", ex); }
        }

        static bool IsDictionaryElement(XElement e, XamlContext context)
            => !IsPropertyElement(e) && e.Name.NamespaceName != X2009 && !(e.Name.NamespaceName == Forms && (e.Name.LocalName == "OnPlatform" || e.Name.LocalName == "DataTemplate"))
               && typeof(ResourceDictionary).IsAssignableFrom(ElementType(e, context)) && e.Attribute(XName.Get("Key", X2009)) == null;

        static bool Assignable(Type type, object value)
            => type == null || value == null || type.IsInstanceOfType(value) || value is BindingBase || Implicit(value.GetType(), type) != null
               || (value is string && !typeof(IEnumerable).IsAssignableFrom(type)) || (value is IConvertible && (type.IsPrimitive || type.IsEnum));

        static void AddResource(ResourceDictionary dictionary, XElement element, object value, XamlContext context)
        {
            if (value == Skip) return;
            var key = (string)element.Attribute(XName.Get("Key", X2009));
            if (key != null) dictionary.Add(key, value);
            else if (value is ResourceDictionary merged) dictionary.MergedDictionaries.Add(merged);
            else if (value is Style style) dictionary.Add(style);
            else throw Error(context, element, "Resources in a ResourceDictionary need an x:Key");
        }

        static bool AddToCollection(object collection, object item)
        {
            if (collection is string || collection is ResourceDictionary) return false;
            if (collection is IList list) { list.Add(item); return true; }
            var add = collection.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>) && (item == null || i.GetGenericArguments()[0].IsInstanceOfType(item)))
                          .Select(i => i.GetMethod("Add")).FirstOrDefault()
                      ?? collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && (item == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(item)));
            if (add == null) return false;
            add.Invoke(collection, new[] { item });
            return true;
        }

        // ---- attributes ----

        static void ApplyAttribute(object value, XAttribute attribute, XElement e, XamlContext context)
        {
            var name = attribute.Name;
            // Every attribute in the x: namespaces is dropped here, so x:FactoryMethod has no
            // effect, unlike in Xamarin.Forms. x:Name, x:Key and x:TypeArguments work only because
            // Fill, AddResource and ElementType read them directly.
            if (attribute.IsNamespaceDeclaration || name.NamespaceName == X2009 || name.NamespaceName == X2006 || Ignorable(name, e)) return;
            var local = name.LocalName;
            var dot = local.LastIndexOf('.');
            if (dot < 0 && name.Namespace != XNamespace.None) return;
            Type owner = null;
            if (dot >= 0)
                owner = ResolveType(name.Namespace == XNamespace.None ? e.GetDefaultNamespace().NamespaceName : name.NamespaceName, local.Substring(0, dot), new Type[0], context, false)
                    ?? throw Error(context, attribute, $"Type {local.Substring(0, dot)} not found");
            var property = local.Substring(dot + 1);
            if (value is ResourceDictionary dictionary && property == "Source" && owner == null)
            {
                dictionary.MergedDictionaries.Add(LoadSource(attribute.Value, context, attribute));
                return;
            }
            var member = value is Setter setter && property == "Value" && owner == null ? SetterValueMember(setter) : Member(value, owner != null && !owner.IsInstanceOfType(value) ? owner : null, property);
            Deferrable(context, () => ApplyValue(member, attribute, context));
        }

        // An {x:Reference} to a name declared further down: apply again once the whole tree is built.
        static void Deferrable(XamlContext context, Action apply)
        {
            try { apply(); }
            catch (DeferException) when (context.CanDefer)
            {
                var stack = context.Stack.ToList();
                context.Deferred.Add(() =>
                {
                    var saved = context.Stack;
                    context.Stack = stack;
                    try { apply(); } finally { context.Stack = saved; }
                });
            }
        }

        static void ApplyValue(XamlMember member, XAttribute attribute, XamlContext context)
        {
            try
            {
                if (member.Event != null) { WireEvent(member, attribute, context); return; }
                if (!member.Found)
                {
                    if (FindHandler(context.Root, attribute.Value) != null)
                        throw Error(context, attribute, $"{member.Target.GetType().Name} has no event {member.Name} for handler {attribute.Value}");
                    return;
                }
                var raw = attribute.Value;
                if (raw.StartsWith("{}", StringComparison.Ordinal)) { Assign(member, raw.Substring(2), true, context, attribute); return; }
                if (!raw.StartsWith("{", StringComparison.Ordinal)) { Assign(member, raw, true, context, attribute); return; }
                var result = Evaluate(ParseMarkup(raw, context, attribute), attribute.Parent, context, member, attribute);
                if (result != NoValue) Assign(member, result, result is string, context, attribute);
            }
            catch (DeferException) { throw; }
            catch (XamlParseException) { throw; }
            catch (Exception ex) { throw Error(context, attribute, $"Setting {member.Name}: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}", ex); }
        }

        static void WireEvent(XamlMember member, XAttribute attribute, XamlContext context)
        {
            var handlerType = member.Event.EventHandlerType;
            var handler = FindHandlers(context.Root, attribute.Value).Select(m => Delegate.CreateDelegate(handlerType, context.Root, m, false)).FirstOrDefault(d => d != null)
                ?? throw Error(context, attribute, $"No method {attribute.Value} with the signature of {handlerType.Name} on {context.Root?.GetType().Name}");
            member.Event.AddEventHandler(member.Target, handler);
        }

        static MethodInfo FindHandler(object root, string name) => FindHandlers(root, name).FirstOrDefault();

        static IEnumerable<MethodInfo> FindHandlers(object root, string name)
        {
            for (var type = root?.GetType(); type != null; type = type.BaseType)
                foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.Name == name) yield return method;
        }

        // ---- members ----

        internal static XamlMember Member(object target, Type attachedOwner, string name)
        {
            var member = new XamlMember { Target = target, Name = name };
            var type = attachedOwner ?? target.GetType();
            member.Bindable = BindablePropertyOf(type, name);
            if (attachedOwner == null)
            {
                member.Property = PropertyOf(type, name);
                if (member.Property != null) member.ConverterSources.Add(member.Property);
                if (member.Bindable == null && member.Property == null) member.Event = type.GetEvent(name);
            }
            else
            {
                var methods = attachedOwner.GetMethods(BindingFlags.Public | BindingFlags.Static);
                member.AttachedGetter = methods.FirstOrDefault(m => m.Name == "Get" + name && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(target));
                member.AttachedSetter = methods.FirstOrDefault(m => m.Name == "Set" + name && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType.IsInstanceOfType(target));
                if (member.AttachedGetter != null) member.ConverterSources.Add(member.AttachedGetter);
            }
            member.Type = member.Bindable?.ReturnType ?? member.Property?.PropertyType ?? member.AttachedGetter?.ReturnType ?? member.AttachedSetter?.GetParameters().ElementAtOrDefault(1)?.ParameterType;
            return member;
        }

        static XamlMember SetterValueMember(Setter setter)
        {
            var member = new XamlMember { Target = setter, Name = "Value", Property = typeof(Setter).GetProperty("Value") };
            var bindable = setter.Property;
            member.Type = bindable?.ReturnType ?? typeof(object);
            var clr = bindable == null ? null : PropertyOf(bindable.DeclaringType, bindable.PropertyName);
            if (clr != null) member.ConverterSources.Add(clr);
            var getter = bindable?.DeclaringType.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "Get" + bindable.PropertyName && m.GetParameters().Length == 1);
            if (getter != null) member.ConverterSources.Add(getter);
            return member;
        }

        static BindableProperty BindablePropertyOf(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly) is FieldInfo field && typeof(BindableProperty).IsAssignableFrom(field.FieldType))
                    return (BindableProperty)field.GetValue(null);
            return null;
        }

        static PropertyInfo PropertyOf(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is PropertyInfo property) return property;
            return null;
        }

        static object Get(XamlMember member)
        {
            if (member.Bindable != null && member.Target is BindableObject bindable) return bindable.GetValue(member.Bindable);
            if (member.Property != null && member.Property.CanRead) return member.Property.GetValue(member.Target);
            return member.AttachedGetter?.Invoke(null, new[] { member.Target });
        }

        // Converts (strings through the member's converters) and sets.
        static void Assign(XamlMember member, object value, bool convertString, XamlContext context, XObject at)
        {
            if (convertString && value is string text) value = ConvertString(text, member.Type, member.ConverterSources, context, at);
            Set(member, value, context, at);
        }

        static void Set(XamlMember member, object value, XamlContext context, XObject at)
        {
            if (value is BindingBase binding && member.Bindable != null && member.Target is BindableObject target)
            {
                target.SetBinding(member.Bindable, binding);
                return;
            }
            if (value is string text && member.Type != null && member.Type != typeof(string) && member.Type != typeof(object) && !(member.Type.IsInstanceOfType(value)))
                value = ConvertString(text, member.Type, member.ConverterSources, context, at);
            value = Coerce(value, member.Type);
            if (member.Bindable != null && !member.Bindable.IsReadOnly && member.Target is BindableObject bindable) bindable.SetValue(member.Bindable, value);
            else if (member.Property != null && member.Property.CanWrite && member.Property.GetSetMethod() != null) member.Property.SetValue(member.Target, value);
            else if (member.AttachedSetter != null) member.AttachedSetter.Invoke(null, new[] { member.Target, value });
            else if (!(Get(member) is object collection && AddToCollection(collection, value))) throw Error(context, at, $"Property {member.Name} is read-only");
        }

        // ---- conversions ----

        static bool Convertible(Type type)
            => type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Uri) || type == typeof(Type)
               || Converter(type) != null;

        static readonly ConcurrentDictionary<MemberInfo, object> Converters = new ConcurrentDictionary<MemberInfo, object>();
        static object Converter(MemberInfo source) => Converters.GetOrAdd(source, NewConverter);
        static object NewConverter(MemberInfo source)
        {
            foreach (var data in source.GetCustomAttributesData())
            {
                if (data.AttributeType.Name != "TypeConverterAttribute" || data.ConstructorArguments.Count != 1) continue;
                var argument = data.ConstructorArguments[0].Value;
                var converterType = argument as Type ?? (argument is string name ? Type.GetType(name, false) : null);
                if (converterType != null) return Activator.CreateInstance(converterType);
            }
            return null;
        }

        internal static object ConvertString(string text, Type type, IEnumerable<MemberInfo> sources, XamlContext context, XObject at)
        {
            if (type == null || type == typeof(string) || type == typeof(object)) return text;
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null) { if (text.Length == 0) return null; type = underlying; }
            try
            {
                var converter = (sources ?? Enumerable.Empty<MemberInfo>()).Select(Converter).FirstOrDefault(c => c != null) ?? (type.Assembly == typeof(object).Assembly ? null : Converter(type));
                if (converter != null)
                    return converter.GetType().GetMethod("ConvertFromInvariantString", new[] { typeof(string) }).Invoke(converter, new object[] { text });
                if (type.IsEnum) return Enum.Parse(type, text.Replace('|', ','), true);
                if (type == typeof(Type)) return TypeFromName(text, at as XElement ?? at?.Parent, context);
                if (type == typeof(BindableProperty)) return BindablePropertyFromName(text, at as XElement ?? at?.Parent, context);
                if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
                if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
                if (type == typeof(bool)) return bool.Parse(text);
                if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                var @implicit = Implicit(typeof(string), type);
                if (@implicit != null) return @implicit.Invoke(null, new object[] { text });
            }
            catch (XamlParseException) { throw; }
            catch (Exception ex) { throw Error(context, at, $"Cannot convert \"{text}\" into {type.FullName}: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}", ex); }
            throw Error(context, at, $"Cannot convert \"{text}\" into {type.FullName}");
        }

        static MethodInfo Implicit(Type from, Type to)
            => to.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(from.GetMethods(BindingFlags.Public | BindingFlags.Static))
                 .FirstOrDefault(m => m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        static object Coerce(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            var @implicit = Implicit(value.GetType(), target);
            if (@implicit != null) return @implicit.Invoke(null, new[] { value });
            if (value is IConvertible && (target.IsPrimitive || target == typeof(decimal))) return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            if (target.IsEnum && value is IConvertible) return Enum.ToObject(target, value);
            return value;
        }

        // Used by OnPlatformExtension: a platform value converted to the property it is given to.
        internal static object ConvertForTarget(object value, XamlServiceProvider provider, BindableProperty bindable)
        {
            var member = provider?.Member;
            var type = member?.Type ?? bindable?.ReturnType;
            if (value is string text && type != null)
                return ConvertString(text, type, member?.ConverterSources, new XamlContext { File = "OnPlatform" }, null);
            return Coerce(value, type);
        }

        static BindableProperty BindablePropertyFromName(string text, XElement at, XamlContext context)
        {
            var dot = text.LastIndexOf('.');
            Type owner;
            if (dot >= 0) owner = TypeFromName(text.Substring(0, dot), at, context);
            else owner = context.Stack.AsEnumerable().Reverse().Select(o => PropertyOf(o.GetType(), "TargetType")?.GetValue(o) as Type).FirstOrDefault(t => t != null)
                ?? throw Error(context, at, $"No TargetType for property {text}");
            return BindablePropertyOf(owner, text.Substring(dot + 1));
        }

        static bool SetterProperty(Setter setter, XElement e, XamlContext context)
        {
            var attribute = e.Attribute("Property");
            if (attribute == null) return true;
            setter.Property = BindablePropertyFromName(attribute.Value, e, context);
            return setter.Property != null;
        }

        // ---- types ----

        static Type TypeFromName(string qualified, XElement at, XamlContext context)
        {
            var colon = qualified.IndexOf(':');
            var ns = colon < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(qualified.Substring(0, colon));
            if (ns == null) throw Error(context, at, $"Undeclared xmlns prefix in {qualified}");
            return ResolveType(ns.NamespaceName, qualified.Substring(colon + 1), new Type[0], context, false)
                ?? throw Error(context, at, $"Type {qualified} not found");
        }

        static Type ResolveType(string xmlns, string name, Type[] typeArguments, XamlContext context, bool extension)
        {
            if ((xmlns == X2009 || xmlns == X2006) && XTypes.TryGetValue(name, out var builtin)) return builtin;
            var key = xmlns + "|" + name + "|" + extension + "|" + context.Assembly?.FullName + "|" + string.Join(",", typeArguments.Select(t => t.AssemblyQualifiedName));
            if (Types.TryGetValue(key, out var cached)) return cached;
            var preferred = new List<Assembly>();
            string[] namespaces;
            if (UriNamespaces.TryGetValue(xmlns, out var mapped))
            {
                namespaces = mapped;
                if (xmlns == Forms) { preferred.Add(typeof(BindableObject).Assembly); preferred.Add(typeof(XamlLoader).Assembly); }
            }
            else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
            {
                var parts = xmlns.Substring(xmlns.IndexOf(':') + 1).Split(';');
                namespaces = new[] { parts[0].Trim() };
                var assemblyName = parts.Skip(1).Select(p => p.Trim()).Where(p => p.StartsWith("assembly=", StringComparison.Ordinal)).Select(p => p.Substring(9)).FirstOrDefault();
                var named = assemblyName == null ? context.Assembly : TryLoad(assemblyName);
                if (named != null) preferred.Add(named);
            }
            else return null;
            var arity = typeArguments.Length > 0 ? "`" + typeArguments.Length : "";
            var names = extension ? new[] { name + "Extension", name } : new[] { name, name + "Extension" };
            var candidates = (from n in names from ns in namespaces select ns + "." + n + arity).ToList();
            var type = Search(candidates, preferred);
            if (type == null && context.Assembly != null)
            {
                LoadReferences(context.Assembly);
                type = Search(candidates, AppDomain.CurrentDomain.GetAssemblies());
            }
            if (type != null && typeArguments.Length > 0) type = type.MakeGenericType(typeArguments);
            if (type != null) Types[key] = type;
            return type;
        }

        static Type Search(List<string> candidates, IEnumerable<Assembly> preferred)
        {
            foreach (var candidate in candidates)
                foreach (var assembly in preferred.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => !a.IsDynamic))
                {
                    var type = assembly.GetType(candidate, false);
                    if (type != null) return type;
                }
            return null;
        }

        static Assembly TryLoad(string name)
        {
            try { return Assembly.Load(new AssemblyName(name)); } catch (Exception) { return null; }
        }

        static void LoadReferences(Assembly assembly)
        {
            lock (ReferencesLoaded) { if (!ReferencesLoaded.Add(assembly)) return; }
            foreach (var reference in assembly.GetReferencedAssemblies()) TryLoad(reference.FullName);
        }

        internal static string ContentProperty(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var data in t.GetCustomAttributesData())
                    if (data.AttributeType.Name == "ContentPropertyAttribute" && data.ConstructorArguments.Count == 1) return data.ConstructorArguments[0].Value as string;
            return null;
        }

        // ---- resources ----

        static object FindResource(string key, XamlContext context)
        {
            foreach (var holder in context.Stack.AsEnumerable().Reverse())
            {
                var dictionary = holder as ResourceDictionary ?? (holder is IResourcesProvider provider && provider.IsResourcesCreated ? provider.Resources : null);
                if (dictionary != null && dictionary.TryGetValue(key, out var value)) return value;
            }
            if (Application.Current?.Resources is ResourceDictionary application && application.TryGetValue(key, out var found)) return found;
            return NoValue;
        }

        // <ResourceDictionary Source="/Styles/Colors.xaml[;assembly=X]"/>: the embedded XAML whose resource name ends with that path.
        static ResourceDictionary LoadSource(string source, XamlContext context, XObject at)
        {
            var parts = source.Split(';');
            var path = parts[0].Trim().TrimStart('/');
            var assemblyName = parts.Skip(1).Select(p => p.Trim()).Where(p => p.StartsWith("assembly=", StringComparison.Ordinal)).Select(p => p.Substring(9)).FirstOrDefault();
            var assembly = assemblyName == null ? context.Assembly : TryLoad(assemblyName) ?? throw Error(context, at, $"Assembly {assemblyName} not found");
            var prefix = assembly.GetName().Name + ".";
            var resources = assembly.GetManifestResourceNames();
            // Any manifest resource whose name ends in the path matches, and the ordinal-first of
            // them wins. Xamarin.Forms resolves a relative Source against the location of the
            // including XAML file and needs that exact resource.
            var resourceId = resources.FirstOrDefault(r => r == prefix + path) ?? resources.Where(r => r.EndsWith("/" + path, StringComparison.Ordinal) || r.EndsWith("." + path, StringComparison.Ordinal)).OrderBy(r => r, StringComparer.Ordinal).FirstOrDefault()
                ?? throw Error(context, at, $"ResourceDictionary source {source} not found in {assembly.GetName().Name}");
            var key = assembly.FullName + "|" + resourceId;
            if (SourceDictionaries.TryGetValue(key, out var loaded)) return loaded;
            var type = assembly.GetCustomAttributes<XamlResourceIdAttribute>().Where(a => a.ResourceId == resourceId).Select(a => a.Type).FirstOrDefault();
            ResourceDictionary dictionary;
            if (type != null && typeof(ResourceDictionary).IsAssignableFrom(type))
            {
                try { dictionary = (ResourceDictionary)Activator.CreateInstance(type); }
                catch (TargetInvocationException ex) { throw ex.InnerException is XamlParseException ? ex.InnerException : Error(context, at, $"Creating {type.FullName}: {ex.InnerException?.Message}", ex.InnerException); }
            }
            else Load(dictionary = new ResourceDictionary(), assembly, resourceId);
            return SourceDictionaries.GetOrAdd(key, dictionary);
        }

        // ---- OnPlatform and DataTemplate ----

        static object BuildOnPlatform(XElement e, XamlContext context, XamlMember target)
        {
            var args = (string)e.Attribute(XName.Get("TypeArguments", X2009));
            var type = args != null ? TypeFromName(args.Trim(), e, context) : target?.Type ?? typeof(object);
            var sources = target != null && target.Type == type ? target.ConverterSources : null;
            var platform = Device.RuntimePlatform;
            object raw = string.IsNullOrEmpty(platform) ? null : e.Attribute(platform);
            if (raw == null)
                foreach (var on in e.Elements(XName.Get("On", Forms)))
                {
                    var platforms = ((string)on.Attribute("Platform") ?? "").Split(',').Select(p => p.Trim());
                    if (!platforms.Contains(platform)) continue;
                    raw = on.Attribute("Value") ?? (object)on.Elements().Select(c => IsPropertyElement(c) ? c.Elements().FirstOrDefault() : c).FirstOrDefault(c => c != null);
                    break;
                }
            if (raw == null) raw = e.Attribute("Default");
            object value;
            if (raw is XAttribute attribute)
            {
                var text = attribute.Value;
                value = text.StartsWith("{", StringComparison.Ordinal) && !text.StartsWith("{}", StringComparison.Ordinal)
                    ? Evaluate(ParseMarkup(text, context, attribute), attribute.Parent, context, target, attribute)
                    : text.StartsWith("{}", StringComparison.Ordinal) ? text.Substring(2) : text;
                if (value == NoValue) value = null;
                if (value is string s) value = ConvertString(s, type, sources, context, attribute);
            }
            else if (raw is XElement element) value = Build(element, context, target);
            else value = type.IsValueType ? Activator.CreateInstance(type) : null;
            return Coerce(value, type);
        }

        static object BuildDataTemplate(XElement e, XamlContext context)
        {
            var content = e.Elements().Where(c => !IsPropertyElement(c) && !Ignorable(c.Name, c)).ToList();
            if (content.Count == 0) return new DataTemplate();
            if (content.Count != 1) throw Error(context, e, "A DataTemplate has one content element");
            var child = content[0];
            var stack = context.Stack.ToList();
            return new DataTemplate(() =>
            {
                var template = new XamlContext { Assembly = context.Assembly, File = context.File, Root = context.Root, Outer = context, Stack = new List<object>(stack) };
                var value = Build(child, template, null);
                if (value is BindableObject bindable && NameScope.GetNameScope(bindable) == null) NameScope.SetNameScope(bindable, template.Scope);
                RunDeferred(template);
                return value;
            });
        }

        // ---- markup extensions ----

        static MarkupNode ParseMarkup(string text, XamlContext context, XObject at)
        {
            var position = 0;
            var node = ParseNode(text, ref position, context, at);
            if (text.Substring(position).Trim().Length > 0) throw Error(context, at, $"Unexpected text after markup extension: {text}");
            return node;
        }

        static MarkupNode ParseNode(string text, ref int i, XamlContext context, XObject at)
        {
            SkipSpaces(text, ref i);
            if (i >= text.Length || text[i] != '{') throw Error(context, at, $"Markup extension expected: {text}");
            i++;
            SkipSpaces(text, ref i);
            var start = i;
            while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '}' && text[i] != ',') i++;
            var node = new MarkupNode { Name = text.Substring(start, i - start) };
            var first = true;
            while (true)
            {
                SkipSpaces(text, ref i);
                if (i >= text.Length) throw Error(context, at, $"Unterminated markup extension: {text}");
                if (text[i] == '}') { i++; return node; }
                if (text[i] == ',') { i++; SkipSpaces(text, ref i); }
                string key = null;
                var save = i;
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.' || text[i] == ':')) i++;
                var word = text.Substring(save, i - save);
                SkipSpaces(text, ref i);
                if (i < text.Length && text[i] == '=' && word.Length > 0) { key = word; i++; SkipSpaces(text, ref i); }
                else i = save;
                var value = ParseValue(text, ref i, context, at);
                if (key == null) { if (!first && node.Positional != null) throw Error(context, at, $"Only one positional argument allowed: {text}"); node.Positional = value; }
                else node.Named.Add(new KeyValuePair<string, object>(key, value));
                first = false;
            }
        }

        static object ParseValue(string text, ref int i, XamlContext context, XObject at)
        {
            if (i < text.Length && text[i] == '{') return ParseNode(text, ref i, context, at);
            if (i < text.Length && (text[i] == '\'' || text[i] == '"'))
            {
                var quote = text[i++];
                var quoted = new System.Text.StringBuilder();
                while (i < text.Length && text[i] != quote) { if (text[i] == '\\' && i + 1 < text.Length) i++; quoted.Append(text[i++]); }
                i++;
                return quoted.ToString();
            }
            var value = new System.Text.StringBuilder();
            var depth = 0;
            while (i < text.Length && (depth > 0 || (text[i] != ',' && text[i] != '}')))
            {
                if (text[i] == '\\' && i + 1 < text.Length) i++;
                else if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
                value.Append(text[i++]);
            }
            return value.ToString().Trim();
        }

        static void SkipSpaces(string text, ref int i) { while (i < text.Length && char.IsWhiteSpace(text[i])) i++; }

        static object Evaluate(MarkupNode node, XElement at, XamlContext context, XamlMember target, XObject line)
        {
            var colon = node.Name.IndexOf(':');
            var xmlns = (colon < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(node.Name.Substring(0, colon)))?.NamespaceName
                ?? throw Error(context, line, $"Undeclared xmlns prefix in {node.Name}");
            var name = node.Name.Substring(colon + 1);
            string Argument(string key) => Value(node.Get(key) ?? node.Positional, at, context, line) as string;
            if (xmlns == X2009 || xmlns == X2006 || xmlns == Forms)
                switch (name)
                {
                    case "Null": return null;
                    case "Type": return TypeFromName(Argument("TypeName"), at, context);
                    case "Static": return StaticMember(Argument("Member"), at, context, line);
                    case "Reference": return Reference(Argument("Name"), context, line);
                    case "StaticResource":
                        var key = Argument("Key");
                        var resource = FindResource(key, context);
                        if (resource == NoValue) throw Error(context, line, $"StaticResource not found for key {key}");
                        return resource;
                    case "DynamicResource":
                        var dynamicKey = Argument("Key");
                        var found = FindResource(dynamicKey, context);
                        if (target?.Bindable != null && target.Target is Element element)
                        {
                            if (found != NoValue) Set(target, found, context, line);
                            element.SetDynamicResource(target.Bindable, dynamicKey);
                            return NoValue;
                        }
                        return found;
                    case "Binding": return Binding(node, at, context, line);
                }
            var type = ResolveType(xmlns, name, new Type[0], context, true) ?? throw Error(context, line, $"Markup extension {node.Name} not found");
            var extension = Activator.CreateInstance(type);
            if (node.Positional != null)
                Assign(Member(extension, null, ContentProperty(type) ?? throw Error(context, line, $"{type.Name} takes no positional argument")), Value(node.Positional, at, context, line), true, context, line);
            foreach (var pair in node.Named) Assign(Member(extension, null, pair.Key), Value(pair.Value, at, context, line), true, context, line);
            if (extension is IMarkupExtension markup) return markup.ProvideValue(new XamlServiceProvider(target, context.Root));
            throw Error(context, line, $"{type.FullName} is not a markup extension");
        }

        static object Value(object parsed, XElement at, XamlContext context, XObject line)
            => parsed is MarkupNode nested ? Evaluate(nested, at, context, null, line) : parsed;

        static object Binding(MarkupNode node, XElement at, XamlContext context, XObject line)
        {
            var path = Value(node.Positional ?? node.Get("Path"), at, context, line) as string;
            var binding = new Binding(string.IsNullOrWhiteSpace(path) ? "." : path);
            foreach (var pair in node.Named.Where(p => p.Key != "Path"))
            {
                var member = Member(binding, null, pair.Key);
                if (!member.Found) throw Error(context, line, $"Binding has no property {pair.Key}");
                Assign(member, Value(pair.Value, at, context, line), true, context, line);
            }
            return binding;
        }

        static object StaticMember(string text, XElement at, XamlContext context, XObject line)
        {
            var dot = text?.LastIndexOf('.') ?? -1;
            if (dot < 0) throw Error(context, line, $"x:Static needs Type.Member: {text}");
            var type = TypeFromName(text.Substring(0, dot), at, context);
            var name = text.Substring(dot + 1);
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null) return field.GetValue(null);
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (property != null) return property.GetValue(null);
            }
            throw Error(context, line, $"x:Static member {text} not found");
        }

        static object Reference(string name, XamlContext context, XObject line)
        {
            for (var scope = context; scope != null; scope = scope.Outer)
                if (scope.Names.TryGetValue(name ?? "", out var value)) return value;
            if (context.CanDefer) throw new DeferException();
            throw Error(context, line, $"x:Reference: no element named {name}");
        }
    }
}
