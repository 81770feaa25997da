using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

// The dialogs are found among the open forms of the process: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Devexpress.Winforms.Tests
{
    /// <summary>Runs calls that open dialogs on one UI thread and acts on each dialog as the user would.
    /// One thread for all: Mono posts the awaits of every UI thread to the first thread that made a WinForms context.</summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Calls = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (var call in Calls.GetConsumingEnumerable()) call();
            }) { IsBackground = true, Name = "UI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs the call; each step acts on the dialog open at that moment (the next step waits for the next tick).</summary>
        public static T Run<T>(Func<T> call, params Action<Form>[] steps)
        {
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Calls.Add(() =>
            {
                var next = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (dialog == null || next >= steps.Length) return;
                    try { steps[next++](dialog); }
                    catch (Exception ex) { error = ex; dialog.Close(); }
                };
                timer.Start();
                try { result = call(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
                if (error == null && next < steps.Length) error = new Exception($"the call returned after {next} of {steps.Length} steps");
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("the dialog stayed open");
            if (error != null) throw new Exception("dialog step failed", error);
            return result;
        }

        public static T Find<T>(this Control parent, string name) where T : Control
            => (T)parent.Controls.Find(name, true).FirstOrDefault() ?? throw new Exception($"no control {name} in {parent.Text}");

        public static void Press(this Form dialog, string button) => dialog.Find<Button>(button).PerformClick();

        /// <summary>Types the text into the control and presses the button.</summary>
        public static void Type(this Form dialog, string control, string text, string button = "btnOk")
        {
            dialog.Find<Control>(control).Text = text;
            dialog.Press(button);
        }
    }
}
