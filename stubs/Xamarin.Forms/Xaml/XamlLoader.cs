// Stand-in for Xamarin.Forms.Xaml: loads a class's XAML (an embedded resource with its x:Class) at run
// time. It maps xmlns to CLR namespaces (the Forms and MAUI xmlns to this stand-in), sets attributes by
// the property's type, fills property elements and content properties, attached properties,
// {StaticResource} and {Binding}, x:Name into the root's name scope (not inside DataTemplates), x:Key
// resources, styles, ResourceDictionary Source, and wires events to the root object's methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// This option is stored but not read by the loader below, which always parses XAML at run
        /// time. In Xamarin.Forms, Compile has XamlC compile the page at build time.
        /// </summary>
        public XamlCompilationOptions XamlCompilationOptions { get; set; }

        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        static readonly Dictionary<Assembly, Dictionary<string, string>> resourcesByClass = new Dictionary<Assembly, Dictionary<string, string>>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            Dictionary<string, string> byClass;
            lock (resourcesByClass)
                if (!resourcesByClass.TryGetValue(callingType.Assembly, out byClass))
                    resourcesByClass[callingType.Assembly] = byClass = callingType.Assembly.GetManifestResourceNames()
                        .Where(n => n.EndsWith(".xaml"))
                        .Select(n => (n, cls: (string)Read(callingType.Assembly, n).Root.Attribute(XamlLoader.X + "Class")))
                        .Where(p => p.cls != null).ToDictionary(p => p.cls, p => p.n);
            if (!byClass.TryGetValue(callingType.FullName, out var resource))
                throw new XamlParseException("No XAML for " + callingType.FullName);
            new XamlLoader(view, callingType.Assembly, resource).Load(Read(callingType.Assembly, resource).Root);
            return view;
        }

        internal static XDocument Read(Assembly assembly, string resource)
        {
            using (var stream = assembly.GetManifestResourceStream(resource))
                return XDocument.Load(stream);
        }
    }

    sealed class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly string[] FormsNamespaces = { "http://xamarin.com/schemas/2014/forms", "http://schemas.microsoft.com/dotnet/2021/maui" };

        readonly object root;
        readonly Assembly assembly;
        readonly string resource;
        readonly NameScope scope;
        readonly List<object> ancestors;
        readonly bool inTemplate;

        public XamlLoader(object root, Assembly assembly, string resource)
            : this(root, assembly, resource, new NameScope(), new List<object>(), false)
        {
            if (root is BindableObject bindable) NameScope.SetNameScope(bindable, scope);
        }

        XamlLoader(object root, Assembly assembly, string resource, NameScope scope, List<object> ancestors, bool inTemplate)
        {
            this.root = root;
            this.assembly = assembly;
            this.resource = resource;
            this.scope = scope;
            this.ancestors = ancestors;
            this.inTemplate = inTemplate;
        }

        public void Load(XElement element) => Fill(root, element);

        object Create(XElement element, Type styleTarget)
        {
            var type = ResolveType(element.Name);
            if (type == typeof(Color)) return Color.Parse(element.Value.Trim());
            if (type == typeof(Style))
            {
                // Only TargetType is read, and each child element becomes a setter. BasedOn, which
                // Xamarin.Forms supports, is ignored here.
                var style = new Style(ResolveType(XName.Get((string)element.Attribute("TargetType"), element.GetDefaultNamespace().NamespaceName)));
                foreach (var child in element.Elements()) style.Setters.Add((Setter)Create(child, style.TargetType));
                return style;
            }
            if (type == typeof(Setter))
            {
                var property = TypeConversion.Property(styleTarget, (string)element.Attribute("Property"));
                return new Setter
                {
                    Property = BindableProperty.Create(property.Name, property.PropertyType, styleTarget),
                    Value = TypeConversion.Convert((string)element.Attribute("Value"), property.PropertyType)
                };
            }
            if (type == typeof(DataTemplate))
            {
                var content = element.Elements().Single();
                var loader = new XamlLoader(root, assembly, resource, scope, ancestors.ToList(), true);
                return new DataTemplate(() => loader.Create(content, null));
            }
            var obj = Activator.CreateInstance(type);
            Fill(obj, element);
            return obj;
        }

        void Fill(object obj, XElement element)
        {
            ancestors.Add(obj);
            var type = obj.GetType();
            foreach (var attribute in element.Attributes().OrderBy(a => a.Name.LocalName != "Style"))
            {
                var name = attribute.Name;
                if (attribute.IsNamespaceDeclaration || name.Namespace == X && name.LocalName != "Name" || name.NamespaceName.Contains("markup-compatibility") || name.NamespaceName.EndsWith("/design"))
                    continue;
                if (name.Namespace == X)
                {
                    if (!inTemplate) scope.RegisterName(attribute.Value, obj);
                    if (obj is Element named) named.StyleId = attribute.Value;
                }
                else if (name.LocalName.Contains('.'))
                    SetAttached(obj, element, name.LocalName, attribute.Value);
                else if (type.GetEvent(name.LocalName) is EventInfo e)
                {
                    var handler = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new XamlParseException($"No method {attribute.Value} on {root.GetType().Name} for {name.LocalName}");
                    e.AddEventHandler(obj, Delegate.CreateDelegate(e.EventHandlerType, root, handler));
                }
                else
                    SetProperty(obj, name.LocalName, attribute.Value);
            }
            foreach (var child in element.Elements())
            {
                var prefix = element.Name.LocalName + ".";
                if (child.Name.LocalName.StartsWith(prefix))
                    foreach (var value in child.Elements())
                        Assign(obj, child.Name.LocalName.Substring(prefix.Length), value);
                else if (obj is ResourceDictionary dictionary)
                    dictionary.Add((string)child.Attribute(X + "Key"), Create(child, null));
                else
                    Assign(obj, type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name
                        ?? throw new XamlParseException(type.Name + " takes no content"), child);
            }
            ancestors.RemoveAt(ancestors.Count - 1);
        }

        void Assign(object obj, string propertyName, XElement valueElement)
        {
            var property = Property(obj, propertyName);
            var value = Create(valueElement, null);
            if (property.CanWrite && property.PropertyType.IsInstanceOfType(value))
                property.SetValue(obj, value);
            else
                ((IList)property.GetValue(obj)).Add(value);
        }

        void SetProperty(object obj, string name, string text)
        {
            var property = Property(obj, name);
            if (text.StartsWith("{Binding"))
            {
                ((BindableObject)obj).SetBinding(BindableProperty.Create(name, property.PropertyType, obj.GetType()), ParseBinding(text));
                return;
            }
            if (obj is ResourceDictionary dictionary && name == nameof(ResourceDictionary.Source))
            {
                var path = Path.Combine(Path.GetDirectoryName(resource), text).Replace('\\', '/');
                new XamlLoader(dictionary, assembly, path).Fill(dictionary, Extensions.Read(assembly, path).Root);
            }
            property.SetValue(obj, Value(text, property.PropertyType));
        }

        void SetAttached(object obj, XElement element, string name, string text)
        {
            var parts = name.Split('.');
            var setter = ResolveType(XName.Get(parts[0], element.GetDefaultNamespace().NamespaceName)).GetMethod("Set" + parts[1])
                ?? throw new XamlParseException("No attached property " + name);
            setter.Invoke(null, new[] { obj, Value(text, setter.GetParameters()[1].ParameterType) });
        }

        object Value(string text, Type type)
        {
            // Only {StaticResource} is resolved here. Other markup extensions, such as
            // {DynamicResource} or {x:Static}, reach TypeConversion as plain text.
            if (!text.StartsWith("{StaticResource ")) return TypeConversion.Convert(text, type);
            var key = text.Substring(16).TrimEnd('}').Trim();
            foreach (var ancestor in Enumerable.Reverse(ancestors).Append(Application.Current))
            {
                var resources = ancestor is ResourceDictionary d ? d : ancestor is VisualElement v ? v.Resources : (ancestor as Application)?.Resources;
                if (resources != null && resources.TryGetValue(key, out var value)) return TypeConversion.Convert(value, type);
            }
            throw new XamlParseException("StaticResource not found for key " + key);
        }

        static Binding ParseBinding(string text)
        {
            var binding = new Binding();
            var body = text.Substring(8, text.Length - 9).Trim();
            foreach (var part in body.Length == 0 ? new string[0] : SplitArguments(body))
            {
                var eq = part.IndexOf('=');
                if (eq < 0) binding.Path = part;
                else if (part.Substring(0, eq).Trim() == nameof(Binding.StringFormat)) binding.StringFormat = part.Substring(eq + 1).Trim().Trim('\'');
                else binding.Path = part.Substring(eq + 1).Trim();
            }
            return binding;
        }

        static IEnumerable<string> SplitArguments(string body)
        {
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= body.Length; i++)
            {
                if (i < body.Length && body[i] == '\'') quoted = !quoted;
                if (i == body.Length || body[i] == ',' && !quoted)
                {
                    yield return body.Substring(start, i - start).Trim();
                    start = i + 1;
                }
            }
        }

        static PropertyInfo Property(object obj, string name) =>
            TypeConversion.Property(obj.GetType(), name) ?? throw new XamlParseException($"No property {name} on {obj.GetType().Name}");

        Type ResolveType(XName name)
        {
            var ns = name.NamespaceName;
            Type type;
            if (FormsNamespaces.Contains(ns))
                type = typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName);
            else
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(';');
                var owner = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : assembly;
                type = owner.GetType(parts[0] + "." + name.LocalName);
            }
            return type ?? throw new XamlParseException("Unknown type " + name);
        }
    }
}
