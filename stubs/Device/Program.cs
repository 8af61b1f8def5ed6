// Stand-in for the phone: starts the market-data server stand-in as its own process, starts the
// Android head's MainActivity as Android would, renders each element that has an ExportRenderer
// (the ad banners) with this screen's metrics, then loops: print the current page as text, read one
// command from standard input, run it on the UI thread. End of input quits.
using System;
using System.Collections;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Android.Content.Res;
using Android.Util;
using StockCal.Droid;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StockCal.Device
{
    /// <summary>
    /// Main waits for the server by polling its port up to 100 times, 100 ms apart, and returns the
    /// process even if it never answers; it then points App.ServiceUrl at that port. On each pass,
    /// Print clears items, and then Item and Lines give every element a command can act on a
    /// number, in print order. So the numbers that Run reads always refer to the last printed page.
    /// While an alert is pending, only back and answer get past Run's check. Format, argument and
    /// invalid-operation exceptions from a command are printed with the help text, and the loop
    /// goes on.
    /// </summary>
    static class Program
    {
        const string Help = "commands: tap N | pick N | toggle N | check N | type N text | answer BUTTON | back | quit";

        static readonly List<(Element element, string kind)> items = new List<(Element, string)>();
        static readonly Dictionary<Element, object> renderers = new Dictionary<Element, object>();
        static MainActivity activity;

        static int Main(string[] args)
        {
            int port = int.Parse(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("STOCKCAL_SERVER_PORT") ?? "5080");
            using (var server = StartServer(port))
            {
                App.ServiceUrl = "http://localhost:" + port + "/";
                FileSystem.AppDataDirectory = Environment.GetEnvironmentVariable("STOCKCAL_DATA") ?? FileSystem.AppDataDirectory;
                var ui = UiThread.Install();
                // A fixed 1920-pixel-high screen at density 3 stands in for the metrics a real
                // device reports.
                activity = new MainActivity { Resources = new Resources { DisplayMetrics = new DisplayMetrics { HeightPixels = 1920, Density = 3 } } };
                activity.PerformCreate(null);
                ui.Pump();
                Console.WriteLine(Help);
                int shownRequests = 0;
                while (!activity.IsFinishing)
                {
                    foreach (var request in Platform.Requests.Skip(shownRequests)) Console.WriteLine("phone: " + request);
                    shownRequests = Platform.Requests.Count;
                    Print(CurrentPage());
                    Console.Write("> ");
                    var line = Console.ReadLine();
                    if (line == null || line.Trim() == "quit") break;
                    try
                    {
                        Run(line.Trim());
                    }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException)
                    {
                        Console.WriteLine("? " + e.Message + "  (" + Help + ")");
                    }
                    ui.Pump();
                }
                Console.WriteLine("StockCal closed.");
                server.Kill();
            }
            return 0;
        }

        static Process StartServer(int port)
        {
            var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "StockCal.Server.dll")}\" {port}") { RedirectStandardOutput = true });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("localhost", port)) return server;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return server;
        }

        static Page CurrentPage() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        static void Run(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var command = parts.Length > 0 ? parts[0] : "";
            if (command == "back")
            {
                var navigation = (NavigationPage)Application.Current.MainPage;
                if (!navigation.CurrentPage.SendBackButtonPressed())
                {
                    if (navigation.NavigationStack.Count > 1) navigation.PopAsync();
                    else activity.FinishAffinity();
                }
                return;
            }
            if (command == "answer")
            {
                var dialog = Dialogs.Pending.FirstOrDefault() ?? throw new InvalidOperationException("no alert is open");
                var answer = line.Substring(6).Trim();
                dialog.Press(dialog.Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("the alert has no button " + answer));
                return;
            }
            if (Dialogs.Pending.Count > 0) throw new InvalidOperationException("answer the alert first");
            if (parts.Length < 2) throw new ArgumentException("unknown command");
            int number = int.Parse(parts[1]);
            if (number < 1 || number > items.Count) throw new ArgumentException("no item " + number);
            var (element, kind) = items[number - 1];
            if (command == "type")
            {
                if (!(element is Entry entry)) throw new ArgumentException(parts[1] + " is not an entry");
                entry.Text = parts.Length > 2 ? parts[2] : "";
                return;
            }
            if (!new[] { "tap", "pick", "toggle", "check" }.Contains(command)) throw new ArgumentException("unknown command");
            switch (element)
            {
                case Button button: button.SendClicked(); break;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
                case RadioButton radio: radio.IsChecked = true; break;
                case ToolbarItem toolbarItem: toolbarItem.Activate(); break;
                case Cell cell: ((ListView)cell.Parent).NotifyRowTapped(cell.Parent.LogicalChildren.ToList().IndexOf(cell)); break;
                case View view when kind == "tap":
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
                    break;
                default: throw new ArgumentException(parts[1] + " cannot be tapped");
            }
        }

        static void Print(Page page)
        {
            items.Clear();
            RenderAds(page);
            Console.WriteLine();
            Console.WriteLine("=== " + page.Title + " ===");
            foreach (var toolbarItem in page.ToolbarItems)
                Console.WriteLine(Item(toolbarItem, "toolbar", toolbarItem.Text + toolbarItem.IconImageSource));
            foreach (var line in Lines(page)) Console.WriteLine(line);
            foreach (var dialog in Dialogs.Pending)
                Console.WriteLine($"ALERT {dialog.Title}: {dialog.Message}  buttons: {string.Join(" ", dialog.Buttons.Select(b => "[" + b + "]"))}");
        }

        static string Item(Element element, string kind, string text)
        {
            items.Add((element, kind));
            return $"[{items.Count} {text}]";
        }

        static List<string> Lines(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) return new List<string>();
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                var number = items.Count;
                items.Add((view, "tap"));
                var inner = string.Join("  ", element.LogicalChildren.SelectMany(Lines));
                return new List<string> { $"[{number + 1} {(inner.Length > 0 ? inner : (view as Image)?.Source?.ToString())}]" };
            }
            switch (element)
            {
                case Label label: return string.IsNullOrWhiteSpace(label.Text) ? new List<string>() : new List<string> { label.Text.Replace('\n', ' ') };
                case Entry entry: return new List<string> { Item(entry, "entry", (entry.StyleId ?? "entry") + "=" + entry.Text) };
                case Button button: return new List<string> { Item(button, "button", button.Text) };
                case Switch toggle: return new List<string> { Item(toggle, "switch", (toggle.StyleId ?? "switch") + (toggle.IsToggled ? " on" : " off")) };
                case RadioButton radio: return new List<string> { Item(radio, "radio", (radio.IsChecked ? "(x) " : "( ) ") + radio.StyleId) };
                case WebView web: return new List<string> { "web view: " + Title((web.Source as HtmlWebViewSource)?.Html) };
                case SfChart chart: return chart.Series.Select(Series).ToList();
                case StockCal.Helper.AdMobView ad: return new List<string> { Banner(ad) };
                case ListView list:
                    return list.LogicalChildren.Select(cell => Item(cell, "row", "row") + " " + string.Join(" | ", Lines(((ViewCell)cell).View))).ToList();
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal || stack.Children.All(c => c is Image || c is Label):
                    return Joined(stack.Children);
                case Grid grid:
                    return grid.Children.GroupBy(Grid.GetRow).OrderBy(row => row.Key)
                        .SelectMany(row => Joined(row.OrderBy(Grid.GetColumn))).ToList();
                default: return element.LogicalChildren.SelectMany(Lines).ToList();
            }
        }

        /// <summary>A row's children on one line, unless one of them is a block of lines (a table, a list).</summary>
        static List<string> Joined(IEnumerable<Element> children)
        {
            var parts = children.Select(Lines).ToList();
            if (parts.Any(p => p.Count > 1)) return parts.SelectMany(p => p).ToList();
            var line = string.Join("  ", parts.SelectMany(p => p));
            return line.Length == 0 ? new List<string>() : new List<string> { line };
        }

        static string Title(string html)
        {
            if (html == null) return "(empty)";
            int start = html.IndexOf("<title>"), end = html.IndexOf("</title>");
            return start < 0 || end < 0 ? html.Length + " characters of HTML" : html.Substring(start + 7, end - start - 7);
        }

        static string Series(ChartSeries series)
        {
            object Value(object item, string path) => item.GetType().GetProperty(path)?.GetValue(item);
            var points = (series.ItemsSource ?? new object[0]).Cast<object>()
                .Select(p => $"{Value(p, series.XBindingPath)}:{Value(p, series.YBindingPath)}");
            return $"chart {series.Label ?? series.GetType().Name} ({series.YBindingPath}): {string.Join(" ", points)}";
        }

        static string Banner(StockCal.Helper.AdMobView ad)
        {
            renderers.TryGetValue(ad, out var renderer);
            var control = renderer?.GetType().GetProperty("Control").GetValue(renderer);
            var what = control is Android.Gms.Ads.AdView google ? "Google banner " + google.AdUnitId
                : control is Xamarin.Facebook.Ads.AdView facebook ? "Facebook banner " + facebook.PlacementId : "banner";
            return $"ad: {what} (no fill), height {ad.HeightRequest}";
        }

        /// <summary>Makes the renderer of each element whose type an assembly exports a renderer for, as the platform does when it appears.</summary>
        static void RenderAds(Element root)
        {
            // Forms gives every visual element a renderer, but here only elements matching an
            // ExportRenderer handler get one. Each is made once and kept in renderers for the rest
            // of the run.
            var exports = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToList();
            foreach (var element in Descendants(root))
            {
                var export = exports.FirstOrDefault(x => x.Handler.IsInstanceOfType(element));
                if (export == null || renderers.ContainsKey(element)) continue;
                var renderer = Activator.CreateInstance(export.Target, activity);
                export.Target.GetMethod("SetElement").Invoke(renderer, new object[] { element });
                renderers[element] = renderer;
            }
        }

        static IEnumerable<Element> Descendants(Element root) => new[] { root }.Concat(root.LogicalChildren.SelectMany(Descendants));
    }
}
