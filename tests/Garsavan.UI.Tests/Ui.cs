using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garsavan.UI.Tests
{
    /// <summary>Runs WinForms code on a thread of its own and acts on the forms it opens, as a user would.</summary>
    internal static class Ui
    {
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Once a form of the type is open, calls act on it every 100 ms until act returns true; a form still
        /// open after 30 s is closed, so that a test fails rather than hangs.
        /// </summary>
        public static void WhenShown<T>(Func<T, bool> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var started = DateTime.Now;
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                if (DateTime.Now - started > TimeSpan.FromSeconds(30)) { timer.Dispose(); form.Close(); return; }
                if (act(form)) timer.Dispose();
            };
            timer.Start();
        }

        /// <summary>Lets the message loop run for the time given.</summary>
        public static void Pump(int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        public static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }
}
