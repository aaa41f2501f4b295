// Stand-in for Xamarin.Forms's XamlG build step (Xamarin.Forms.Build.Tasks): generates each XAML-backed partial class's base, x:Name fields and InitializeComponent.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace Xamarin.Forms.Xaml.Generator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";

        static readonly DiagnosticDescriptor DuplicateClass = new DiagnosticDescriptor("XG0001", "Duplicate x:Class", "'{0}' is also the x:Class of '{1}'; only the first file gets generated code", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor BaseMismatch = new DiagnosticDescriptor("XG0002", "Base class differs", "'{0}' derives from '{1}' in C# but its XAML root is '{2}'; no base class generated", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor("XG0003", "Invalid XAML", "'{0}' could not be read: {1}", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor DuplicateName = new DiagnosticDescriptor("XG0004", "Duplicate x:Name", "x:Name '{0}' appears more than once in the name scope of '{1}'", "XamlG", DiagnosticSeverity.Warning, true);

        sealed class NamedElement
        {
            public string Name, Modifier, Namespace, LocalName, TypeArguments; public int Line, Column;
            public IDictionary<string, string> Prefixes;
        }

        sealed class XamlFile
        {
            public string Path, ResourceName, Error, ClassName, RootNamespace, RootName, RootTypeArguments; public int ErrorLine;
            public IDictionary<string, string> RootPrefixes;
            public List<NamedElement> Names = new List<NamedElement>();
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Combine(context.AnalyzerConfigOptionsProvider)
                .Select((pair, ct) =>
                {
                    pair.Right.GetOptions(pair.Left).TryGetValue("build_metadata.AdditionalFiles.ResourceName", out var resourceName);
                    return Parse(pair.Left.Path, resourceName, pair.Left.GetText(ct)?.ToString() ?? "");
                });
            context.RegisterSourceOutput(files.Collect().Combine(context.CompilationProvider), (spc, input) => Generate(spc, input.Left, input.Right));
        }

        static XamlFile Parse(string path, string resourceName, string text)
        {
            var file = new XamlFile { Path = path, ResourceName = string.IsNullOrEmpty(resourceName) ? System.IO.Path.GetFileName(path) : resourceName };
            XDocument doc;
            try { doc = XDocument.Parse(text, LoadOptions.SetLineInfo); }
            catch (XmlException e) { file.Error = e.Message; file.ErrorLine = e.LineNumber; return file; }
            var root = doc.Root;
            file.ClassName = (string)root.Attribute(XName.Get("Class", X2009));
            file.RootNamespace = root.Name.NamespaceName; file.RootName = root.Name.LocalName;
            file.RootTypeArguments = (string)root.Attribute(XName.Get("TypeArguments", X2009));
            file.RootPrefixes = Prefixes(root);
            Collect(root, file.Names);
            return file;
        }

        static IDictionary<string, string> Prefixes(XElement element)
        {
            var map = new Dictionary<string, string>();
            for (var e = element; e != null; e = e.Parent)
                foreach (var a in e.Attributes().Where(a => a.IsNamespaceDeclaration))
                {
                    var prefix = a.Name.Namespace == XNamespace.None ? "" : a.Name.LocalName;
                    if (!map.ContainsKey(prefix)) map[prefix] = a.Value;
                }
            return map;
        }

        static void Collect(XElement element, List<NamedElement> names)
        {
            var name = (string)element.Attribute(XName.Get("Name", X2009));
            if (name != null && !element.Name.LocalName.Contains("."))
            {
                var info = (IXmlLineInfo)element;
                names.Add(new NamedElement
                {
                    Name = name, Modifier = (string)element.Attribute(XName.Get("FieldModifier", X2009)),
                    Namespace = element.Name.NamespaceName, LocalName = element.Name.LocalName,
                    TypeArguments = (string)element.Attribute(XName.Get("TypeArguments", X2009)),
                    Line = info.LineNumber, Column = info.LinePosition, Prefixes = Prefixes(element)
                });
            }
            foreach (var child in element.Elements())
            {
                var local = child.Name.LocalName;
                if (child.Name.NamespaceName == Forms && (local == "DataTemplate" || local == "ControlTemplate" || local == "Style")) continue;
                Collect(child, names);
            }
        }

        static void Generate(SourceProductionContext spc, ImmutableArray<XamlFile> files, Compilation compilation)
        {
            var assemblyPrefix = compilation.AssemblyName + ".";
            var seen = new Dictionary<string, XamlFile>();
            var ids = new StringBuilder("// <auto-generated/>: XamlResourceId of every XAML file (stand-in for XamlG).\n");
            foreach (var file in files.OrderBy(f => f.ResourceName, StringComparer.Ordinal))
            {
                var relativePath = file.ResourceName.StartsWith(assemblyPrefix, StringComparison.Ordinal) ? file.ResourceName.Substring(assemblyPrefix.Length) : file.ResourceName;
                var owner = "null";
                if (file.Error != null)
                    spc.ReportDiagnostic(Diagnostic.Create(BadXaml, At(file.Path, file.ErrorLine, 1), file.Path, file.Error));
                else if (!string.IsNullOrEmpty(file.ClassName))
                {
                    if (seen.TryGetValue(file.ClassName, out var first))
                        spc.ReportDiagnostic(Diagnostic.Create(DuplicateClass, At(file.Path, 1, 1), file.ClassName, first.Path));
                    else
                    {
                        seen[file.ClassName] = file;
                        owner = "typeof(global::" + file.ClassName + ")";
                        GenerateClass(spc, file, compilation);
                    }
                }
                ids.Append("[assembly: global::Xamarin.Forms.Xaml.XamlResourceId(").Append(Literal(file.ResourceName)).Append(", ")
                   .Append(Literal(relativePath)).Append(", ").Append(owner).Append(")]\n");
            }
            spc.AddSource("XamlResourceIds.g.cs", ids.ToString());
        }

        static void GenerateClass(SourceProductionContext spc, XamlFile file, Compilation compilation)
        {
            var dot = file.ClassName.LastIndexOf('.');
            var ns = dot < 0 ? null : file.ClassName.Substring(0, dot);
            var className = file.ClassName.Substring(dot + 1);
            var existing = compilation.Assembly.GetTypeByMetadataName(file.ClassName);
            var rootType = TypeName(file.RootNamespace, file.RootName, file.RootTypeArguments, file.RootPrefixes, compilation);

            var baseClause = " : " + rootType;
            var modifier = "public ";
            if (existing != null)
            {
                modifier = "";
                var declaredBase = existing.BaseType;
                if (declaredBase != null && declaredBase.SpecialType != SpecialType.System_Object)
                {
                    baseClause = "";
                    var declared = "global::" + declaredBase.OriginalDefinition.ToDisplayString(SymbolDisplayFormat.CSharpErrorMessageFormat.WithGenericsOptions(SymbolDisplayGenericsOptions.None));
                    if (declaredBase.TypeKind != TypeKind.Error && declared != StripGenerics(rootType))
                        spc.ReportDiagnostic(Diagnostic.Create(BaseMismatch, At(file.Path, 1, 1), file.ClassName, declaredBase.ToDisplayString(), rootType));
                }
            }
            var hasInitialize = existing != null && existing.GetMembers("InitializeComponent").Any(m => m.Kind == SymbolKind.Method);

            var fields = new StringBuilder();
            var assigns = new StringBuilder();
            var names = new HashSet<string>();
            foreach (var named in file.Names)
            {
                if (!names.Add(named.Name)) { spc.ReportDiagnostic(Diagnostic.Create(DuplicateName, At(file.Path, named.Line, named.Column), named.Name, file.ClassName)); continue; }
                if (!SyntaxFacts.IsValidIdentifier(named.Name)) continue;
                var identifier = SyntaxFacts.GetKeywordKind(named.Name) != SyntaxKind.None ? "@" + named.Name : named.Name;
                var type = TypeName(named.Namespace, named.LocalName, named.TypeArguments, named.Prefixes, compilation);
                if (existing == null || existing.GetMembers(named.Name).IsEmpty)
                    fields.Append("        [global::System.CodeDom.Compiler.GeneratedCode(\"Xamarin.Forms.Build.Tasks.XamlG\", \"0.0.0.0\")]\n        ")
                          .Append(FieldModifier(named.Modifier)).Append(' ').Append(type).Append(' ').Append(identifier).Append(";\n");
                assigns.Append("            ").Append(identifier).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<").Append(type).Append(">(this, ").Append(Literal(named.Name)).Append(");\n");
            }

            var code = new StringBuilder("// <auto-generated/>: generated from ").Append(file.ResourceName).Append(" (stand-in for XamlG).\n");
            if (ns != null) code.Append("namespace ").Append(ns).Append("\n{\n");
            code.Append("    ").Append(modifier).Append("partial class ").Append(className).Append(baseClause).Append("\n    {\n").Append(fields);
            if (!hasInitialize)
                code.Append("        [global::System.CodeDom.Compiler.GeneratedCode(\"Xamarin.Forms.Build.Tasks.XamlG\", \"0.0.0.0\")]\n")
                    .Append("        private void InitializeComponent()\n        {\n")
                    .Append("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::").Append(file.ClassName).Append("));\n")
                    .Append(assigns).Append("        }\n");
            code.Append("    }\n");
            if (ns != null) code.Append("}\n");
            spc.AddSource(file.ClassName + ".xaml.g.cs", code.ToString());
        }

        static string FieldModifier(string modifier)
        {
            switch ((modifier ?? "private").ToLowerInvariant())
            {
                case "public": return "public";
                case "internal": case "notpublic": case "assembly": return "internal";
                case "protected": case "family": return "protected";
                case "protected internal": case "familyorassembly": return "protected internal";
                default: return "private";
            }
        }

        static string StripGenerics(string type) { var i = type.IndexOf('<'); return i < 0 ? type : type.Substring(0, i); }

        static readonly Dictionary<string, string> XTypes = new Dictionary<string, string>
        {
            ["String"] = "string", ["Int32"] = "int", ["Int64"] = "long", ["Int16"] = "short", ["Double"] = "double", ["Single"] = "float",
            ["Boolean"] = "bool", ["Object"] = "object", ["Char"] = "char", ["Byte"] = "byte", ["Decimal"] = "decimal",
            ["TimeSpan"] = "global::System.TimeSpan", ["DateTime"] = "global::System.DateTime", ["Uri"] = "global::System.Uri", ["Array"] = "object[]",
        };

        static readonly string[] FormsNamespaces = { "Xamarin.Forms", "Xamarin.Forms.Xaml" };
        static readonly string[] PrismNamespaces = { "Prism.Mvvm", "Prism.Behaviors", "Prism.Navigation.Xaml", "Prism.Xaml", "Prism.Ioc", "Prism.Unity", "Prism.Services.Dialogs.Xaml", "Prism.Regions.Xaml" };
        static readonly string[] ToolkitNamespaces = { "Xamarin.CommunityToolkit.UI.Views", "Xamarin.CommunityToolkit.Behaviors", "Xamarin.CommunityToolkit.Converters", "Xamarin.CommunityToolkit.Effects", "Xamarin.CommunityToolkit.Extensions" };

        // Element (xmlns, local name, x:TypeArguments) → C# type syntax, preferring a candidate the compilation knows.
        static string TypeName(string xmlns, string localName, string typeArguments, IDictionary<string, string> prefixes, Compilation compilation)
        {
            var args = string.IsNullOrWhiteSpace(typeArguments) ? new string[0]
                : typeArguments.Split(',').Select(a => a.Trim()).Select(a =>
                {
                    var colon = a.IndexOf(':');
                    var prefix = colon < 0 ? "" : a.Substring(0, colon);
                    prefixes.TryGetValue(prefix, out var uri);
                    return TypeName(uri ?? Forms, colon < 0 ? a : a.Substring(colon + 1), null, prefixes, compilation);
                }).ToArray();
            if (xmlns == X2009 && XTypes.TryGetValue(localName, out var builtin)) return builtin;
            string[] namespaces;
            if (xmlns == Forms) namespaces = FormsNamespaces;
            else if (xmlns == "http://prismlibrary.com") namespaces = PrismNamespaces;
            else if (xmlns == "http://xamarin.com/schemas/2020/toolkit") namespaces = ToolkitNamespaces;
            else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal)) namespaces = new[] { xmlns.Substring(14).Split(';')[0].Trim() };
            else if (xmlns.StartsWith("using:", StringComparison.Ordinal)) namespaces = new[] { xmlns.Substring(6).Trim() };
            else namespaces = FormsNamespaces;
            var metadataSuffix = args.Length > 0 ? "`" + args.Length : "";
            var chosen = namespaces.Select(n => n + "." + localName).FirstOrDefault(n => compilation.GetTypeByMetadataName(n + metadataSuffix) != null)
                ?? namespaces.Select(n => n + "." + localName + "Extension").FirstOrDefault(n => compilation.GetTypeByMetadataName(n + metadataSuffix) != null)
                ?? namespaces[0] + "." + localName;
            return "global::" + chosen + (args.Length > 0 ? "<" + string.Join(", ", args) + ">" : "");
        }

        static string Literal(string value) => SymbolDisplay.FormatLiteral(value, true);

        static Location At(string path, int line, int column)
        {
            var position = new LinePosition(Math.Max(0, line - 1), Math.Max(0, column - 1));
            return Location.Create(path, new TextSpan(0, 0), new LinePositionSpan(position, position));
        }
    }
}
