// Stand-in for Xamarin.Forms Core: bindable objects, bindings and the element tree, holding only what
// StockCal's code and XAML use. Bindings read plain CLR properties by reflection; a path the source
// lacks is skipped, as Forms does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    /// <summary>
    /// Bindings work by reflection only. A binding is applied when it is set and again each time a
    /// BindingContext or Parent changes, never when the source raises PropertyChanged, and nothing
    /// flows back to the source, unlike Forms' one-way and two-way bindings.
    /// </summary>
    public sealed class BindableProperty
    {
        public string PropertyName { get; }

        BindableProperty(string name) { PropertyName = name; }

        /// <summary>
        /// The return and declaring types are ignored, so there is no default value or type check,
        /// and GetValue gives null for an unset property.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType) => new BindableProperty(propertyName);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType) => new BindableProperty(propertyName);
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public string Path { get; set; }
        public IValueConverter Converter { get; set; }

        public Binding() { }

        public Binding(string path, IValueConverter converter = null, string stringFormat = null)
        {
            Path = path;
            Converter = converter;
            StringFormat = stringFormat;
        }

        internal bool TryGetValue(object source, Type targetType, out object value)
        {
            value = source;
            if (!string.IsNullOrEmpty(Path) && Path != ".")
            {
                foreach (var part in Path.Split('.'))
                {
                    var property = value?.GetType().GetProperty(part);
                    if (property == null) return false;
                    value = property.GetValue(value);
                }
            }
            if (Converter != null) value = Converter.Convert(value, targetType, null, CultureInfo.CurrentCulture);
            if (StringFormat != null) value = string.Format(StringFormat, value);
            return true;
        }
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly List<KeyValuePair<BindableProperty, BindingBase>> bindings = new List<KeyValuePair<BindableProperty, BindingBase>>();
        object bindingContext;
        bool hasOwnContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => hasOwnContext ? bindingContext : (this as Element)?.Parent?.BindingContext;
            set
            {
                bindingContext = value;
                hasOwnContext = true;
                BindingContextChanged();
            }
        }

        public object GetValue(BindableProperty property) => values.TryGetValue(property, out var value) ? value : null;

        /// <summary>
        /// Raises PropertyChanged on every call, even when the value is unchanged, whereas Forms
        /// raises it only on a change.
        /// </summary>
        public void SetValue(BindableProperty property, object value)
        {
            values[property] = value;
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            // A second binding on the same property is added rather than swapped in, and both are
            // applied in order; Forms replaces the old one.
            bindings.Add(new KeyValuePair<BindableProperty, BindingBase>(targetProperty, binding));
            Apply(targetProperty, binding);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        internal void BindingContextChanged()
        {
            foreach (var binding in bindings) Apply(binding.Key, binding.Value);
            if (this is Element element)
                foreach (var child in element.LogicalChildren.Where(c => !c.hasOwnContext))
                    child.BindingContextChanged();
        }

        void Apply(BindableProperty property, BindingBase binding)
        {
            var context = BindingContext;
            var clrProperty = TypeConversion.Property(GetType(), property.PropertyName);
            if (context == null || clrProperty == null) return;
            if (((Binding)binding).TryGetValue(context, clrProperty.PropertyType, out var value))
                clrProperty.SetValue(this, TypeConversion.Convert(value, clrProperty.PropertyType));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, IValueConverter converter = null, string stringFormat = null) =>
            self.SetBinding(targetProperty, new Binding(path, converter, stringFormat));
    }

    public class Element : BindableObject
    {
        Element parent;

        public Element Parent
        {
            get => parent;
            set
            {
                parent = value;
                BindingContextChanged();
            }
        }

        public string StyleId { get; set; }

        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var scope = Internals.NameScope.GetNameScope(e);
                if (scope != null) return scope.FindByName(name);
            }
            return null;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    /// <summary>A list of child elements that sets and clears their Parent.</summary>
    public class ElementCollection<T> : System.Collections.ObjectModel.Collection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Parent = null;
            base.ClearItems();
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope));
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;

        public void RegisterName(string name, object scopedElement) => names[name] = scopedElement;

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);

        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);
    }
}
