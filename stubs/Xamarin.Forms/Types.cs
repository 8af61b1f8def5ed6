// Stand-in for Xamarin.Forms Core: the value types StockCal uses (colours, sizes, brushes...) and the
// conversion from text and bound values that XAML and bindings share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public struct Color
    {
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color(double r, double g, double b, double a)
        {
            R = r; G = g; B = b; A = a;
        }

        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);

        /// <summary>
        /// Only the six- and eight-digit forms are read here, and other input throws from Substring
        /// or int.Parse. Xamarin.Forms also reads the three- and four-digit forms, and gives
        /// Color.Default for input it cannot read.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            int v(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return FromRgba(v(2), v(4), v(6), v(0));
        }

        public string ToHex()
        {
            int c(double v) => (int)Math.Round(v * 255);
            return $"#{c(A):X2}{c(R):X2}{c(G):X2}{c(B):X2}";
        }

        /// <summary>
        /// This gives the name of a matching public static field (Default included) or else the
        /// ARGB hex. Xamarin.Forms instead prints the components in the form "[Color: A=...,
        /// R=...]".
        /// </summary>
        public override string ToString()
        {
            var self = this;
            return Names.FirstOrDefault(n => n.Value.Equals(self)).Key ?? ToHex();
        }

        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color DarkGreen = FromRgb(0, 100, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color Beige = FromRgb(245, 245, 220);

        static readonly Dictionary<string, Color> Names = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(f => f.Name, f => (Color)f.GetValue(null));

        /// <summary>
        /// Only the fields declared above are known by name, so any other colour name throws
        /// KeyNotFoundException. The Xamarin.Forms colour converter knows the full named set.
        /// </summary>
        internal static Color Parse(string text) => text.StartsWith("#") ? FromHex(text) : Names[text];
    }

    public struct Thickness
    {
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }

        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
    }

    public struct Point
    {
        public double X { get; }
        public double Y { get; }

        public Point(double x, double y)
        {
            X = x; Y = y;
        }
    }

    public struct Rectangle
    {
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public Rectangle(double x, double y, double width, double height)
        {
            X = x; Y = y; Width = width; Height = height;
        }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public GridLength(double value, GridUnitType type = GridUnitType.Absolute)
        {
            Value = value; GridUnitType = type;
        }

        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }

        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment; Expands = expands;
        }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    /// <summary>
    /// These enums keep only some of the Xamarin.Forms members: FontAttributes has no Italic,
    /// NamedSize has no Default and TargetIdiom has no Desktop. XAML that names a missing member
    /// fails in Enum.Parse.
    /// </summary>
    public enum TextAlignment { Start, Center, End }
    public enum FontAttributes { None, Bold }
    public enum TextType { Text, Html }
    public enum TextTransform { Default, None }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal }
    public enum SeparatorVisibility { Default, None }
    public enum NamedSize { Micro, Small, Medium, Large }
    public enum TargetIdiom { Phone, Tablet }
    public enum ToolbarItemOrder { Default, Primary }

    public enum AbsoluteLayoutFlags { None = 0, All = 15 }

    /// <summary>
    /// Numeric is the only instance here, so XAML that names another keyboard finds no field and
    /// fails in TypeConversion. Xamarin.Forms also offers Default, Text, Email and others.
    /// </summary>
    public class Keyboard
    {
        public static readonly Keyboard Numeric = new Keyboard();
    }

    public abstract class Brush : Element { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
    }

    public class GradientStop : Element
    {
        public Color Color { get; set; }
        public float Offset { get; set; }
    }

    [ContentProperty(nameof(GradientStops))]
    public class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public List<GradientStop> GradientStops { get; } = new List<GradientStop>();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name { get; }

        public ContentPropertyAttribute(string name) { Name = name; }
    }

    /// <summary>Text and bound values to a property's type, as XAML's type converters and bindings do it.</summary>
    static class TypeConversion
    {
        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            var text = value.ToString().Trim();
            if (type == typeof(Color)) return Color.Parse(text);
            if (type == typeof(double) && Enum.TryParse(text, out NamedSize size)) return Device.GetNamedSize(size, typeof(Label));
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Thickness))
            {
                var d = Doubles(text);
                return d.Length == 1 ? new Thickness(d[0]) : d.Length == 2 ? new Thickness(d[0], d[1]) : new Thickness(d[0], d[1], d[2], d[3]);
            }
            if (type == typeof(Point)) { var d = Doubles(text); return new Point(d[0], d[1]); }
            if (type == typeof(Rectangle)) { var d = Doubles(text); return new Rectangle(d[0], d[1], d[2], d[3]); }
            if (type == typeof(GridLength))
            {
                if (text.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
                if (text.EndsWith("*")) return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture));
            }
            // Every text becomes a file source here. The Xamarin.Forms converter makes a URI
            // source when the text is an absolute URI.
            if (type == typeof(ImageSource)) return ImageSource.FromFile(text);
            if (type == typeof(LayoutOptions) || type == typeof(Keyboard))
                return type.GetField(text).GetValue(null);
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        /// <summary>The most derived public property of that name (a "new" one hides its base's).</summary>
        internal static PropertyInfo Property(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
                if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is PropertyInfo property)
                    return property;
            return null;
        }

        static double[] Doubles(string text) => text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }
}
