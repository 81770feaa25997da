using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

// The dialogs are found among the open forms of the process: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Devexpress.Winforms.Tests
{
    /// <summary>Runs a call that opens dialogs on a UI thread of its own and acts on each dialog as the user would.</summary>
    internal static class Ui
    {
        /// <summary>Runs the call; each step acts on the dialog open at that moment (the next step waits for the next tick).</summary>
        public static T Run<T>(Func<T> call, params Action<Form>[] steps)
        {
            T result = default;
            Exception error = null;
            var thread = new Thread(() =>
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
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60))) throw new TimeoutException("the dialog stayed open");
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
