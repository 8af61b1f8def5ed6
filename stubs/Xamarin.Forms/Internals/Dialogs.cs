// Stand-in for the platform side of Page.DisplayAlert and DisplayActionSheet: each waits here until the
// host (the device, or a test) answers it with one of its buttons.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.Internals
{
    public sealed class Dialog
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        internal Dialog(string title, string message, string[] buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
        }

        internal Task<string> Answer => answer.Task;

        public void Press(string button)
        {
            Dialogs.Pending.Remove(this);
            answer.SetResult(button);
        }
    }

    public static class Dialogs
    {
        public static List<Dialog> Pending { get; } = new List<Dialog>();

        internal static Task<string> Show(string title, string message, params string[] buttons)
        {
            var dialog = new Dialog(title, message, buttons);
            Pending.Add(dialog);
            return dialog.Answer;
        }
    }
}
