using garsavan.Basics.Sage.Internal;
using garsavan.Logging;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.BelegProxyEngine;

namespace garsavan.Basics.Sage.Wrappers
{
    /// <summary>
    /// Diese Klasse soll helfen, einen AppLibrary-Aufruf zu realisueren
    /// Dabei wird der Beleg mittels FromDataContainer in ein vollwertiges Beleg-Objekt umgewandelt, welches dann im Aufruf als BelegData genutzt werden kann.
    /// Sollte der entsprechende Datencontainer nicht geliefert werden, wird auch die Belegdtenerstellung mit einem Fehler abgewiesen.
    ///
    /// Anwendung durch die Ableitung einer neuen Klasse, welche in diesem den eigentlichen Aufruf realisieren kann und braucht:
    /// <code>
    /// 
    ///public class MyCallWrapper : AppLibraryCallWrapper
    ///   {
    ///       protected override bool ComputedExecute()
    ///       {
    ///           if (!HasValidBelegData)
    ///           {
    ///               this.SetErrorState("Beleg konnte nicht erstellt werden");
    ///                return false;
    ///           }
    /// 
    ///           BelegData.Bag.Values.Add("test", "dfgdgfdgdf");
    ///           return true;
    ///       }
    ///   }
    ///   
    /// </code>
    /// </summary>
    public abstract class AppLibraryCallWrapper : AppLibraryExecuteBase
    {

        /// <summary>
        /// Diese Methode wird aufgerufen, wenn die Execute-Methode nach der Datenvorbereitung aufgerufen wird.
        /// Hier kann dann direkt mit den Daten, welche in der Wrapper-Klasse im Beleg-Objekt stehen, gearbeitet werden
        /// </summary>
        /// <returns>Rückgabe ob erfolgreich oder nicht</returns>
        protected abstract bool ComputedExecute();

        /// <summary>
        /// Die Belegdaten
        /// </summary>
        public Beleg BelegData { get; set; }

        /// <summary>
        /// Direkte Ausgabe ob der Datentransfer funktioniert hat
        /// </summary>
        public bool HasValidBelegData { get; private set; }

        /// <summary>
        /// Die Eigenschaft ClientLink, wird von der Aufruf Schnittstelle meistens gefüllt.
        /// Diese Data-Schnittstelle den Sage-eigenen Client Link
        /// </summary>
        /// <seealso cref="Sagede.Core.Data.MandantData"/>
        public object ClientLink { get; set; }


        /// <summary>
        /// Variable zum speichern von ausgegebenen Texten
        /// </summary>
        private string ErrorMessage { get; set; }

        /// <summary>
        /// Variable wie der Beleg durch die Ableitung weitergeben werden soll
        /// </summary>
        public AppLibraryConfiguration CurrentConfiguration { get; set; }

        /// <summary>
        /// Variable zum speichern des derzeitigen Zustandes
        /// </summary>
        private AppLibraryState CurrenState { get; set; }

        /// <summary>
        /// Ausführung des eigentlichen Aufrufes
        /// Sollte hier überschrieben werden, da es eine genaue Reihenfolgesituation gibt, welche sich nicht ändern sollte.
        /// Bei Bedarf können abgeleitete Klassen eigene Verhalten Implementieren
        /// </summary>
        /// <returns></returns>
        protected override string Execute()
        {
            // Typenerstellung und Datentransfer
            this.TryLoadBelegData();
            // Before ComputedExecute only SetErrorState sets Errored. A failed load only clears
            // HasValidBelegData, so derived classes must check that flag themselves.
            if (this.CurrenState == AppLibraryState.Errored)
            {
                return "Es ist ein Interner Fehler in der Datenholung aufgetreten. AppLibraryCall fehlgeschlagen";
            }

            // Jetzt erst sollen am eigentlichen Datenobjekt Änderungen vorgenommen werden
            var returns = this.ComputedExecute();

            // On false the stored message is returned, or an empty string if none was set. The
            // document is then not written back into Data.
            if (!returns)
            {
                if (string.IsNullOrEmpty(this.ErrorMessage))
                {
                    return "";
                }
                return this.ErrorMessage;
            }

            // Hier noch mal schauen wir ob bei der Vorbereitung ein Fehler aufgetreten ist
            if (this.CurrenState == AppLibraryState.Errored)
            {
                // A derived class may return true and still call SetErrorState. The message is
                // returned and the write-back is skipped.
                return this.ErrorMessage;
            }

            // Write-back runs after ComputedExecute so its changes reach Data. An exception here
            // propagates to the caller.
            this.ProcessBelegData();

            // Stays null when no error message was ever set.
            return this.ErrorMessage;

        }

