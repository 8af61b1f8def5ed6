using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using StockCal.Server;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StockCal.Tests
{
    /// <summary>Runs pages as the app does: one UI thread, the App's resources, a navigation stack.</summary>
    public abstract class PageTest : IDisposable
    {
        protected readonly UiThread Ui = new UiThread();
        protected readonly App App;
        protected readonly string DataFolder = Directory.CreateTempSubdirectory("stockcal").FullName;
        protected readonly MarketDataServer Server = MarketDataServer.Start();

        protected PageTest()
        {
            Dialogs.Pending.Clear();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            FileSystem.AppDataDirectory = DataFolder;
            App = new App();
            App.ServiceUrl = Server.Url;
        }

        /// <summary>Makes the page on the UI thread (xunit's own context would hold the page's async handlers) and shows it.</summary>
        protected T Open<T>(Func<T> create) where T : Page
        {
            SynchronizationContext.SetSynchronizationContext(Ui);
            var page = create();
            App.MainPage = new NavigationPage(page);
            Ui.Pump();
            return page;
        }

        protected static IEnumerable<Element> Descendants(Element root) =>
            new[] { root }.Concat(root.LogicalChildren.SelectMany(Descendants));

        protected static T Named<T>(Element root, string name) => root.FindByName<T>(name);

        protected static string Text(Element root, string name) => Named<Label>(root, name).Text;

        protected void Type(Element root, string name, string text)
        {
            Named<Entry>(root, name).Text = text;
            Ui.Pump();
        }

        protected void Click(Element root, string text)
        {
            Descendants(root).OfType<Button>().First(b => b.Text == text).SendClicked();
            Ui.Pump();
        }

        /// <summary>Taps the visible view that shows this text or image (or holds one that does) and has a tap gesture.</summary>
        protected void Tap(Element root, string shown)
        {
            var view = Visible(root).OfType<View>().First(v => v.GestureRecognizers.Count > 0 && Visible(v).Any(e => Shows(e, shown)));
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
            Ui.Pump();
        }

        static bool Shows(Element e, string shown) =>
            e is Label label && label.Text == shown || e is Image image && image.Source?.ToString() == shown;

        static IEnumerable<Element> Visible(Element root) =>
            root is VisualElement v && !v.IsVisible ? Enumerable.Empty<Element>() : new[] { root }.Concat(root.LogicalChildren.SelectMany(Visible));

        protected Dialog Alert() => Dialogs.Pending.Single();

        protected void Answer(string button)
        {
            Alert().Press(button);
            Ui.Pump();
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }
}
