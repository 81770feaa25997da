/*
 * Extension methods that change the UI of a clsInfoDaten's underlying object. DelayAutoSearch uses
 * FindSearchbar to find the toolbar editor whose repository item is named "lblHistorieEdit". It
 * then switches that editor to buffered firing, so EditValueChanged comes only after the delay
 * while Return fires it at once. ShowAutoFilterRow and HideAutoFilterRow toggle the grid view's
 * auto-filter row through dynamic access and then set Aktualisierung to
 * eAktualisierungKompletteAnzeige.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using garsavan.Logging;
using LSInfoSystem90;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.AC.Extensions
{
    public static class clsInfoDatenExtension
    {
        /// <summary>
        /// Verzögert die automatische Suche über die Volltext-Suchleiste der Toolbar.
        /// </summary>
        /// <param name="goInfo"></param>
        /// <param name="delay">default 3000</param>
        public static void DelayAutoSearch(this clsInfoDaten goInfo, int delay = 3000)
        {
            // A missing toolbar is only logged; the method returns without changes and throws
            // nothing to the caller.
            if (goInfo.RealObject.oToolbar == null)
            {
                Log.Error("oToolbar ist Null!");
                return;
            }

            var volltext = FindSearchbar(goInfo.RealObject.oToolbar.ItemLinks);
            // The null-conditional leaves editor null when no matching link exists, which leads to
            // the early return below.
            var editor = (RepositoryItemTextEdit)volltext?.Edit;
            
            if(editor == null)
            {
                Log.Error("Searchbar nicht gefunden!");
                return;
            }

            // With buffered mode, EditValueChanged is raised only after input pauses for
            // EditValueChangedDelay milliseconds, for example 3000 ms by default.
            editor.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            editor.EditValueChangedDelay = delay;
            editor.ValidateOnEnterKey = true;

            // Return switches to default firing, so the current value is raised without waiting;
            // any other key restores buffered mode with the same delay.
            editor.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {                    
                    editor.BeginInit();
                    
                    editor.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;

                    volltext.Focus();

                    editor.EndInit();
                }
                else
                {
                    editor.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
                    editor.EditValueChangedDelay = delay;

                    volltext.Focus();
                }
            };
        }

        /// <summary>
        /// Links are matched by exact runtime type, so subclasses of BarEditItemLink are skipped;
        /// returns null when no link qualifies.
        /// </summary>
        private static BarEditItemLink FindSearchbar(IEnumerable itemLinks)
        {
            return itemLinks
                .Cast<object>()
                .Where(link => link.GetType() == typeof(BarEditItemLink))
                .Where(link => ((BarEditItemLink)link).Edit.Name == "lblHistorieEdit")
                .Cast<BarEditItemLink>()
                .FirstOrDefault();
        }

        /// <summary>
        /// Show AutoFilterRow im Grid.
        /// </summary>
        public static void ShowAutoFilterRow(this clsInfoDaten oInfo)
        {
            Log.Verbose("clsInfoDaten ShowAutoFilterRow");

            // oGridView is resolved at runtime; a RealObject without that member causes a
            // RuntimeBinderException.
            dynamic oGV = ((dynamic)oInfo.RealObject).oGridView;
            // If the row is already shown, the method returns early and Aktualisierung is left
            // unchanged.
            if (oGV.OptionsView.ShowAutoFilterRow) return;

            dynamic dyGV = oGV;
            dyGV.OptionsView.ShowAutoFilterRow = true;

            oInfo.Aktualisierung = clsInfoDaten.eAktualisierung.eAktualisierungKompletteAnzeige;
            Log.Verbose("clsInfoDaten ShowAutoFilter RowAbschluss: eAktualisierungKompletteAnzeige");
        }

        /// <summary>
        /// Verstecken AutoFilterRow im Grid.
        /// </summary>
        public static void HideAutoFilterRow(this clsInfoDaten oInfo)
        {
            Log.Verbose("clsInfoDaten ShowAutoFilterRow");
            dynamic oGV = ((dynamic)oInfo.RealObject).oGridView;

            dynamic dyGV = oGV;
            // Unlike ShowAutoFilterRow, Aktualisierung below is set even when the row was already
            // hidden.
            if (dyGV.OptionsView.ShowAutoFilterRow)
                dyGV.OptionsView.ShowAutoFilterRow = false;

            oInfo.Aktualisierung = clsInfoDaten.eAktualisierung.eAktualisierungKompletteAnzeige;
            Log.Verbose("clsInfoDaten HideAutoFilterRow Abschluss: eAktualisierungKompletteAnzeige");
        }
    }
}