        /// <summary>
        /// Diese Methode soll den Belegdatentransfer von Datencontainer zur internen Klasse durchführen.
        /// Vorher existiert kein Zugriff auf das Belegdatenobjekt. 
        /// Es sei den, es wird auf die Data-Eigenschaft von AppLibraryExecuteBase zugegriffen.
        /// </summary>
        internal void TryLoadBelegData()
        {
            try
            {

                // Today's date is given as the reference date when the document is built from the
                // container.
                this.BelegData = BelegHandler.FromDataContainer(this.Mandant, System.DateTime.Today, this.Data);
                // A null result counts as invalid, the same as an exception.
                this.HasValidBelegData = (null != this.BelegData);
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed without changing the state, so Execute
                // still calls ComputedExecute.
                Log.Error("AppLibraryCallWrapper.TryLoadBelegData Fehler", ex);
                this.HasValidBelegData = false;
            }
        }

        /// <summary>
        /// Diese Methode soll nach dem Aufruf der ComputedExecute-Methode den Belegdatentransfer realisieren.
        /// Sie wird nach der ComputedExecute aufgerufen.
        /// Die Belegdatenobjekt sollen vorher fehlerfrei geladen worden sein.
        /// Das geschieht in dem TryLoadBelegData aufgerufen wird und fehlerfrei abschließt.
        /// </summary>
        /// <seealso cref="BelegData"/>
        internal void ProcessBelegData()
        {
            try
            {
                // Without valid document data nothing is written back and Data keeps what was
                // received.
                if (this.HasValidBelegData)
                {
                    // Optionaler Datenrückfluss und Berechnungsraum
                    if (this.CurrentConfiguration != null)
                    {
                        // With ShouldTransferBack off, even the origin and the container update
                        // are skipped. Without any configuration, only those two final steps run.
                        if (!this.CurrentConfiguration.ShouldTransferBack)
                        {
                            return;
                        }

                        // The optional steps always run in this order: calculate, renumber, dirty
                        // flag, validate.
                        if (this.CurrentConfiguration.Calculate)
                        {
                            this.BelegData.Calculate(true);
                        }

                        if (this.CurrentConfiguration.Renumber)
                        {
                            this.BelegData.Renumber();
                        }

                        if (this.CurrentConfiguration.SetDirtyTrue)
                        {
                            // The flag is placed in the bag as a short value of -1.
                            this.BelegData.Bag.ShortValues["SetDirtyTrue"] = -1;
                        }

                        if (this.CurrentConfiguration.Validate)
                        {
                            this.BelegData.Validate();
                        }
                    }

                    // Belegherkunft auf ApplicationLibrary setzen, dann kommt eine Optimierung zum tragen           
                    this.BelegData.BelegHerkunft = Sagede.OfficeLine.Wawi.Tools.Belegherkunft.AppLibrary;
                    // Belegdaten vorbereiten
                    this.BelegData.PrepareForDataService();
                    // Replaces the contents of Data with the processed document, so the caller
                    // receives the changes.
                    this.Data.CreateFrom(BelegHelper.BelegToContainer(this.Mandant, this.BelegData, true));
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("AppLibraryCallWrapper.ProcessBelegData Fehler", ex);
                // The state is marked before rethrowing, so the instance reports the failed
                // write-back.
                this.CurrenState = AppLibraryState.Errored;
                throw;
            }
        }

        /// <summary>
        /// Setzt den Zustand in den Fehlerstatus und uebernimmt ihn öffentlich sichtbare Fehlermeldung
        /// </summary>
        /// <param name="errorMessage">Der Text der Fehlernachricht der übernommen werden sollte</param>
        public void SetErrorState(string errorMessage)
        {
            // Can be called from ComputedExecute. It changes the result whether that method
            // returns true or false.
            this.ErrorMessage = errorMessage;
            this.CurrenState = AppLibraryState.Errored;
        }
    }
}
