// Stand-in for Xamarin.Essentials: the device APIs StockCal calls. What only the phone knows (its network
// state, its data folder) is set by the host (the device, or a test); what the app asks of the phone's
// share sheet, mail app and browser is written to Platform.Requests for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StockCal");
    }

    public static class Platform
    {
        public static List<string> Requests { get; } = new List<string>();
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Platform.Requests.Add("Share: " + request.Title + " - " + request.Text);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Platform.Requests.Add("Email to " + string.Join(", ", message.To) + ": " + message.Subject);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Platform.Requests.Add("Open: " + uri);
            return Task.CompletedTask;
        }
    }
}
