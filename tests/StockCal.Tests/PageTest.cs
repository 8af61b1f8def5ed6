/*
 * Starts the app as MainActivity would, against a local MarketDataServer and a temporary data
 * folder. It then gives derived test classes helpers to push pages and to find, type into, click
 * and tap views by name or by shown text. All work that touches the UI goes through OnUi: it
 * installs the UiThread context, runs the action and then pumps queued continuations, so async
 * handlers finish before assertions run. Pending dialogs, platform requests, Application.Current
 * and the synchronization context are process-wide, which is why parallel test runs are disabled
 * and the constructor resets them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content.Res;
using Android.Util;
using StockCal.Droid;
using StockCal.Server;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StockCal.Tests
{
    /// <summary>Starts the app as the device does (MainActivity, its App and Home, the server stand-in behind it)
    /// and opens pages from Home on one UI thread.</summary>
    public abstract class PageTest : IDisposable
    {
        /// <summary>
        /// A single context that queues async continuations and runs them when Pump is called.
        /// </summary>
        protected readonly UiThread Ui = new UiThread();
        protected readonly App App;
        /// <summary>
        /// A fresh folder per test instance; it becomes the app's data directory and is removed in
        /// Dispose.
        /// </summary>
        protected readonly string DataFolder = Directory.CreateTempSubdirectory("stockcal").FullName;
        protected readonly MarketDataServer Server = MarketDataServer.Start();

        /// <summary>
        /// Display metrics are set before PerformCreate so that layout code reading the screen
        /// height and density gets fixed values.
        /// </summary>
        protected readonly MainActivity Activity = new MainActivity { Resources = new Resources { DisplayMetrics = new DisplayMetrics { HeightPixels = 1920, Density = 3 } } };

        protected PageTest()
        {
            // Static dialog and request queues may hold entries left by an earlier test, so they
            // are cleared before the app starts.
            Dialogs.Pending.Clear();
            Platform.Requests.Clear();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            FileSystem.AppDataDirectory = DataFolder;
            App.ServiceUrl = Server.Url;
            SynchronizationContext.SetSynchronizationContext(Ui);
            // The network, data folder and service URL must be set before this call, because
            // creating the activity builds App and Home.
            Activity.PerformCreate(null);
            App = (App)Application.Current;
            Ui.Pump();
        }

        protected NavigationPage Navigation => (NavigationPage)App.MainPage;

        /// <summary>Runs the action on the UI thread (xunit's own context would hold the app's async handlers) and lets it settle.</summary>
        protected void OnUi(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(Ui);
            action();
            Ui.Pump();
        }

        protected T Open<T>(Func<T> create) where T : Page
        {
            T page = null;
            // The page is created inside the UI action, so its constructor and any load it starts
            // run under the UI context.
            OnUi(() => Navigation.PushAsync(page = create()));
            return page;
        }

        /// <summary>
        /// Walks the logical tree depth-first, root included.
        /// </summary>
        protected static IEnumerable<Element> Descendants(Element root) =>
            new[] { root }.Concat(root.LogicalChildren.SelectMany(Descendants));

        protected static T Named<T>(Element root, string name) => root.FindByName<T>(name);

        protected static string Text(Element root, string name) => Named<Label>(root, name).Text;

        protected void Type(Element root, string name, string text) => OnUi(() => Named<Entry>(root, name).Text = text);

        protected void Click(Element root, string text) => OnUi(() => Descendants(root).OfType<Button>().First(b => b.Text == text).SendClicked());

        /// <summary>Taps the visible view that shows this text or image (or holds one that does) and has a tap gesture.</summary>
        protected void Tap(Element root, string shown)
        {
            // Picks the first visible view that has a gesture recogniser and, inside its own
            // visible subtree, an element showing the text or image. Hidden subtrees are skipped,
            // so a match inside a collapsed panel is ignored.
            var view = Visible(root).OfType<View>().First(v => v.GestureRecognizers.Count > 0 && Visible(v).Any(e => Shows(e, shown)));
            OnUi(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(tap => tap.SendTapped(view)));
        }

        static bool Shows(Element e, string shown) =>
            e is Label label && label.Text == shown || e is Image image && image.Source?.ToString() == shown;

        /// <summary>
        /// Prunes a whole branch as soon as an element is invisible, so the children of hidden
        /// containers are never yielded.
        /// </summary>
        static IEnumerable<Element> Visible(Element root) =>
            root is VisualElement v && !v.IsVisible ? Enumerable.Empty<Element>() : new[] { root }.Concat(root.LogicalChildren.SelectMany(Visible));

        /// <summary>
        /// Single fails the test if no dialog or more than one dialog is pending.
        /// </summary>
        protected Dialog Alert() => Dialogs.Pending.Single();

        protected void Answer(string button) => OnUi(() => Alert().Press(button));

        public void Dispose()
        {
            // The server is stopped before the folder is deleted.
            Server.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }
}
