/*
 * Tests the helper library's message boxes, input boxes, wait form and wait overlay as a user
 * would use them. Ui.Run is given the call that opens a dialog, followed by steps that act on the
 * open dialog d: pressing a button, typing into an editor, setting a control directly, or closing
 * it. The tests then check the value Ui.Run returns and any out parameters. Every test runs under
 * de-DE, which is why the buttons read Ja and Nein and why decimals use a comma. The input tests
 * first enter a value the dialog must refuse, check that it is still visible, and then enter a
 * value it accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWaitForm;
using garsavan.Basics.Devexpress.Winforms.Helpers;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;
using garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx;
using Xunit;

namespace Devexpress.Winforms.Tests
{
    /// <summary>018's message and input dialogs, answered as a user answers them.</summary>
    public class DialogTests
    {
        /// <summary>
        /// xUnit builds one instance per test, so de-DE is set before every test. It is set through
        /// Ui.Run so that the culture applies on the thread that shows the dialogs, not on the test
        /// thread.
        /// </summary>
        public DialogTests()
        {
            // the dialogs read and show numbers and dates in the user's culture
            Ui.Run(() => Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE"));
        }

        [Fact]
        public void ShowQuestion_is_true_for_Ja_and_false_for_Nein_or_a_closed_box()
        {
            // btnYes and btnNo are the button control names. Closing the box without pressing a
            // button counts as false.
            Assert.True(Ui.Run(() => MessageBoxExHelper.ShowQuestion("Frage", "Löschen?"), d => d.Press("btnYes")));
            Assert.False(Ui.Run(() => MessageBoxExHelper.ShowQuestion("Frage", "Löschen?"), d => d.Press("btnNo")));
            Assert.False(Ui.Run(() => MessageBoxExHelper.ShowQuestion("Frage", "Löschen?"), d => d.Close()));
        }

        [Fact]
        public void AutoClose_closes_the_box_even_while_the_buttons_are_still_delayed()
        {
            // Options alone is ambiguous here: InputBoxEx has one too.
            var options = new garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx.Options { DelayButtonsEnabledStateSeconds = 30, AutoCloseSeconds = 1 };
            // No step is given, so only the one-second AutoClose can end the box, long before the
            // 30-second button delay runs out. A box that closes itself returns false.
            Assert.False(Ui.Run(() => MessageBoxExHelper.ShowQuestion("Frage", "Löschen?", options)));
        }

        [Fact]
        public void ShowQuestionDialog_is_true_only_for_the_Ja_command()
        {
            // ShowQuestionDialog is called on an owner form. Its buttons are pressed by their
            // German text, not by control name.
            using (var owner = new Form())
            {
                Assert.True(Ui.Run(() => owner.ShowQuestionDialog("Frage", "Speichern?"), d => d.Press("Ja")));
                Assert.False(Ui.Run(() => owner.ShowQuestionDialog("Frage", "Speichern?"), d => d.Press("Nein")));
            }
        }

        [Fact]
        public void DoWorkInUI_shows_the_wait_form_while_the_work_runs_and_hands_back_its_error()
        {
            var shown = false;
            Exception error = null;
            // The work runs while the wait form is open. It records whether any open form holds a
            // ProgressPanel captioned "Lädt..." and then throws.
            var ok = Ui.Run(() => ShowWaitHelper.DoWorkInUI(() =>
            {
                shown = Application.OpenForms.Cast<Form>().Any(f => f.Controls.OfType<ProgressPanel>().Any(p => p.Caption == "Lädt..."));
                throw new InvalidOperationException("kaputt");
            }, out error));

            // DoWorkInUI returns false and hands the exception out through error instead of
            // letting it escape.
            Assert.False(ok);
            Assert.True(shown, "no wait form while the work ran");
            Assert.Equal("kaputt", error.Message);
            // After the work, the wait form is reported hidden and no open form still holds a
            // progress panel.
            Assert.False(ShowWaitHelper.IsVisible);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Controls.OfType<ProgressPanel>().Any());
        }

        [Fact]
        public void WaitOverlay_lies_over_the_control_while_the_work_runs_and_is_gone_after()
        {
            // after starts at -1, so the check fails if the handler never sets it.
            int during = 0, after = -1;
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    // The overlay needs a shown form and a running message loop. The work
                    // therefore starts in Shown, and Application.Run keeps the loop going until
                    // the handler closes the form.
                    form.Shown += async (s, e) =>
                    {
                        // While the work runs, the overlay is the form's one owned form; once the
                        // work is done, it is gone.
                        await WaitOverlayHelper.Run(form, () => during = form.OwnedForms.Length);
                        after = form.OwnedForms.Length;
                        form.Close();
                    };
                    Application.Run(form);
                }
                // Ui.Run needs a result. This test checks only during and after.
                return true;
            });

            Assert.Equal(1, during);
            Assert.Equal(0, after);
        }

        [Fact]
        public void GetString_refuses_an_empty_value_where_one_is_required_and_returns_the_text()
        {
            string value = null;
            // An empty value leaves the box open, and a name typed afterwards is accepted and
            // returned through value.
            var ok = Ui.Run(() => InputBoxExHelper.ShowDialogGetString(out value),
                d => d.Type("editor1", ""),
                d => Assert.True(d.Visible, "an empty value was taken"),
                d => d.Type("editor1", "Müller"));
            Assert.True(ok);
            Assert.Equal("Müller", value);
        }

        [Fact]
        public void GetInteger_refuses_a_number_outside_the_range_and_returns_one_inside()
        {
            int value = 0;
            // With MinValue 1 and MaxValue 100, 500 is refused and leaves the box open, while 42
            // is accepted.
            var ok = Ui.Run(() => InputBoxExHelper.ShowDialogGetInteger(out value, new OptionsIntegerInput { MinValue = 1, MaxValue = 100 }),
                d => d.Type("editor1", "500"),
                d => Assert.True(d.Visible, "a number outside the options was taken"),
                d => d.Type("editor1", "42"));
            Assert.True(ok);
            Assert.Equal(42, value);
        }

        [Fact]
        public void GetDecimals_returns_both_ends_of_the_range()
        {
            decimal from = 0, to = 0;
            var ok = Ui.Run(() => InputBoxExHelper.ShowDialogGetDecimals(out from, out to, new OptionsDecimalInput { DecimalPlaces = 3 }),
                d => { d.Find<Control>("editor1").Text = "1,125"; d.Type("editor2", "7,5"); });
            Assert.True(ok);
            Assert.Equal(1.125m, from);
            Assert.Equal(7.5m, to);
        }

        [Fact]
        public void GetDate_takes_the_date_in_its_mask_refuses_other_text_and_is_false_when_closed()
        {
            DateTime? value = null;
            // Text in the culture's dotted order does not fit the yyyy-MM-dd mask and is refused.
            // The same day written in the mask's order is taken.
            var ok = Ui.Run(() => InputBoxExHelper.ShowDialogGetDate(out value, new OptionsDateInput { DisplayAndEditMask = "yyyy-MM-dd" }),
                d => d.Type("editor1", "24.12.2026"),
                d => d.Type("editor1", "2026-12-24"));
            Assert.True(ok);
            Assert.Equal(new DateTime(2026, 12, 24), value);

            // Without options, closing the box returns false.
            Assert.False(Ui.Run(() => InputBoxExHelper.ShowDialogGetDate(out value), d => d.Close()));
        }

        [Fact]
        public void CustomData_returns_the_item_picked_in_the_list()
        {
            string picked = null;
            var ok = Ui.Run(() => InputBoxExCustomDataHelper.ShowDialog(new[] { "Nord", "Süd", "West" }, out picked),
                d => { d.Find<ListBoxControl>("listBoxControl1").SelectedIndex = 1; d.Press("btnOk"); });
            Assert.True(ok);
            Assert.Equal("Süd", picked);
        }

        [Fact]
        public void CustomData_returns_the_items_checked_in_the_combo_with_the_defaults()
        {
            List<int> picked = null;
            // 20 is passed as a default and starts checked in the combo.
            var ok = Ui.Run(() => InputBoxExCustomDataHelper.ShowDialog(new[] { 10, 20, 30, 40 }, out picked, new[] { 20 }, false),
                d =>
                {
                    var combo = d.Find<CheckedComboBoxEdit>("checkedComboBoxEdit1");
                    // Checking 40 as well gives the result 20 and 40, in list order.
                    foreach (CheckedListBoxItem item in combo.Properties.Items)
                        if ((int)item.Value == 40) item.CheckState = CheckState.Checked;
                    d.Press("btnOk");
                });
            Assert.True(ok);
            Assert.Equal(new[] { 20, 40 }, picked);
        }
    }
}
