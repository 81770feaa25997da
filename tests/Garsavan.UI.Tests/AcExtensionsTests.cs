/*
 * Drives the info window's extensions on a real WinForms message loop through Ui: delayed
 * auto-search, the grid's auto-filter row, and a yes/no message box with a choosable default
 * button. Each test counts Aktualisiert events to see when a redisplay was asked for.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using garsavan.Basics.AC.Extensions;
using LSInfoSystem90;
using Xunit;

namespace Garsavan.UI.Tests
{
    /// <summary>010's extensions in the LSInfoSystem90 stand-in host, under Xvfb.</summary>
    public class AcExtensionsTests
    {
        [Fact]
        public void DelayAutoSearch_searches_once_after_the_typing_pauses_and_at_once_on_enter()
        {
            Ui.Run(() =>
            {
                using (var window = new frmInfo())
                {
                    var info = new clsInfoDaten(window);
                    var redisplays = 0;
                    info.Aktualisiert += (s, e) => redisplays++;
                    window.Show();
                    // With a 1000 ms delay, three edits 100 ms apart stay inside the delay, so the
                    // count is still 0; the 1500 ms pump then passes it and exactly one search
                    // runs.
                    info.DelayAutoSearch(1000);

                    var box = Ui.Descendants(window).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripTextBox>()).Single();
                    foreach (var text in new[] { "M", "Mü", "Mül" })
                    {
                        box.Text = text;
                        Ui.Pump(100);
                    }
                    Assert.Equal(0, redisplays);
                    Ui.Pump(1500);
                    Assert.Equal(1, redisplays);

                    box.Text = "Müll";
                    // OnKeyDown is protected, so reflection calls it on the inner TextBox to feed
                    // an Enter key without a keyboard. The search runs at once, and the later pump
                    // shows that no delayed search is left pending.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.TextBox, new object[] { new KeyEventArgs(Keys.Return) });
                    Assert.Equal(2, redisplays);
                    Ui.Pump(1500);
                    Assert.Equal(2, redisplays);
                }
            });
        }

        [Fact]
        public void AutoFilterRow_is_switched_and_a_redisplay_asked_for()
        {
            Ui.Run(() =>
            {
                using (var window = new frmInfo())
                {
                    var info = new clsInfoDaten(window);
                    var redisplays = 0;
                    info.Aktualisiert += (s, e) => redisplays++;

                    info.ShowAutoFilterRow();
                    Assert.True(window.oGridView.OptionsView.ShowAutoFilterRow);
                    Assert.Equal(1, redisplays);
                    // Showing the row when it is already shown asks for no redisplay, but hiding
                    // asks for one every time, even when it is already hidden (2, then 3).
                    info.ShowAutoFilterRow();
                    Assert.Equal(1, redisplays);

                    info.HideAutoFilterRow();
                    Assert.False(window.oGridView.OptionsView.ShowAutoFilterRow);
                    Assert.Equal(2, redisplays);
                    info.HideAutoFilterRow();
                    Assert.Equal(3, redisplays);
                }
            });
        }

        [Fact]
        public void MessageBoxYesNo_returns_the_answer_with_No_as_the_default()
        {
            bool byDefault = true, yesByDefault = false;
            Ui.Run(() =>
            {
                // Enter on the message box presses its default button.
                Ui.WhenShown<Form>(box => box.GetType().Name == "MessageBoxForm" && Press((Button)box.ActiveControl));
                // WhenShown is armed before each call because nMessageBoxYesNo blocks in the modal
                // box. Its timer ticks inside that modal loop, and Press returns true to stop it.
                byDefault = new clsStaticFunctions().nMessageBoxYesNo("Wirklich löschen?");
                Ui.WhenShown<Form>(box => box.GetType().Name == "MessageBoxForm" && Press((Button)box.ActiveControl));
                yesByDefault = new clsStaticFunctions().nMessageBoxYesNo("Wirklich löschen?", "Frage", 1);
            });
            Assert.False(byDefault);
            Assert.True(yesByDefault);
            // No handler is armed here, so this relies on 0 being refused before any box opens.
            Assert.Throws<ArgumentOutOfRangeException>(() => new clsStaticFunctions().nMessageBoxYesNo("?", "Frage", 0));
        }

        private static bool Press(Button button)
        {
            button.PerformClick();
            return true;
        }
    }
}
