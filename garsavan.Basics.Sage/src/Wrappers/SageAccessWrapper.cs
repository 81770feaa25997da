/*
 * Opens master data, documents and lookups in a host application through late-bound Run calls on
 * the dynamic object passed to the constructor. Every public method maps to one named host
 * function plus its arguments and goes through ExecuteAccAppFunction, which reports success as a
 * bool instead of throwing.
 */
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using System;
using System.Linq;
using garsavan.Basics.Sage.Extensions;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Wrappers
{
    public class SageAccessWrapper
    {
        readonly dynamic _accApp;

        public bool OpenArtikel(string artikelnummer, int auspraegungId = 0) => ExecuteAccAppFunction("gbOpenStammdatenArtikel", artikelnummer, auspraegungId);

        /// <summary>
        /// OpenKunde and OpenLieferant call the same host function and differ only in the leading
        /// argument, 1 versus 0.
        /// </summary>
        public bool OpenKunde(int adresse, string kto) => ExecuteAccAppFunction("gbOpenStammdatenKontokorrent", 1, adresse, kto);

        public bool OpenLieferant(int adresse, string kto) => ExecuteAccAppFunction("gbOpenStammdatenKontokorrent", 0, adresse, kto);

        public bool OpenVkBeleg(int belId) => ExecuteAccAppFunction("gbOpenDataEditPart", "ediVKBelegerfassung.Sage.Wawi", belId.ToString());

        /// <summary>
        /// The Beleg overloads of OpenVkBeleg and OpenEkBeleg pass the converted document to the
        /// same host function; only the int overloads differ, by the edit part name.
        /// </summary>
        public bool OpenVkBeleg(Beleg beleg) => ExecuteAccAppFunction("gbLoadNewBeleg", beleg.ToAbfBeleg());

        public bool OpenEkBeleg(int belId) => ExecuteAccAppFunction("gbOpenDataEditPart", "ediEKBelegerfassung.Sage.Wawi", belId.ToString());

        public bool OpenEkBeleg(Beleg beleg) => ExecuteAccAppFunction("gbLoadNewBeleg", beleg.ToAbfBeleg());

        /// <summary>
        /// Any Erfassungsart other than Verkauf goes to OpenEkBeleg.
        /// </summary>
        public bool OpenBeleg(Beleg beleg)
        {
            if (beleg.Erfassungsart == Erfassungsart.Verkauf)
                return OpenVkBeleg(beleg);

            return OpenEkBeleg(beleg);
        }

        /// <summary>
        /// For vorId 42 the parameter string reads "Parameter1:=VorID; Parameter1Value:=42;
        /// Parameter1Type:=lng".
        /// </summary>
        public bool OpenVerkaufsvorgang(int vorId)
            => ExecuteAccAppFunction("gbOpenAuskunftParameter", "mdtVKVorgangBelege.Sage.Wawi", $"Parameter1:=VorID; Parameter1Value:={vorId}; Parameter1Type:=lng");

        public bool OpenEinkaufsvorgang(int vorId)
            => ExecuteAccAppFunction("gbOpenAuskunftParameter", "mdtEKVorgangBelege.Sage.Wawi", $"Parameter1:=VorID; Parameter1Value:={vorId}; Parameter1Type:=lng");

        /// <summary>
        /// A null or empty auspraegungid is sent as "0".
        /// </summary>
        public bool OpenSammelMappeArtikel(string artikelnummer, string auspraegungid)
            => ExecuteAccAppFunction("gbArtikelOpenSammelmappe", artikelnummer, string.IsNullOrEmpty(auspraegungid) ? "0" : auspraegungid);

        public SageAccessWrapper(dynamic accApp)
        {
            _accApp = accApp;
        }

        /// <summary>
        /// Null arguments are dropped before the call, so later ones shift left: OpenKunde(5, null)
        /// runs the function with only 1 and 5. With no host object the method returns false, and
        /// any exception from the call is logged and also turns into false.
        /// </summary>
        private bool ExecuteAccAppFunction(string functionName, object p1 = null, object p2 = null, object p3 = null)
        {
            Log.Verbose($"SageAccessWrapper.ExecuteAccAppFunction Aufruf mit '{functionName}'");
            if (_accApp == null)
                return false;

            try
            {
                var relevantParameters = new object[] { p1, p2, p3 }.Where(p => p != null).ToArray();

                switch (relevantParameters.Length)
                {
                    case 0:
                        _accApp.Run(functionName);
                        return true;
                    case 1:
                        _accApp.Run(functionName, relevantParameters[0]);
                        return true;
                    case 2:
                        _accApp.Run(functionName, relevantParameters[0], relevantParameters[1]);
                        return true;
                    case 3:
                        _accApp.Run(functionName, relevantParameters[0], relevantParameters[1], relevantParameters[2]);
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"SageAccessWrapper.ExecuteAccAppFunction Fehler im Aufruf '{functionName}'", ex);
                return false;
            }
        }
   }
}
