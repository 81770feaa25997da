/*
 * Reads PPS downtime reasons (KHKPpsStillstandsbegruendungen) and employees (KHKMitarbeiter) over
 * the mandant's main ADO.NET connection. Results come back either as whole number-to-text
 * dictionaries or as single lookups by number or by text. Every method takes the same path: it
 * picks a query limited to the mandant's Id, or one without that filter when
 * mandantenuebergreifend is true, binds its parameters and reads the rows. The class holds no
 * state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.PPSBatch;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    public class PPSHelpers
    {
        /// <summary>
        /// Returns Stillstandnummer mapped to Bezeichnung for every downtime reason the query
        /// finds; an empty table gives an empty dictionary, not null.
        /// </summary>
        public Dictionary<string, string> GetPpsStillstandsGruende(Mandant mandant, bool mandantenuebergreifend = false)
        {
            Dictionary<string, string> dicStillstandGruende = new Dictionary<string, string>();
            string query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen where Mandant = @Mandant";

            // Dropping the Mandant filter spans all mandants, so the same Stillstandnummer can
            // come back once per mandant.
            if (mandantenuebergreifend) query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            // The Mandant parameter is bound only when the filtered query is used, because the
            // unfiltered text has no @Mandant placeholder.
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string stillstandnummer = reader.GetString("Stillstandnummer");
                    string bezeichnung = reader.GetString("Bezeichnung");
                    // The first row wins for a repeated key and later rows are skipped instead of
                    // throwing. The query has no ORDER BY, so across mandants the text kept for a
                    // number depends on the order the database returns rows.
                    if (!dicStillstandGruende.ContainsKey(stillstandnummer))
                    {
                        dicStillstandGruende.Add(stillstandnummer, bezeichnung);
                    }
                }
            }

            return dicStillstandGruende;
        }

        /// <summary>
        /// Same pattern as GetPpsStillstandsGruende, mapping employee Nummer to Matchcode, with
        /// repeated numbers kept from the first row read.
        /// </summary>
        public Dictionary<string, string> GetPpsMitarbeiter(Mandant mandant, bool mandantenuebergreifend = false)
        {
            Dictionary<string, string> dicMitarbeiter = new Dictionary<string, string>();
            string query = "select Nummer,Matchcode from KHKMitarbeiter where Mandant = @Mandant";
            if (mandantenuebergreifend) query = "select Nummer,Matchcode from KHKMitarbeiter";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string nummer = reader.GetString("Nummer");
                    string matchcode = reader.GetString("Matchcode");
                    if (!dicMitarbeiter.ContainsKey(nummer))
                    {
                        dicMitarbeiter.Add(nummer, matchcode);
                    }
                }
            }

            return dicMitarbeiter;
        }

        /// <summary>
        /// Looks up one employee by Nummer and returns (Nummer, Matchcode) as Item1 and Item2, or
        /// null when no row matches.
        /// </summary>
        public Tuple<string, string> GetPpsMitarbeiterByMitarbeiterNummer(Mandant mandant, string mitarbeiternummer, bool mandantenuebergreifend = false)
        {
            string query = "select Nummer,Matchcode from KHKMitarbeiter where Mandant = @Mandant and Nummer = @Nummer";
            if (mandantenuebergreifend) query = "select Nummer,Matchcode from KHKMitarbeiter where Nummer = @Nummer";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            // Values are passed as bound parameters, not pasted into the SQL text, so quotes in
            // mitarbeiternummer stay data.
            cmd.AppendInParameter("Nummer", typeof(string), mitarbeiternummer);
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                // Only the first row is read; across mandants, where several rows may match, which
                // one is returned is not fixed by the query.
                if (reader.Read())
                {
                    string nummer = reader.GetString("Nummer");
                    string matchcode = reader.GetString("Matchcode");
                    return new Tuple<string, string>(nummer, matchcode);
                }
            }

            return null;
        }

        /// <summary>
        /// Reverse lookup by Matchcode, returning (Nummer, Matchcode) or null. Matchcode is not the
        /// key of the dictionary methods, so more than one employee can share it, and only the
        /// first row is used.
        /// </summary>
        public Tuple<string, string> GetPpsMitarbeiterByMatchcode(Mandant mandant, string matchcode, bool mandantenuebergreifend = false)
        {
            string query = "select Nummer,Matchcode from KHKMitarbeiter where Mandant = @Mandant and Matchcode = @Matchcode";
            if (mandantenuebergreifend) query = "select Nummer,Matchcode from KHKMitarbeiter where Matchcode = @Matchcode";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            cmd.AppendInParameter("Matchcode", typeof(string), matchcode);
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    string nummer = reader.GetString("Nummer");
                    string match = reader.GetString("Matchcode");
                    return new Tuple<string, string>(nummer, match);
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up one downtime reason by its number and returns (Stillstandnummer, Bezeichnung),
        /// or null when nothing matches.
        /// </summary>
        public Tuple<string, string> GetPpsStillstandsGrundByStillstandsnummer(Mandant mandant, string stillstandnummer, bool mandantenuebergreifend = false)
        {
            string query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen where Mandant = @Mandant and Stillstandnummer = @Stillstandnummer";

            if (mandantenuebergreifend) query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen where Stillstandnummer = @Stillstandnummer";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            cmd.AppendInParameter("Stillstandnummer", typeof(string), stillstandnummer);
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    string nummer = reader.GetString("Stillstandnummer");
                    string bezeichnung = reader.GetString("Bezeichnung");
                    return new Tuple<string, string>(nummer, bezeichnung);
                }
            }

            return null;
        }

        /// <summary>
        /// Reverse lookup by Bezeichnung. As with the matchcode lookup, only the first matching row
        /// is returned, and the result is null when none exists.
        /// </summary>
        public Tuple<string, string> GetPpsStillstandsGrundByBezeichnung(Mandant mandant, string bezeichnung, bool mandantenuebergreifend = false)
        {
            string query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen where Mandant = @Mandant and Bezeichnung = @Bezeichnung";

            if (mandantenuebergreifend) query = "select Stillstandnummer,Bezeichnung from KHKPpsStillstandsbegruendungen where Bezeichnung = @Bezeichnung";

            IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Text, query);
            cmd.AppendInParameter("Bezeichnung", typeof(string), bezeichnung);
            if (!mandantenuebergreifend) cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    string nummer = reader.GetString("Stillstandnummer");
                    string bezeichn = reader.GetString("Bezeichnung");
                    return new Tuple<string, string>(nummer, bezeichn);
                }
            }

            return null;
        }

    }
}
