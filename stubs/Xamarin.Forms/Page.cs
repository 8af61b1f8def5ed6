// Stand-in for Xamarin.Forms Core: pages, navigation, the application, resources, styles, templates,
// Device and DependencyService. Alerts and action sheets wait in Internals.Dialogs for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        public string Title { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();

        protected virtual void OnAppearing() { }

        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing() => OnAppearing();

        /// <summary>The host's back button: true when the page handled it.</summary>
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public Task DisplayAlert(string title, string message, string cancel) =>
            Dialogs.Show(title, message, cancel);

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) =>
            Dialogs.Show(title, null, buttons.Concat(new[] { destruction, cancel }).Where(b => b != null).ToArray());
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            // Setting null here throws, because Parent is set with no null check. Xamarin.Forms
            // accepts null content.
            set
            {
                content = value;
                content.Parent = this;
            }
        }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task<Page> PopModalAsync();
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root) { PushAsync(root); }

        public Page CurrentPage => stack.Last();
        public IReadOnlyList<Page> NavigationStack => stack;
        public override IEnumerable<Element> LogicalChildren => stack;

        public Task<Page> PopAsync() => Task.FromResult(stack.Count > 1 ? Pop() : null);

        /// <summary>StockCal pushes no modal page, so there is none to pop.</summary>
        public Task<Page> PopModalAsync() => Task.FromResult<Page>(null);

        public Task PushAsync(Page page)
        {
            page.Parent = this;
            stack.Add(page);
            if (Parent != null) page.SendAppearing();
            return Task.CompletedTask;
        }

        Page Pop()
        {
            var page = stack.Last();
            stack.Remove(page);
            page.Parent = null;
            CurrentPage.SendAppearing();
            return page;
        }
    }

    public class ToolbarItem : Element
    {
        public string Text { get; set; }
        public ImageSource IconImageSource { get; set; }
        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }

        public event EventHandler Clicked;

        /// <summary>The host's tap on the item.</summary>
        public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Application : Element
    {
        Page mainPage;
        ResourceDictionary resources;

        public static Application Current { get; set; }

        public Application() { Current = this; }

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set => resources = value;
        }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage = value;
                mainPage.Parent = this;
                (mainPage as NavigationPage)?.CurrentPage.SendAppearing();
            }
        }

        public override IEnumerable<Element> LogicalChildren => mainPage == null ? Enumerable.Empty<Element>() : new Element[] { mainPage };
    }

    public class ResourceDictionary
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string Source { get; set; }
        public IList<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public void Add(string key, object value) => values.Add(key, value);

        public bool TryGetValue(string key, out object value)
        {
            if (values.TryGetValue(key, out value)) return true;
            foreach (var merged in MergedDictionaries)
                if (merged.TryGetValue(key, out value)) return true;
            return false;
        }

        public object this[string key] => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key);
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty(nameof(Setters))]
    public class Style
    {
        public Style(Type targetType) { TargetType = targetType; }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            // Each setter's value is written once through the CLR property that reflection finds.
            // It is not kept as a style-level value, so a property set later on the target
            // overwrites it, and the style is never taken back off. In Xamarin.Forms, a local
            // value always outranks the style's value, whatever the order.
            foreach (var setter in Setters)
                TypeConversion.Property(target.GetType(), setter.Property.PropertyName).SetValue(target, setter.Value);
        }
    }

    public class DataTemplate : IDataTemplate
    {
        public DataTemplate() { }

        public DataTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }

        public Func<object> LoadTemplate { get; set; }

        public object CreateContent() => LoadTemplate();
    }

    public static class Device
    {
        /// <summary>
        /// Here this is a plain settable value that starts as Phone. In Xamarin.Forms, the platform
        /// sets it and callers can only read it.
        /// </summary>
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        /// <summary>
        /// These are fixed sizes that ignore targetElementType and the platform, and Medium falls
        /// through to 17. Xamarin.Forms asks the platform for these values.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) =>
            size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 14 : size == NamedSize.Large ? 22 : 17;
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public Type Implementor { get; }

        public DependencyAttribute(Type implementor) { Implementor = implementor; }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        /// <summary>The implementor of T that an assembly names with [assembly: Dependency], made once.</summary>
        public static T Get<T>() where T : class
        {
            if (instances.TryGetValue(typeof(T), out var instance)) return (T)instance;
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
                .Select(d => d.Implementor).FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
            return type == null ? null : (T)(instances[typeof(T)] = Activator.CreateInstance(type));
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public Type Handler { get; }
        public Type Target { get; }

        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}
