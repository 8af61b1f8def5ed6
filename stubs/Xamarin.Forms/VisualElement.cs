// Stand-in for Xamarin.Forms Core: visual elements, views, layouts and the controls StockCal places.
// Nothing is drawn; the host reads the tree (LogicalChildren) and raises the events through the
// Send... methods, as a platform renderer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class VisualElement : Element
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
        ResourceDictionary resources;
        Style style;

        /// <summary>
        /// These are plain auto-properties, as are most of the properties on these controls. A
        /// change raises no PropertyChanged and is not linked to BackgroundColorProperty, whereas
        /// in Xamarin.Forms each one is a bindable property.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public bool InputTransparent { get; set; }
        public Color BackgroundColor { get; set; } = Color.Default;
        public Brush Background { get; set; }
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double MinimumWidthRequest { get; set; } = -1;
        public string Visual { get; set; }

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set => resources = value;
        }

        public Style Style
        {
            get => style;
            set
            {
                style = value;
                style?.Apply(this);
            }
        }

        /// <summary>
        /// This walks up to the nearest NavigationPage, itself included, and gives null when there
        /// is none. In Xamarin.Forms, every element has a navigation proxy.
        /// </summary>
        public INavigation Navigation => this as NavigationPage ?? (Parent as VisualElement)?.Navigation;

        /// <summary>
        /// This always returns true and focuses nothing. Xamarin.Forms asks the platform and
        /// reports whether focus moved.
        /// </summary>
        public bool Focus() => true;
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public interface IGestureRecognizer { }

    public class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public event EventHandler Tapped;

        /// <summary>The host's tap on the view that holds this recognizer.</summary>
        public void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : View
    {
        View content;

        public Thickness Padding { get; set; }

        public View Content
        {
            get => content;
            set
            {
                if (content != null) content.Parent = null;
                content = value;
                if (content != null) content.Parent = this;
            }
        }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class Frame : ContentView
    {
        /// <summary>
        /// These start at 0 and at default(Color) here. Xamarin.Forms starts CornerRadius at -1 and
        /// BorderColor at Color.Default.
        /// </summary>
        public float CornerRadius { get; set; }
        public Color BorderColor { get; set; }
        public Color OutlineColor { get; set; }
    }

    public class ScrollView : ContentView
    {
        public ScrollOrientation Orientation { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public class Layout<T> : View where T : View
    {
        public Thickness Padding { get; set; }

        public ElementCollection<T> Children { get; }

        public Layout() { Children = CreateChildren(); }

        protected virtual ElementCollection<T> CreateChildren() => new ElementCollection<T>(this);

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout));

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid));
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid));
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid));
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid));

        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public new GridChildren Children => (GridChildren)base.Children;

        protected override ElementCollection<View> CreateChildren() => new GridChildren(this);

        public static int GetRow(BindableObject bindable) => (int?)bindable.GetValue(RowProperty) ?? 0;
        public static int GetColumn(BindableObject bindable) => (int?)bindable.GetValue(ColumnProperty) ?? 0;
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public class GridChildren : ElementCollection<View>
        {
            public GridChildren(Grid owner) : base(owner) { }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label));

        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public Thickness Padding { get; set; }
        public TextType TextType { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }
        public int CornerRadius { get; set; }
        public TextTransform TextTransform { get; set; }

        public event EventHandler Clicked;

        /// <summary>The host's click.</summary>
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public string OldTextValue { get; }
        public string NewTextValue { get; }

        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }
    }

    public class Entry : View
    {
        string text;

        public Color TextColor { get; set; } = Color.Default;
        public Keyboard Keyboard { get; set; }
        public int MaxLength { get; set; } = int.MaxValue;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => text;
            set
            {
                var old = text;
                text = value;
                if (old != value) TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public override string ToString() => File;
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
    }

    public class Switch : View
    {
        bool isToggled;

        public bool IsToggled
        {
            get => isToggled;
            set
            {
                // Only PropertyChanged is raised on a change. This stub has no Toggled event,
                // which Xamarin.Forms raises on each change.
                if (isToggled == value) return;
                isToggled = value;
                OnPropertyChanged();
            }
        }
    }

    public class RadioButton : View
    {
        bool isChecked;

        public string GroupName { get; set; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                // Here only buttons that share a non-null GroupName exclude each other, and they
                // are searched for over the whole tree from the root. In Xamarin.Forms, buttons
                // with no GroupName under one parent also form a group.
                if (value && GroupName != null)
                {
                    Element root = this;
                    while (root.Parent != null) root = root.Parent;
                    foreach (var other in Descendants(root).OfType<RadioButton>())
                        if (other != this && other.GroupName == GroupName) other.IsChecked = false;
                }
                OnPropertyChanged();
            }
        }

        static IEnumerable<Element> Descendants(Element e) => new[] { e }.Concat(e.LogicalChildren.SelectMany(Descendants));
    }

    public abstract class WebViewSource { }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
    }

    public class WebView : View
    {
        public WebViewSource Source { get; set; }
    }

    public class Cell : Element { }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set
            {
                view = value;
                view.Parent = this;
            }
        }

        public override IEnumerable<Element> LogicalChildren => new Element[] { view };
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public object Item { get; }

        public ItemTappedEventArgs(object group, object item)
        {
            // The group argument is dropped here. Xamarin.Forms keeps it as Group.
            Item = item;
        }
    }

    public class ListView : View
    {
        IEnumerable itemsSource;
        readonly List<Cell> cells = new List<Cell>();

        public DataTemplate ItemTemplate { get; set; }
        public object SelectedItem { get; set; }
        public bool HasUnevenRows { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>A cell for each item, made from ItemTemplate with the item as its BindingContext.</summary>
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                foreach (var cell in cells) cell.Parent = null;
                cells.Clear();
                // Cells are built once per assignment, so later changes to an observable
                // collection are not followed. ItemTemplate must be set before ItemsSource, or
                // this throws. Xamarin.Forms tracks collection changes and falls back to a default
                // cell.
                foreach (var item in value ?? Enumerable.Empty<object>())
                {
                    var cell = (Cell)ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    cell.Parent = this;
                    cells.Add(cell);
                }
            }
        }

        public override IEnumerable<Element> LogicalChildren => cells;

        /// <summary>The host's tap on the row at index.</summary>
        public void NotifyRowTapped(int index)
        {
            // Xamarin.Forms raises ItemSelected before ItemTapped. This stub has no ItemSelected
            // event.
            SelectedItem = cells[index].BindingContext;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, SelectedItem));
        }
    }
}
