/*
 * Lists the print processes for sales or purchase documents and attaches each process's reports.
 * The method first asks whether extended printer control is active. That one flag chooses the
 * table queried here and is also handed to Bericht.GetCollection, so both levels always read the
 * same table family. Each process row starts a further report query while the outer reader is
 * still open.
 */
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using System;
using System.Collections.Generic;
using garsavan.Basics.Sage.Extensions;

namespace garsavan.Basics.Sage.Helpers.Printing
{
	[Obsolete("Seit Sage 9.0.8 gibt es in der garsavan.Basics.Sage im Namespace PrintingV2 die neueste, stabilste Version des PrintHelpers; bitte diesen verwenden!")]
	public class Druckprozess
    {
        public int Id { get; set; }
        public string Bezeichnung { get; set; }
        public IEnumerable<Bericht> Berichte { get; set; }

        /// <summary>
        /// Takes the user from the company's credential and the document key from the document, and
        /// turns cross-company lookup on. Only a Kundenbeleg counts as sales; every other
        /// Erfassungsart is treated as a purchase document.
        /// </summary>
        public static IEnumerable<Druckprozess> GetCollection(Mandant mandant, Beleg beleg)
        {
            return GetCollection(mandant, mandant.Credential.Name, beleg.Kennzeichen, true,
                (int)beleg.Erfassungsart == (int)Erfassungsart.Kundenbeleg);
        }

        public static IEnumerable<Druckprozess> GetCollection(Mandant mandant, string userName, string belegkennzeichen,
            bool mandantenUebergreifend = true, bool isVk = true)
        {
            var result = new List<Druckprozess>();
            var erweiterteSteuerung = mandant.IsErweiterteDruckersteuerungAktiv();
            // In extended mode Id is the TAN, otherwise the classic process number. That same Id
            // becomes the druckprozess key for the report query, which is why both sides must use
            // the same mode.
            var sql = erweiterteSteuerung == true ? @"select TAN AS Id, Bezeichnung
							from KHKDruckprozesse2
							where Typ = @Erfassungsart" : @"select Druckprozess AS Id, Bezeichnung
							from KHKDruckprozesse
							where Typ = @Erfassungsart";

            using (var cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Sql, sql))
            {
                // isVk false selects Lieferantenbeleg, so exactly one document type is listed per
                // call.
                cmd.AppendInParameter("Erfassungsart", typeof(int), isVk ? Erfassungsart.Kundenbeleg : Erfassungsart.Lieferantenbeleg);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new Druckprozess
                        {
                            Id = reader.GetInt32("Id"),
                            Bezeichnung = reader.GetString("Bezeichnung"),
                            Berichte = Bericht.GetCollection(mandant, userName, belegkennzeichen, reader.GetInt32("Id"), mandantenUebergreifend, erweiterteSteuerung)
                        };
                        result.Add(item);
                    }
                }
            }
            return result;
        }
    }
}
