// README example for 010: does the host's part (an LSInfoSystem90 stand-in info window with its toolbar and grid),
// calls the extensions and prints what the host is asked to do.
using System.Threading;
using System.Windows.Forms;
using LSInfoSystem90;
using garsavan.Basics.AC.Extensions;

var window = new frmInfo();
var info = new clsInfoDaten(window);
info.Aktualisiert += (s, e) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.f") + " Host: " + info.Aktualisierung);
window.Show();
info.DelayAutoSearch(1000);
var box = window.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripTextBox>()).Single(b => b.Name == "lblHistorieEdit");
foreach (var text in new[] { "M", "Mü", "Mül", "Müll" })
{
    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.f") + " Suche: " + text);
    box.Text = text;
    for (var i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(10); }
}
for (var i = 0; i < 150; i++) { Application.DoEvents(); Thread.Sleep(10); }
info.ShowAutoFilterRow();
Console.WriteLine("Filterzeile: " + window.oGridView.OptionsView.ShowAutoFilterRow);
info.HideAutoFilterRow();
Console.WriteLine("Filterzeile: " + window.oGridView.OptionsView.ShowAutoFilterRow);
window.Close();
window.Dispose();
