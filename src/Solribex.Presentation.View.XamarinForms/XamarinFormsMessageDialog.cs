using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms
{
    /// <summary>
    /// Shows a message as an alert of the application's main page, on the synchronization context
    /// it was given (the main thread); with no context, on the caller's thread.
    /// </summary>
    public class XamarinFormsMessageDialog : MessageDialog
    {
        private readonly SynchronizationContext context;

        public XamarinFormsMessageDialog(SynchronizationContext context)
        {
            this.context = context;
        }

        public override Task ShowAsync(string title, string message, EventLevel level)
        {
            if (context == null || ReferenceEquals(SynchronizationContext.Current, context))
                return Display(title, message);
            var shown = new TaskCompletionSource<bool>();
            context.Post(async _ =>
            {
                try
                {
                    await Display(title, message);
                    shown.SetResult(true);
                }
                catch (Exception e)
                {
                    shown.SetException(e);
                }
            }, null);
            return shown.Task;
        }

        private static Task Display(string title, string message) =>
            Application.Current.MainPage.DisplayAlert(title, message, "OK");
    }
}
