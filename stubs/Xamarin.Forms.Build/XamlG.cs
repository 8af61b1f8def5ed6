// Stand-in for Xamarin.Forms' XamlG build step: for every .xaml with x:Class it writes the partial
// class's x:Name fields (names inside DataTemplates excepted) and InitializeComponent(), which loads
// the XAML at run time through Xamarin.Forms.Xaml.Extensions.LoadFromXaml.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace Xamarin.Forms.Build
{
    /// <summary>
    /// Runs as a Roslyn incremental generator over .xaml additional files. Generate skips files
    /// without x:Class, and Collect walks the tree depth-first, so fields appear in document order.
    /// </summary>
    [Generator]
    public class XamlG : IIncrementalGenerator
    {
        const string XamlNs = "http://schemas.microsoft.com/winfx/2009/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(f => f.Path.EndsWith(".xaml"))
                .Select((f, ct) => Generate(f.GetText(ct)?.ToString()))
                .Where(s => s != null).Select((s, ct) => s.Value);
            context.RegisterSourceOutput(files, (spc, s) => spc.AddSource(s.Item1 + ".xaml.g.cs", s.Item2));
        }

        static (string, string)? Generate(string text)
        {
            if (text == null) return null;
            var root = XDocument.Parse(text).Root;
            var cls = (string)root.Attribute(XName.Get("Class", XamlNs));
            if (cls == null) return null;
            int dot = cls.LastIndexOf('.');
            var fields = new List<(string type, string name)>();
            Collect(root, fields);
            var sb = new StringBuilder();
            sb.Append("namespace ").Append(cls.Substring(0, dot)).Append("\n{\n    partial class ").Append(cls.Substring(dot + 1)).Append("\n    {\n");
            // Fields are always private; x:FieldModifier, which Forms honours, is ignored here.
            foreach (var f in fields)
                sb.Append("        private ").Append(f.type).Append(' ').Append(f.name).Append(";\n");
            sb.Append("        private void InitializeComponent()\n        {\n");
            sb.Append("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(").Append(cls.Substring(dot + 1)).Append("));\n");
            foreach (var f in fields)
                sb.Append("            ").Append(f.name).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<").Append(f.type).Append(">(this, \"").Append(f.name).Append("\");\n");
            sb.Append("        }\n    }\n}\n");
            return (cls, sb.ToString());
        }

        static void Collect(XElement e, List<(string, string)> fields)
        {
            if (e.Name.LocalName == "DataTemplate") return;
            var name = (string)e.Attribute(XName.Get("Name", XamlNs));
            if (name != null) fields.Add((TypeName(e.Name), name));
            foreach (var c in e.Elements()) Collect(c, fields);
        }

        static string TypeName(XName name)
        {
            var ns = name.NamespaceName;
            if (ns.StartsWith("clr-namespace:"))
                ns = ns.Substring(14).Split(';')[0];
            else
                ns = "Xamarin.Forms";
            return "global::" + ns + "." + name.LocalName;
        }
    }
}
