using System;
using Sagede.OfficeLine.Shared.RealTimeData.MacroProcess;
using Sagede.Shared.RealTimeData.Common;
using System.Globalization;
using garsavan.Basics.Sage.Extensions;

namespace garsavan.Basics.Sage.Wrappers
{
    /// <summary>
    /// Diese Klasse soll helfen, einen Macroaufruf zu realisueren.
    /// Bei der Ableitung der Klasse sollte direkt mit der Überschreibung von RealName ein Name vorausbestimmt werden.
    /// Um bei gleichen Namen einen Fehler zu vermeiden, außerdem das Überschreiben der Prepare-Methode unbedingt unterlassen
    /// </summary>
    public abstract class MacroCallWrapper : MacroProcessBase
    {
        /// <summary>
        /// Diese Methode wird aufgerufen, wenn die Execute-Methode nach der Datenvorbereitung aufgerufen wird.
        /// Hier kann dann direkt mit den Daten, welche hier an dieser Stelle benutzen kann
        /// </summary>
        /// <returns>Rückgabe ob erfolgreich oder nicht</returns>
        protected abstract bool ComputedExecute();

        /// <summary>
        /// Dieser Punkt sollte bei Bedarf überschrieben werden, so erhält man eine strengere Kapselung
        /// Spezielles Verhalten musste bitte in abgeleiteten Klasse ausformuliert werden
        /// <br>
        /// <para>
        /// Hinweis: Solle eine Überschreibung der Prepare-Methode notwendig sein, so sollte hier ein Fehler ausgegeben werden
        /// </para>
        /// </br>
        /// </summary>
        protected override void Prepare()
        {
        }

        /// <summary>
        /// Derived classes supply the macro name here, and Name returns it unchanged.
        /// </summary>
        protected abstract string RealName { get; }

        /// <summary>
        /// Direkter Zugriff auf den Parameterbaum
        /// </summary>
        public NamedParameters NamedParameters { get; set; }

        /// <summary>
        /// Direkter Zugriff auf das Cancelverhalten
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Nachricht für den Fehlerfall
        /// </summary>
        public string CancelMessage { get; set; }

        /// <summary>
        /// The boolean from ComputedExecute is ignored. Only Cancel and CancelMessage reach the
        /// caller.
        /// </summary>
        protected override NamedParameters Execute(NamedParameters parameters, ref bool cancel, ref string cancelMessage)
        {
            // Stored first so the parameter helpers work while ComputedExecute runs.
            NamedParameters = parameters;
            this.ComputedExecute();

            // Normale Übernahme
            cancel = this.Cancel;
            // Cancel and CancelMessage keep their values across calls on the same instance unless
            // a derived class resets them.
            cancelMessage = this.CancelMessage;

            // Returns the same object that was received, including any changes made through
            // SetParameter.
            return NamedParameters;
        }

        /// <summary>
        /// Name des Makros, geliefert durch RealName
        /// </summary>
        protected override string Name
        {
            get
            {
                return this.RealName;
            }
        }


        /// <summary>
        /// Liest einen Parameter aus den NamedParameters
        /// </summary>
        /// <typeparam name="T">T implements IConvertible</typeparam>
        /// <param name="parameterName">Der Name des teilnehmenden Parameters</param>
        /// <returns>Das Ergebnisobjekt.Sollte es einen Fehler geben, wird die Default-Init davon zurückgegeben</returns>
        public T GetParameter<T>(string parameterName) where T : IConvertible
        {
            // NamedParameters is null until Execute sets it, unless a caller assigns it first.
            return this.NamedParameters.GetParameter<T>(parameterName);
        }

        /// <summary>
        /// Liest einen Parameter aus den NamedParameters
        /// </summary>
        /// <typeparam name="T">T implements IConvertible</typeparam>
        /// <param name="parameterName">Der Name des teilnehmenden Parameters</param>
        /// <param name="cultureInfo">Kulturinfo um Sonderverhalten des ToString kompatibel zu behandeln</param>
        /// <returns>Das Ergebnisobjekt.Sollte es einen Fehler geben, wird die Default-Init davon zurückgegeben</returns>
        public T GetParameter<T>(string parameterName, CultureInfo cultureInfo) where T : IConvertible
        {
            return this.NamedParameters.GetParameter<T>(parameterName, cultureInfo);
        }
        /// <summary>
        /// Setzt einen Parameter in den NamedParameters
        /// </summary>
        /// <typeparam name="T">T implements IConvertible</typeparam>
        /// <param name="parameterName">Der Name des teilnehmenden Parameters</param>
        /// <param name="value">Wert, der dieser inbetriebnahme als zugeordnet werden sollte.</param>
        public void SetParameter<T>(string parameterName, T value) where T : IConvertible
        {
            // Always writes with the invariant culture. Read culture-dependent values back with
            // the overload that takes a CultureInfo.
            this.NamedParameters.SetParameter<T>(parameterName, value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Setzt einen Parameter in den NamedParameters
        /// </summary>
        /// <typeparam name="T">T implements IConvertible</typeparam>
        /// <param name="parameterName">Der Name des teilnehmenden Parameters</param>
        /// <param name="value">Wert, der dieser inbetriebnahme als zugeordnet werden sollte.</param>
        /// <param name="cultureInfo">Kulturinfo um Sonderverhalten des ToString kompatibel zu behandeln</param>
        public void SetParameter<T>(string parameterName, T value, CultureInfo cultureInfo) where T : IConvertible
        {
            this.NamedParameters.SetParameter<T>(parameterName, value, cultureInfo);
        }

    }
}
