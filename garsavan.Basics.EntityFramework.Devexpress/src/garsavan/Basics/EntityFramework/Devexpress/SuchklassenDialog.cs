/*
 * Opens a modal search dialog for one kind of business record, or for a caller-supplied SELECT
 * statement, and returns the key the user picked. Every public OpenModal overload passes its
 * arguments to OpenModalIntern. OpenModalIntern registers the SqlConnection with EfHelper, makes
 * sure the database view behind the chosen Suchklasse exists, and builds the matching search
 * control with either a default or a caller filter. That control is hosted in frmSuchklasseHost.
 * Which views have been created is tracked in the static _dictSuchklasseSql, so each view batch is
 * sent at most once per process and key, while DialogDefaultSize and MaximizeDialog shape every
 * dialog opened afterwards.
 */
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;
using garsavan.Basics.EntityFramework.Devexpress.UI;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace garsavan.Basics.EntityFramework.Devexpress
{
	/// <summary>
	/// Static entry point; all state here is static, so view-creation flags and dialog size
	/// settings are shared by every caller in the process.
	/// </summary>
	public static class SuchklassenDialog
	{
		/// <summary>
		/// Each Sql* constant is a T-SQL batch that looks up its view in SYSOBJECTS with xtype 'V'
		/// and runs CREATE VIEW through EXEC only when the view is absent, because CREATE VIEW must
		/// be the only statement in its batch. Quotes inside the EXEC literal are therefore
		/// doubled. Views expose a KeyValue column, read with READUNCOMMITTED and turn -1 flags
		/// into BIT 1, else 0. This view adds stock summed from KHKLagerplatzbestaende per Mandant
		/// and Artikelnummer, showing 0 for articles without stock rows.
		/// </summary>
		public const string SqlArtikel = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseArtikel' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseArtikel AS\r\nSELECT KeyValue = A.Artikelnummer, A.Mandant, A.Artikelnummer, A.Matchcode, A.Bezeichnung1, A.Bezeichnung2, A.Basismengeneinheit BME, Aktiv = CAST(CASE WHEN A.Aktiv = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tAG.Artikelgruppe ArtikelgruppeNr, AG.Bezeichnung ArtikgelgruppeBezeichnung, Lagerbestand = ISNULL(L.Bestand, 0), A.Lagermengeneinheit Lagereinheit\r\nFROM KHKArtikel A WITH(READUNCOMMITTED)\r\nLEFT JOIN KHKArtikelgruppen AG WITH(READUNCOMMITTED) ON A.Mandant = AG.Mandant AND A.Artikelgruppe = AG.Artikelgruppe AND A.Vaterartikelgruppe = AG.VaterArtikelgruppe AND A.Hauptartikelgruppe = AG.Hauptartikelgruppe\r\nLEFT JOIN \r\n(\r\n\tSELECT LPB.Mandant, LPB.Artikelnummer, SUM(LPB.Bestand) Bestand\r\n\tFROM KHKLagerplatzbestaende LPB WITH(READUNCOMMITTED)\r\n\tGROUP BY LPB.Mandant, LPB.Artikelnummer\r\n) L ON A.Mandant = L.Mandant AND A.Artikelnummer = L.Artikelnummer\r\n')";

		/// <summary>
		/// Address view: KeyValue is Adresse cast to VARCHAR(15), and the location columns come
		/// from the Liefer* fields of KHKAdressen.
		/// </summary>
		public const string SqlAdresse = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseAdresse' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseAdresse AS\r\nSELECT KeyValue = CAST(A.Adresse AS VARCHAR(15)), A.Mandant, A.Adresse, A.Matchcode, A.Name1, A.Name2, Aktiv = CAST(CASE WHEN A.Aktiv = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tA.LieferLand Land, A.LieferPLZ PLZ, A.LieferOrt Ort, A.LieferStrasse Strasse, A.LieferZusatz Adresszusatz\r\nFROM KHKAdressen A WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Customer view: only KHKKontokorrent rows with KtoArt 'D' joined to their KHKAdressen
		/// row. The inner join drops accounts without a matching address, and KeyValue is the Kto.
		/// </summary>
		public const string SqlKunde = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseKunde' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseKunde AS\r\nSELECT KeyValue = K.Kto, K.Mandant, K.Kto Kundennummer, A.Adresse, K.Matchcode, A.Name1, A.Name2, Aktiv = CAST(CASE WHEN K.Aktiv = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tK.EULand, K.Referenznummer, A.LieferLand Land, A.LieferPLZ PLZ, A.LieferOrt Ort, A.LieferStrasse Strasse, A.LieferZusatz Adresszusatz\r\nFROM KHKKontokorrent K WITH(READUNCOMMITTED)\r\nJOIN KHKAdressen A WITH(READUNCOMMITTED) ON K.Mandant = A.Mandant AND K.Adresse = A.Adresse AND K.KtoArt = ''D''\r\n')";

		/// <summary>
		/// Same shape as SqlKunde, restricted to KtoArt 'K' and naming the account column
		/// Lieferantennummer.
		/// </summary>
		public const string SqlLieferant = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseLieferant' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseLieferant AS\r\nSELECT KeyValue = K.Kto, K.Mandant, K.Kto Lieferantennummer, A.Adresse, K.Matchcode, A.Name1, A.Name2, Aktiv = CAST(CASE WHEN K.Aktiv = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tK.EULand, K.Referenznummer, A.LieferLand Land, A.LieferPLZ PLZ, A.LieferOrt Ort, A.LieferStrasse Strasse, A.LieferZusatz Adresszusatz\r\nFROM KHKKontokorrent K WITH(READUNCOMMITTED)\r\nJOIN KHKAdressen A WITH(READUNCOMMITTED) ON K.Mandant = A.Mandant AND K.Adresse = A.Adresse AND K.KtoArt = ''K''\r\n')";

		/// <summary>
		/// Projects with the matchcode of their client account (KtoArt 'D') and the KHKGruppen
		/// Bezeichnung of Typ 40043 as Projektstatus. Both joins are LEFT, so projects lacking
		/// either still appear, and a missing status reads '&lt;ohne Status&gt;'.
		/// </summary>
		public const string SqlProjekt = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseProjekt' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseProjekt AS\r\nSELECT KeyValue = P.Projektnummer, P.Mandant, P.Projektnummer, P.Matchcode, Aktiv = CAST(CASE WHEN P.Aktiv = -1 THEN 1 ELSE 0 END AS BIT), P.Projektbeginn, P.Projektende, \r\n\tProjektstatus = ISNULL(G.Bezeichnung, ''<ohne Status>''), K.Matchcode Auftraggeber\r\nFROM KHKProjekte P WITH(READUNCOMMITTED)\r\nLEFT JOIN KHKKontokorrent K WITH(READUNCOMMITTED) ON P.Mandant = K.Mandant AND P.Auftraggeber = K.Kto AND K.KtoArt = ''D''\r\nLEFT JOIN KHKGruppen G WITH(READUNCOMMITTED) ON P.Mandant = G.Mandant AND P.Projektgruppe = G.Gruppe AND G.Typ = 40043\r\n')";

		/// <summary>
		/// Article groups keyed by TempSelectKey cast to VARCHAR(10), with the count of articles
		/// where Aktiv = -1, matched on Mandant and all three group levels. Groups without active
		/// articles show 0.
		/// </summary>
		public const string SqlArtikelgruppe = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseArtikelgruppe' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseArtikelgruppe AS\r\nSELECT KeyValue = CAST(AG.TempSelectKey AS VARCHAR(10)), \r\n\tAG.Mandant, AG.Hauptartikelgruppe, AG.VaterArtikelgruppe, AG.Artikelgruppe, AG.Gruppenebene, AG.HatUntergruppen, AG.Bezeichnung, AktiveArtikelAnzahl = ISNULL(A.Anzahl, 0)\r\nFROM KHKArtikelgruppen AG WITH(READUNCOMMITTED)\r\nLEFT JOIN\r\n(\r\n\tSELECT A.Mandant, A.Artikelgruppe, A.Hauptartikelgruppe, A.Vaterartikelgruppe, Anzahl = COUNT(*)\r\n\tFROM KHKArtikel A WITH(READUNCOMMITTED)\r\n\tWHERE A.Aktiv = -1\r\n\tGROUP BY A.Mandant, A.Artikelgruppe, A.Hauptartikelgruppe, A.Vaterartikelgruppe\r\n) A ON AG.Mandant = A.Mandant AND AG.Artikelgruppe = A.Artikelgruppe AND AG.Hauptartikelgruppe = A.Hauptartikelgruppe AND AG.VaterArtikelgruppe = A.Vaterartikelgruppe\r\n')";

		/// <summary>
		/// Sales documents keyed by BelID, with the fulfilment flag and project of their process
		/// and the number of positions that carry an Artikelnummer. Documents without such
		/// positions show 0.
		/// </summary>
		public const string SqlVerkaufsbeleg = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseVerkaufsbeleg' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseVerkaufsbeleg AS\r\nSELECT KeyValue = CAST(B.BelID AS VARCHAR(10)), B.Mandant, B.BelID, B.Belegart, B.Belegjahr, B.Belegnummer, B.Belegdatum,\r\n\tB.VorID Vorgang, B.Matchcode Belegmatchcode, B.Bearbeiter, ISNULL(Pos.Anzahl, 0) AnzahlArtikelPos,\r\n\tB.A0Empfaenger Kundennummer, B.A0Matchcode Kundenmatchcode, VorgangErfuellt = CAST(CASE WHEN V.GGErfuellt = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tB.Referenznummer IhreBelegnummer, B.Referenzzeichen IhrZeichen, B.Wkz, B.Bruttobetrag, B.Nettobetrag,\r\n\tP.Projektnummer, P.Matchcode Projektmatchcode\r\nFROM KHKVKBelege B WITH(READUNCOMMITTED)\r\nLEFT JOIN KHKVKVorgaenge V WITH(READUNCOMMITTED) ON V.Mandant = B.Mandant AND V.VorID = B.VorID\r\nLEFT JOIN KHKProjekte P WITH(READUNCOMMITTED) ON P.Mandant = V.Mandant AND P.Projektnummer = V.Projektnummer\r\nLEFT JOIN\r\n(\r\n\tSELECT Mandant, BelID, COUNT(*) Anzahl\r\n\tFROM KHKVKBelegePositionen WITH(READUNCOMMITTED)\r\n\tWHERE Artikelnummer IS NOT NULL\r\n\tGROUP BY Mandant, BelID\r\n) Pos ON B.Mandant = Pos.Mandant AND B.BelID = Pos.BelID\r\n')";

		/// <summary>
		/// Purchase documents like SqlVerkaufsbeleg, but Projekt is derived from positions with an
		/// Artikelnummer. No non-null Projektnummer gives '&lt;kein Projekt&gt;', exactly one gives
		/// MAX(Projektnummer), and three positions with a project number give '&lt;3 Projekte&gt;'.
		/// </summary>
		public const string SqlEinkaufsbeleg = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseEinkaufsbeleg' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseEinkaufsbeleg AS\r\nSELECT KeyValue = CAST(B.BelID AS VARCHAR(10)), B.Mandant, B.BelID, B.Belegart, B.Belegjahr, B.Belegnummer, B.Belegdatum,\r\n\tB.VorID Vorgang, B.Matchcode Belegmatchcode, B.Bearbeiter, ISNULL(Pos.Artikel, 0) AnzahlArtikelPos,\r\n\tB.A0Empfaenger Lieferantennummer, B.A0Matchcode Lieferantenmatchcode, VorgangErfuellt = CAST(CASE WHEN V.GGErfuellt = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tB.Referenznummer IhreBelegnummer, B.Referenzzeichen IhrZeichen, B.Wkz, B.Bruttobetrag, B.Nettobetrag,\r\n\tProjekt = CASE ISNULL(Pos.Projekte, 0) WHEN 0 THEN ''<kein Projekt>'' WHEN 1 THEN ProjektMax ELSE ''<'' + CAST(Pos.Projekte AS VARCHAR(10)) + '' Projekte>'' END\r\nFROM KHKEKBelege B WITH(READUNCOMMITTED)\r\nLEFT JOIN KHKEKVorgaenge V WITH(READUNCOMMITTED) ON V.Mandant = B.Mandant AND V.VorID = B.VorID\r\nLEFT JOIN\r\n(\r\n\tSELECT Mandant, BelID, COUNT(*) Artikel, COUNT(Projektnummer) Projekte, MAX(Projektnummer) ProjektMax\r\n\tFROM KHKEKBelegePositionen WITH(READUNCOMMITTED)\r\n\tWHERE Artikelnummer IS NOT NULL\r\n\tGROUP BY Mandant, BelID\r\n) Pos ON B.Mandant = Pos.Mandant AND B.BelID = Pos.BelID\r\n')";

		/// <summary>
		/// Purchase processes with their supplier, joined inner on KtoArt 'K'. Jahr is
		/// YEAR(Erstanlage), the column the default filter in OpenModalIntern names. GGBestellt,
		/// GGGeliefert and GGBerechnet are summed over the process positions, giving 0 when there
		/// are none.
		/// </summary>
		public const string SqlEinkaufsvorgang = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseEinkaufsvorgang' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseEinkaufsvorgang AS\r\nSELECT KeyValue = CAST(V.VorID AS VARCHAR(10)), V.Mandant, V.VorID, YEAR(V.Erstanlage) Jahr, VorgangErfuellt = CAST(CASE WHEN V.GGErfuellt = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tV.Matchcode,V.Erstanlage, K.Kto Lieferantennummer, K.Matchcode Lieferantenmatchcode, V.WertEW,\r\n\tISNULL(VorPos.VorgaengePositionen, 0) VorPosAnzahl, ISNULL(VorPos.Bestellt, 0) Bestellt, ISNULL(VorPos.Geliefert, 0) Geliefert, ISNULL(VorPos.Berechnet, 0) Berechnet\r\nFROM KHKEKVorgaenge V WITH(READUNCOMMITTED)\r\nJOIN KHKKontokorrent K WITH(READUNCOMMITTED) ON V.Mandant = K.Mandant AND V.Empfaenger = K.Kto AND K.KtoArt = ''K''\r\nLEFT JOIN\r\n(\r\n\tSELECT Mandant, VorID, VorgaengePositionen = COUNT(VorPosID), Bestellt = SUM(GGBestellt), Geliefert = SUM(GGGeliefert), Berechnet = SUM(GGBerechnet)\r\n\tFROM KHKEKVorgaengePositionen WITH(READUNCOMMITTED)\r\n\tGROUP BY Mandant, VorID\r\n) VorPos ON V.Mandant = VorPos.Mandant AND V.VorID = VorPos.VorID\r\n')";

		/// <summary>
		/// Mirror of SqlEinkaufsvorgang over the KHKVK tables, joining accounts with KtoArt 'D' and
		/// also exposing Projektnummer.
		/// </summary>
		public const string SqlVerkaufsvorgang = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseVerkaufsvorgang' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseVerkaufsvorgang AS\r\nSELECT KeyValue = CAST(V.VorID AS VARCHAR(10)), V.Mandant, V.VorID, YEAR(V.Erstanlage) Jahr, VorgangErfuellt = CAST(CASE WHEN V.GGErfuellt = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tV.Matchcode, V.Projektnummer, V.Erstanlage, K.Kto Kundennummer, K.Matchcode Kundenmatchcode, V.WertEW,\r\n\tISNULL(VorPos.VorgaengePositionen, 0) VorPosAnzahl, ISNULL(VorPos.Bestellt, 0) Bestellt, ISNULL(VorPos.Geliefert, 0) Geliefert, ISNULL(VorPos.Berechnet, 0) Berechnet\r\nFROM KHKVKVorgaenge V WITH(READUNCOMMITTED)\r\nJOIN KHKKontokorrent K WITH(READUNCOMMITTED) ON V.Mandant = K.Mandant AND V.Empfaenger = K.Kto AND K.KtoArt = ''D''\r\nLEFT JOIN\r\n(\r\n\tSELECT Mandant, VorID, VorgaengePositionen = COUNT(VorPosID), Bestellt = SUM(GGBestellt), Geliefert = SUM(GGGeliefert), Berechnet = SUM(GGBerechnet)\r\n\tFROM KHKVKVorgaengePositionen WITH(READUNCOMMITTED)\r\n\tGROUP BY Mandant, VorID\r\n) VorPos ON V.Mandant = VorPos.Mandant AND V.VorID = VorPos.VorID\r\n')";

		/// <summary>
		/// Production orders keyed by BelID, with the flags Aktiv, IstEingelastet, IstBegonnen and
		/// IstBeendet as BIT columns. IstEingelastet is also selected in its raw form.
		/// </summary>
		public const string SqlFertigungsauftrag = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseFertigungsauftrag' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseFertigungsauftrag AS\r\nSELECT KeyValue = CAST(B.BelID AS VARCHAR(10)), B.Mandant, B.BelID, B.BelID [FA-Nummer], B.Artikelnummer, B.Matchcode, B.Belegjahr,\r\n\tAktiv = CAST(CASE WHEN B.Aktiv = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tEingelastet = CAST(CASE WHEN B.IstEingelastet = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tBegonnen = CAST(CASE WHEN B.IstBegonnen = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tBeendet = CAST(CASE WHEN B.IstBeendet = -1 THEN 1 ELSE 0 END AS BIT),\r\n\tB.Sollstarttermin, B.Iststarttermin, B.Sollendtermin, B.IstEingelastet, B.Fertigungmenge, B.Istmenge, B.Sollmenge\r\nFROM KHKPpsFaBelege B WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Cost centres are the KHKKostenstellen rows whose KstPreset is 'T'.
		/// </summary>
		public const string SqlKostenstelle = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseKostenstelle' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseKostenstelle AS\r\nSELECT KeyValue = CAST(K.KstStelle AS VARCHAR(10)), K.Mandant, K.KstStelle,\r\n\tAktiv = CAST(CASE WHEN K.Aktiv = -1 THEN 1 ELSE 0 END AS BIT), K.Bezeichnung, K.HauptKstTraeger, K.VerdichtungAuf\r\nFROM KHKKostenstellen K WITH(READUNCOMMITTED)\r\nWHERE K.KstPreset = ''T''\r\n')";

		/// <summary>
		/// Same projection over the same table as SqlKostenstelle; only the KstPreset filter
		/// differs ('R'), so a row never appears in both views.
		/// </summary>
		public const string SqlKostentraeger = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseKostentraeger' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseKostentraeger AS\r\nSELECT KeyValue = CAST(K.KstStelle AS VARCHAR(10)), K.Mandant, K.KstStelle,\r\n\tAktiv = CAST(CASE WHEN K.Aktiv = -1 THEN 1 ELSE 0 END AS BIT), K.Bezeichnung, K.HauptKstTraeger, K.VerdichtungAuf\r\nFROM KHKKostenstellen K WITH(READUNCOMMITTED)\r\nWHERE K.KstPreset = ''R''\r\n')";

		/// <summary>
		/// Tax codes with Lieferschwelle as BIT. Unlike most views here, it has no Mandant column.
		/// </summary>
		public const string SqlKSteuercode = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseSteuercode' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseSteuercode AS\r\nSELECT KeyValue = CAST(K.Steuercode AS VARCHAR(10)), K.Steuercode, K.Bezeichnung, K.Land, K.Steuersatz, \r\n\tLieferschwelle = CAST(CASE WHEN K.Lieferschwelle = -1 THEN 1 ELSE 0 END AS BIT), K.GueltigAb\r\nFROM KHKSteuertabelle K WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Payment terms keyed by Zahlungskond, with the net condition and two discount conditions
		/// and percentages. There is no Mandant column.
		/// </summary>
		public const string SqlZahlungskondition = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseZahlungskondition' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseZahlungskondition AS\r\nSELECT KeyValue = Z.Zahlungskond, Z.Zahlungskond Zahlungskondition, Z.Bezeichnung, Z .Inkassoart, Z.Nettobedingung, \r\n\tZ.Skontobedingung1, Z.Skontobedingung2, Z.Skontoprozent1, Z.Skontoprozent2\r\nFROM KHKZahlungskonditionen Z WITH(READUNCOMMITTED)\r\n\r\n')";

		/// <summary>
		/// Employees keyed by Nummer, including UserName as Benutzername.
		/// </summary>
		public const string SqlMitarbeiter = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseMitarbeiter' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseMitarbeiter AS\r\nSELECT KeyValue = T.Nummer, T.Mandant, T.Nummer Mitarbeiternummer, T.Matchcode, T.UserName Benutzername,\r\n\tAktiv = CAST(CASE WHEN T.Aktiv = -1 THEN 1 ELSE 0 END AS BIT), T.Vorname, T.Nachname\r\nFROM KHKMitarbeiter T WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Document types from purchase and sales, stacked with UNION ALL and marked by Bereich
		/// 'Einkauf' or 'Verkauf'. KeyValue is Kennzeichen alone, so a Kennzeichen present in both
		/// areas yields two rows with one key. Nummernkreis shows the Bezeichnung of the type it
		/// names, or '&lt;nicht vorhanden&gt;' when none matches.
		/// </summary>
		public const string SqlBelegart = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseBelegart' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseBelegart AS\r\nSELECT KeyValue = E.Kennzeichen, E.Kennzeichen, Bereich = ''Einkauf'', E.Bezeichnung Belegart, \r\n\tCAST(CASE WHEN E.GGBestellt = -1 THEN 1 ELSE 0 END AS BIT) Bestelltwirkung,\r\n\tCAST(CASE WHEN E.GGGeliefert = -1 THEN 1 ELSE 0 END AS BIT) Geliefertwirkung,\r\n\tCAST(CASE WHEN E.GGBerechnet = -1 THEN 1 ELSE 0 END AS BIT) Berechnetwirkung,\r\n\tNummernkreis = ISNULL((SELECT TOP 1 Bezeichnung FROM KHKEKBelegarten WHERE Kennzeichen = E.Nummernkreis), ''<nicht vorhanden>'')\r\nFROM KHKEKBelegarten E WITH(READUNCOMMITTED)\r\nUNION ALL\r\nSELECT KeyValue = V.Kennzeichen, V.Kennzeichen, Bereich = ''Verkauf'', V.Bezeichnung Belegart, \r\n\tCAST(CASE WHEN V.GGBestellt = -1 THEN 1 ELSE 0 END AS BIT) Bestelltwirkung,\r\n\tCAST(CASE WHEN V.GGGeliefert = -1 THEN 1 ELSE 0 END AS BIT) Geliefertwirkung,\r\n\tCAST(CASE WHEN V.GGBerechnet = -1 THEN 1 ELSE 0 END AS BIT) Berechnetwirkung,\r\n\tNummernkreis = ISNULL((SELECT TOP 1 Bezeichnung FROM KHKVKBelegarten WHERE Kennzeichen = V.Nummernkreis), ''<nicht vorhanden>'')\r\nFROM KHKVKBelegarten V WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Sales representatives keyed by Vertreternummer.
		/// </summary>
		public const string SqlVertreter = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseVertreter' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseVertreter AS\r\nSELECT KeyValue = V.Vertreternummer, V.Mandant, V.Vertreternummer, V.Matchcode, V.Aufnahme,\r\n\tCAST(CASE WHEN V.Aktiv = -1 THEN 1 ELSE 0 END AS BIT) Aktiv\r\nFROM KHKVertreter V WITH(READUNCOMMITTED)\r\n')";

		/// <summary>
		/// Storage locations with stock summed over all their places through KHKLagerplaetze,
		/// showing 0 when a location has no stock rows.
		/// </summary>
		public const string SqlLagerort = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseLagerort' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseLagerort AS\r\nSELECT KeyValue = L.Lagerkennung, L.Mandant, L.Lagerkennung, L.Bezeichnung,\r\n\tCAST(CASE WHEN L.Aktiv = -1 THEN 1 ELSE 0 END AS BIT) Aktiv, \r\n\tCAST(CASE WHEN L.IstSperrlager = -1 THEN 1 ELSE 0 END AS BIT) Sperrlager,\r\n\tCAST(CASE WHEN L.IstDispoLager = -1 THEN 1 ELSE 0 END AS BIT) Dispolager,\r\n\tCAST(CASE WHEN L.IstFremdlager = -1 THEN 1 ELSE 0 END AS BIT) Fremdlager,\r\n\tISNULL(Bestand.Bestand, 0) Bestand\r\nFROM KHKLagerorte L WITH(READUNCOMMITTED)\r\nLEFT JOIN\r\n(\r\n\tSELECT LPB.Mandant, LP.Lagerkennung, Bestand = SUM(LPB.Bestand)\r\n\tFROM KHKLagerplatzbestaende LPB WITH(READUNCOMMITTED)\r\n\tJOIN KHKLagerplaetze LP WITH(READUNCOMMITTED) ON LPB.Mandant = LP.Mandant AND LPB.PlatzID = LP.PlatzID\r\n\tGROUP BY LPB.Mandant, LP.Lagerkennung\r\n) Bestand ON L.Mandant = Bestand.Mandant AND L.Lagerkennung = Bestand.Lagerkennung\r\n')";

		/// <summary>
		/// Storage places with the flags of their location and their own summed stock as
		/// Platzbestand. The inner join to KHKLagerorte drops places whose location row is missing.
		/// </summary>
		public const string SqlLagerplatz = "\r\nIF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME='iskVwCustomSuchklasseLagerplatz' AND xtype='V')\r\n\tEXEC ('\r\nCREATE VIEW iskVwCustomSuchklasseLagerplatz AS\r\nSELECT KeyValue = L.PlatzID, L.Mandant, L.PlatzID, L.Lagerkennung, L.Kurzbezeichnung, L.Platzbezeichnung,\r\n\tCAST(CASE WHEN LO.Aktiv = -1 THEN 1 ELSE 0 END AS BIT) Aktiv, \r\n\tCAST(CASE WHEN LO.IstSperrlager = -1 THEN 1 ELSE 0 END AS BIT) Sperrlager,\r\n\tCAST(CASE WHEN LO.IstDispoLager = -1 THEN 1 ELSE 0 END AS BIT) Dispolager,\r\n\tCAST(CASE WHEN LO.IstFremdlager = -1 THEN 1 ELSE 0 END AS BIT) Fremdlager,\r\n\tISNULL(Bestand.Bestand, 0) Platzbestand\r\nFROM KHKLagerplaetze L WITH(READUNCOMMITTED)\r\nJOIN KHKLagerorte LO WITH(READUNCOMMITTED) ON L.Mandant = LO.Mandant AND L.Lagerkennung = LO.Lagerkennung\r\nLEFT JOIN\r\n(\r\n\tSELECT LPB.Mandant, LPB.PlatzID, Bestand = SUM(LPB.Bestand)\r\n\tFROM KHKLagerplatzbestaende LPB WITH(READUNCOMMITTED)\r\n\tGROUP BY LPB.Mandant, LPB.PlatzID\r\n) Bestand ON L.Mandant = Bestand.Mandant AND L.PlatzID = Bestand.PlatzID\r\n')";

		/// <summary>
		/// Maps each Suchklasse to a created flag and the batch for its view. CreateViewIfMissing
		/// flips the flag to true right before sending the batch. The three Belegart keys share
		/// SqlBelegart but have separate flags, so each key can send the batch once. The indexer
		/// throws KeyNotFoundException for a Suchklasse without an entry.
		/// </summary>
		private static readonly Dictionary<Suchklasse, Tuple<bool, string>> _dictSuchklasseSql = new Dictionary<Suchklasse, Tuple<bool, string>>
		{
			{Suchklasse.Artikel, new Tuple<bool, string>(false, 
					SqlArtikel)},

			{Suchklasse.Adresse, new Tuple<bool, string>(false, 
                    SqlAdresse)},

			{Suchklasse.Kunde, new Tuple<bool, string>(false,
                    SqlKunde)},

			{Suchklasse.Lieferant, new Tuple<bool, string>(false,
                    SqlLieferant)},

			{Suchklasse.Projekt, new Tuple<bool, string>(false,
                    SqlProjekt)},

			{Suchklasse.Artikelgruppe, new Tuple<bool, string>(false,
                   SqlArtikelgruppe)},

			{Suchklasse.Verkaufsbeleg, new Tuple<bool, string>(false,
                    SqlVerkaufsbeleg)},

			{Suchklasse.Einkaufsbeleg, new Tuple<bool, string>(false,
                    SqlEinkaufsbeleg)},

			{Suchklasse.Einkaufsvorgang, new Tuple<bool, string>(false, 
					SqlEinkaufsvorgang)},

			{Suchklasse.Verkaufsvorgang, new Tuple<bool, string>(false, 
					SqlVerkaufsvorgang)},

			{Suchklasse.Fertigungsauftrag, new Tuple<bool, string>(false, 
					SqlFertigungsauftrag)},

			{Suchklasse.Kostenstelle, new Tuple<bool, string>(false, 
					SqlKostenstelle)},

			{Suchklasse.Kostentraeger, new Tuple<bool, string>(false, 
					SqlKostentraeger)},

			{Suchklasse.Steuercode, new Tuple<bool, string>(false, 
					SqlKSteuercode)},

			{Suchklasse.Zahlungskondition, new Tuple<bool, string>(false, 
					SqlZahlungskondition)},

			{Suchklasse.Mitarbeiter, new Tuple<bool, string>(false, 
					SqlMitarbeiter)},

					// Ersatz: Kombiniert Ein- und Verkauf
			{Suchklasse.Belegart, new Tuple<bool, string>(false, 
					SqlBelegart)},

			{Suchklasse.BelegartEinkauf, new Tuple<bool, string>(false, 
					SqlBelegart)},

			{Suchklasse.BelegartVerkauf, new Tuple<bool, string>(false, 
					SqlBelegart)},

			{Suchklasse.Vertreter, new Tuple<bool, string>(false, 
					SqlVertreter)},

			{Suchklasse.Lagerort, new Tuple<bool, string>(false, 
					SqlLagerort)},

			{Suchklasse.Lagerplatz, new Tuple<bool, string>(false, 
					SqlLagerplatz)},
		};

		/// <summary>
		/// Benutzerdialog mit eigener SqlQuery starten für entsprechende Suchklasse!
		/// </summary>
		/// <remarks>Achtung!! Controll hinzufügen (this.controlsEdit.Add)! HandleLayout im Controll ausführen zum Speichern!</remarks>
		public static bool OpenModal(string customSqlSelectStatement, Form parent, SqlConnection conn, bool firstColumnVisible, out string result)
		{
			// The Suchklasse argument is replaced by CustomSql inside OpenModalIntern when the
			// statement is non-blank. A null, empty or whitespace statement leaves Artikel in
			// place and opens the article search with its default filter.
			return OpenModalIntern(Suchklasse.Artikel, parent, conn, 0, null, true, true, customSqlSelectStatement, firstColumnVisible, null, out result);
		}
        /// <summary>
        /// Search for a standard Suchklasse with its built-in default filter.
        /// </summary>
        public static bool OpenModal(Suchklasse suchklasse, Form parent, SqlConnection conn, short mandantId, out string result)
        {
            // useDefaultFilterString is true, so the null filter is replaced per class before the
            // control is built; firstColumnVisible stays null because only the custom branch reads
            // it.
            return OpenModalIntern(suchklasse, parent, conn, mandantId, null, true, true, null, null, null, out result);
        }
        /// <param name="activeFilterString">zugrunde liegender filter</param>
        public static bool OpenModal(Suchklasse suchklasse, Form parent, SqlConnection conn, short mandantId, string activeFilterString, bool allowFilterChanges, out string result)
        {
            // useDefaultFilterString is false, so activeFilterString reaches the control unchanged
            // (a null included) and the per-class default is skipped.
            return OpenModalIntern(suchklasse, parent, conn, mandantId, activeFilterString, false, allowFilterChanges, null, null, null, out result);
        }

        /// <summary>
        /// Benutzerdialog mit eigener SqlQuery starten für entsprechende Suchklasse!
        /// </summary>
        /// <remarks>Achtung!! Controll hinzufügen (this.controlsEdit.Add)! HandleLayout im Controll ausführen zum Speichern!</remarks>
        /// <param name="uniquenameCustomSql">muss eineindeutig sein</param>
        public static bool OpenModal(string customSqlSelectStatement, string uniquenameCustomSql, Form parent, SqlConnection conn, bool firstColumnVisible, out string result)
        {
            // Like the first overload, but uniquenameCustomSql is handed on to the
            // XtraUserControlCustomSql constructor.
            return OpenModalIntern(Suchklasse.Artikel, parent, conn, 0, null, true, true, customSqlSelectStatement, firstColumnVisible, uniquenameCustomSql, out result);
        }
        /// <summary>
        /// Standard search with a caller-chosen unique name and the per-class default filter.
        /// </summary>
        public static bool OpenModal(Suchklasse suchklasse, string uniquenameCustomSql, Form parent, SqlConnection conn, short mandantId, out string result)
        {
            // Same as the overload without a name; uniquenameCustomSql is forwarded as
            // customSqlUniqueName.
            return OpenModalIntern(suchklasse, parent, conn, mandantId, null, true, true, null, null, uniquenameCustomSql, out result);
        }
        /// <param name="activeFilterString">zugrunde liegender filter</param>
        /// <param name="uniquenameCustomSql">muss eineindeutig sein</param>
        public static bool OpenModal(Suchklasse suchklasse, string uniquenameCustomSql, Form parent, SqlConnection conn, short mandantId, string activeFilterString, bool allowFilterChanges, out string result)
        {
            // Caller filter used verbatim, as in the matching overload without a name.
            return OpenModalIntern(suchklasse, parent, conn, mandantId, activeFilterString, false, allowFilterChanges, null, null, uniquenameCustomSql, out result);
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult.OK; result is then the
        /// dialog's Tag as a string, or null if Tag is not a string. On false, result is null,
        /// except for the default switch branch, which stores a message in it. Order matters:
        /// connection registration, then view creation, then building the control, then ShowDialog.
        /// </summary>
        private static bool OpenModalIntern(Suchklasse suchklasse, Form parent, SqlConnection conn, short mandantId, string activeFilterString, bool useDefaultFilterString, bool allowFilterChanges, string customSqlSelectStatement, bool? firstColumnVisible, string customSqlUniqueName, out string result)
		{
			// Out parameters must be assigned on every path, and this also makes every false
			// return other than the default branch yield null.
			result = null;

			// Runs before CreateViewIfMissing, which obtains its context from
			// EfHelper.GetEntities.
			EfHelper.RegisterSqlConnection(conn);

			// bei gesetztem customSqlStatement CustomSuchklasse! (create view missing irrelevant)
			if (!string.IsNullOrWhiteSpace(customSqlSelectStatement))
			{
				// A custom statement needs no view, so the dictionary is not consulted for this
				// path.
				suchklasse = Suchklasse.CustomSql;
			}
			// createView if missing
			else
			{
				// Sends the view batch at most once per process for this key; a key missing from
				// the dictionary throws here before any form exists.
				CreateViewIfMissing(suchklasse);
			}

			// Without a caller form an invisible Form is created, so Owner, CenterParent and
			// parent.Icon below still have an object to refer to.
			if (parent == null)
			{
				// The dialog centres on this form, and this form itself is centred on screen.
				parent = new Form
				{
					StartPosition = FormStartPosition.CenterScreen,
					Visible = false
				};
			}

			// The using disposes the dialog after ShowDialog returns or the default branch exits
			// early. The title uses the enum name, e.g. Suchklasse.Kunde gives " Kunde suchen..."
			// with a leading space; the custom path overwrites it further down.
			using (var frmSuchDialog = new frmSuchklasseHost
			{
				Owner = parent,
				StartPosition = FormStartPosition.CenterParent,
				Icon = parent.Icon,
				Text = (suchklasse != Suchklasse.CustomSql) ? $" {suchklasse} suchen..." : "Datensatz wählen..."
			})
			{
				// Every case below follows one pattern: pick the default filter when
				// useDefaultFilterString is set, create the control docked to fill with
				// AllowFilterChanges, and hand the result of Initialize to
				// AddUserControlSuchklasse.
				if (suchklasse != Suchklasse.CustomSql)
				{
					switch (suchklasse)
					{
						case Suchklasse.Artikel:
							// "Aktiv = True" names the BIT column the view derives from the -1
							// flag.
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlArtikel = new XtraUserControlArtikel
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							// The dialog's InvokeOkButton method is passed to the control as a
							// callback together with the Mandant and the filter.
							frmSuchDialog.AddUserControlSuchklasse(userControlArtikel.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));							

							break;

						case Suchklasse.Adresse:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlAdresse = new XtraUserControlAdresse
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(userControlAdresse.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Kunde:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlKunde = new XtraUserControlKunde
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlKunde.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Lieferant:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlLieferant = new XtraUserControlLieferant
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlLieferant.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Projekt:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlProjekt = new XtraUserControlProjekt
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlProjekt.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Artikelgruppe:
							// Artikelgruppe has no default filter, and AllowFilterChanges is not
							// assigned for this control.
							if (useDefaultFilterString) activeFilterString = null;

							var userControlArtikelgruppe = new XtraUserControlArtikelgruppe
							{
								Dock = DockStyle.Fill
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlArtikelgruppe.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Verkaufsbeleg:
							// The default restricts documents to the year of DateTime.Today at the
							// time of the call.
							if (useDefaultFilterString) activeFilterString = $"Belegjahr = {DateTime.Today.Year}";

							var userControlVerkaufsbeleg = new XtraUserControlVerkaufsbeleg
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlVerkaufsbeleg.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Einkaufsbeleg:
							if (useDefaultFilterString) activeFilterString = $"Belegjahr = {DateTime.Today.Year}";

							var userControlEinkaufsbeleg = new XtraUserControlEinkaufsbeleg
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlEinkaufsbeleg.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Verkaufsvorgang:
							// Jahr is the YEAR(Erstanlage) column of the process views.
							if (useDefaultFilterString) activeFilterString = $"Jahr = {DateTime.Today.Year}";

							var userControVerkaufsvorgang = new XtraUserControlVerkaufsvorgang
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControVerkaufsvorgang.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Einkaufsvorgang:
							if (useDefaultFilterString) activeFilterString = $"Jahr = {DateTime.Today.Year}";

							var userControEinkaufsvorgang = new XtraUserControlEinkaufsvorgang
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControEinkaufsvorgang.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Fertigungsauftrag:
							// Production orders default to the current Belegjahr, like the
							// document searches.
							if (useDefaultFilterString) activeFilterString = $"Belegjahr = {DateTime.Today.Year}";

							var userControlFertigungsauftrag = new XtraUserControlFertigungsauftrag
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlFertigungsauftrag.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Kostenstelle:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlKostenstelle = new XtraUserControlKostenstelle
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlKostenstelle.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Kostentraeger:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlKostentraeger = new XtraUserControlKostentraeger
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlKostentraeger.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Steuercode:
							// Tax codes have no default filter.
							if (useDefaultFilterString) activeFilterString = null;

							var userControlSteuercode = new XtraUserControlSteuercode
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlSteuercode.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Zahlungskondition:
							// Payment terms have no default filter.
							if (useDefaultFilterString) activeFilterString = null;

							var userControlZahlungskondition = new XtraUserControlZahlungskondition
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlZahlungskondition.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Mitarbeiter:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlMitarbeiter = new XtraUserControlMitarbeiter
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlMitarbeiter.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.BelegartVerkauf:
							if (useDefaultFilterString) activeFilterString = null;

							// Sales document types are created with true; the purchase case below
							// uses false and the combined case uses null, all backed by the one
							// SqlBelegart view.
							var userControlBelegart = new XtraUserControlBelegart(true)
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlBelegart.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.BelegartEinkauf:
							if (useDefaultFilterString) activeFilterString = null;

							var userControlBelegart1 = new XtraUserControlBelegart(false)
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlBelegart1.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Belegart:
							if (useDefaultFilterString) activeFilterString = null;

							var userControlBelegart2 = new XtraUserControlBelegart(null)
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlBelegart2.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Vertreter:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var userControlVertreter = new XtraUserControlVertreter
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								userControlVertreter.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Lagerort:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var XtraUserControlLagerort = new XtraUserControlLagerort
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								XtraUserControlLagerort.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						case Suchklasse.Lagerplatz:
							if (useDefaultFilterString) activeFilterString = "Aktiv = True";

							var XtraUserControlLagerplatz = new XtraUserControlLagerplatz
							{
								Dock = DockStyle.Fill, AllowFilterChanges = allowFilterChanges
							};

							frmSuchDialog.AddUserControlSuchklasse(
								XtraUserControlLagerplatz.Initialize(mandantId, frmSuchDialog.InvokeOkButton, activeFilterString));
							break;

						default:
							// Reached only for keys present in _dictSuchklasseSql that lack a case
							// here, since view creation runs first; the message is returned
							// through result with false.
							result = "Keine gültige Suchklasse übergeben oder Suchklasse noch nicht vollständig implementiert.";
							return false;
					}
				}
				else
				{
					// HideFirstColumn follows firstColumnVisible: true shows the first column,
					// while false or null hides it.
					var uCustomSql = new XtraUserControlCustomSql(customSqlUniqueName)
					{
						Dock = DockStyle.Fill,
						HideFirstColumn = !firstColumnVisible.GetValueOrDefault()
					};

					// The custom control gets no Mandant and no filter, only the callback and the
					// statement.
					var customSqlControl = uCustomSql.Initialize(frmSuchDialog.InvokeOkButton, customSqlSelectStatement);
					// Layout saving is set up only after the control has been added to the dialog,
					// and only when Item1 of the returned value is the XtraUserControlCustomSql.
					frmSuchDialog.AddUserControlSuchklasse(customSqlControl);
					(customSqlControl.Item1 as XtraUserControlCustomSql)?.HandleLayoutSaveForCustomSuchklasse();
					// Replaces the "Datensatz wählen..." title set when the dialog was
					// constructed.
					frmSuchDialog.Text = "Bitte Datensatz auswählen ...";
				}

				// Size is applied before the window state, so the restored size equals
				// DialogDefaultSize even when the dialog opens maximized.
				frmSuchDialog.Size = DialogDefaultSize;
                frmSuchDialog.WindowState = MaximizeDialog ? FormWindowState.Maximized : FormWindowState.Normal;

				// Blocks until the dialog closes; the result is read from DialogResult afterwards,
				// not from the return value.
				frmSuchDialog.ShowDialog();
				if (frmSuchDialog.DialogResult == DialogResult.OK)
				{
					// The selection travels back in the dialog's Tag; a null or non-string Tag
					// still returns true with a null result.
					result = frmSuchDialog.Tag as string;
					return true;
				}
			}

			// Cancel or any result other than OK leaves result at null.
			return false;
		}

		/// <summary>
		/// Sends the creation batch for a Suchklasse once per process. The batch checks SYSOBJECTS
		/// itself, so a view that already exists in the database is not created again.
		/// </summary>
		private static void CreateViewIfMissing(Suchklasse suchklasse)
		{
			// after call set flag
			var tupleSuchklasse = _dictSuchklasseSql[suchklasse];
			// A true flag means this process has already sent the batch for this key.
			if(tupleSuchklasse.Item1) return; // if it already excists - nothing to do here

			// Tuple is immutable, so a new one with the same SQL replaces the entry to record the
			// flag.
			_dictSuchklasseSql[suchklasse] = new Tuple<bool, string>(true, tupleSuchklasse.Item2);

			// Each call opens a context from EfHelper only for this command, and the using
			// disposes it afterwards.
			using (var db = EfHelper.GetEntities())
			{
				// execute sql
				db.Database.ExecuteSqlCommand(tupleSuchklasse.Item2,  Array.Empty<  object  >());
			}
		}

		/// <summary>
		/// Applied to every dialog opened afterwards; 1400 by 750 pixels until a caller changes it.
		/// </summary>
		public static Size DialogDefaultSize { get; set; } = new Size(1400, 750);
		/// <summary>
		/// When true, dialogs open maximized and DialogDefaultSize becomes their restored size.
		/// </summary>
		public static bool MaximizeDialog { get; set; } = false;
		
	}
}
