/*
 * Loads the reports that belong to one print process, each with the printers and paper trays
 * assigned to the current user. The public GetCollection picks one of two private readers by a
 * flag: one reads the classic print-process tables and the other the extended tables whose names
 * end in "2". Each reader runs one SQL query built on left joins and turns every row into a
 * Bericht. A process with no report or printer assignment still yields rows, but their columns are
 * empty. Neither query fills Bezeichnung.
 */
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers.Printing
{
	[Obsolete("Seit Sage 9.0.8 gibt es in der garsavan.Basics.Sage im Namespace PrintingV2 die neueste, stabilste Version des PrintHelpers; bitte diesen verwenden!")]
	public class Bericht
	{
		public string Name { get; set; }
		public string Bezeichnung { get; set; }
		public string Drucker1 { get; set; }
		public string Drucker2 { get; set; }
		public string Drucker3 { get; set; }
		public string Schacht1 { get; set; }
		public string Schacht2 { get; set; }
		public string Schacht3 { get; set; }

		/// <summary>
		/// When erweiterteSteuerung is true, the call goes to GetCollection2, where druckprozess is
		/// a TAN of the extended tables. Otherwise the call has five arguments, so it binds to the
		/// private overload below and does not recurse into this method.
		/// </summary>
		public static IEnumerable<Bericht> GetCollection(Mandant mandant, string userName, string belegkennzeichen, int druckprozess, bool mandantenUebergreifend, bool erweiterteSteuerung)
		{
			if (erweiterteSteuerung)
			{
				return GetCollection2(mandant, userName, belegkennzeichen, druckprozess, mandantenUebergreifend);
			}
			else
			{
				return GetCollection(mandant, userName, belegkennzeichen, druckprozess, mandantenUebergreifend);
			}
		}

		private static IEnumerable<Bericht> GetCollection(Mandant mandant, string userName, string belegkennzeichen, int druckprozess, bool mandantenUebergreifend)
		{
			var result = new List<Bericht>();
			// BerichtName is assembled from the document type, the report, the partner and the
			// solution. For example, Typ 4000, Report "Rechnung" and null partner and solution
			// give "rptVKRechnung.Sage.Wawi". Any Typ other than 4000 or 4100 makes the CASE null,
			// so the whole name is null. The printer join looks for Report + "_" +
			// Belegkennzeichen, or just Report when the document key is null, because "_" + NULL
			// is NULL. A null user name is matched as "*".
			var sql = @"select case db.Typ when 4000 then 'rptVK' when 4100 then 'rptEK' end + db.Report + '.' + isnull(db.PartnerId, 'Sage') + '.' + isnull(db.LoesungId, 'Wawi') as BerichtName,
                p.Drucker,
                p.Drucker2,
                p.Drucker3,
                p.Papierschacht1,
                p.Papierschacht2,
                p.Papierschacht3
                from KHKDruckprozesse d
                left join KHKDruckprozesseDruckbelege ddb on d.Druckprozess = ddb.Druckprozess and d.Typ = ddb.Typ
                left join KHKDruckbelege db on db.Druckbeleg = ddb.Druckbeleg and db.Typ = ddb.Typ
                left join USysPrinters p on p.Bericht = db.Report + ISNULL('_' + @Belegkennzeichen, '') and p.UserName = ISNULL(@UserName, '*') and p.Mandant = @Mandant
                where d.Druckprozess = @Druckprozess";

			using (var cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Sql, sql))
			{
				cmd.AppendInParameter("Druckprozess", typeof(int), druckprozess);
				// Mandant 0 selects the cross-company printer assignments; otherwise the company's
				// own Id is used. Here it only narrows the printer join, so report rows still come
				// back when no assignment matches.
				cmd.AppendInParameter("Mandant", typeof(short), mandantenUebergreifend ? (short)0 : mandant.Id);
				cmd.AppendInParameter("Belegkennzeichen", typeof(string), belegkennzeichen);
				cmd.AppendInParameter("UserName", typeof(string), userName);
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var item = new Bericht
						{
							Name = reader.GetString("BerichtName"),
							Drucker1 = reader.GetString("Drucker"),
							Drucker2 = reader.GetString("Drucker2"),
							Drucker3 = reader.GetString("Drucker3"),
							Schacht1 = reader.GetString("Papierschacht1"),
							Schacht2 = reader.GetString("Papierschacht2"),
							Schacht3 = reader.GetString("Papierschacht3")
						};
						result.Add(item);
					}
				}
			}
			return result;
		}

		private static IEnumerable<Bericht> GetCollection2(Mandant mandant, string userName, string belegkennzeichen, int druckprozess, bool mandantenUebergreifend)
		{
			var result = new List<Bericht>();
			// The extended tables are linked by TAN. Only printer rows whose DruckerzuordnungAktiv
			// is -1 join, for the given user or for "*" when the user is null. Unlike the classic
			// query, Mandant sits in the WHERE clause, so it filters the print process itself.
			var sql = @"select ddb.BerichtName, 
                p.Drucker1, 
                p.Drucker2, 
                p.Drucker3,
                p.Papierschacht1, 
                p.Papierschacht2, 
                p.Papierschacht3
                from KHKDruckprozesse2 d
                left join KHKDruckprozesseDruckbelege2 ddb on d.TAN = ddb.DruckprozessTAN
                left join KHKDruckprozesseDruckbelegeBenutzer2 p on ddb.TAN = p.DruckbelegTAN and p.UserName = ISNULL(@UserName, '*') and DruckerzuordnungAktiv = -1
                where d.TAN = @Druckprozess and d.Mandant = @Mandant";

			using (var cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.Sql, sql))
			{
				cmd.AppendInParameter("Druckprozess", typeof(int), druckprozess);
				cmd.AppendInParameter("Mandant", typeof(short), mandantenUebergreifend ? (short)0 : mandant.Id);
				cmd.AppendInParameter("Belegkennzeichen", typeof(string), belegkennzeichen);
				cmd.AppendInParameter("UserName", typeof(string), userName);
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var item = new Bericht
						{
							Name = reader.GetString("BerichtName"),
							Drucker1 = reader.GetString("Drucker1"),
							Drucker2 = reader.GetString("Drucker2"),
							Drucker3 = reader.GetString("Drucker3"),
							Schacht1 = reader.GetString("Papierschacht1"),
							Schacht2 = reader.GetString("Papierschacht2"),
							Schacht3 = reader.GetString("Papierschacht3")
						};
						result.Add(item);
					}
				}
			}
			return result;
		}
	}
}
