/*
 * Plain entity classes that EF maps column by column onto the search views, one class per view,
 * each read through the garsavanEntities set of the same name. No logic runs here; the mapping
 * rests on property names matching view columns, on CLR types matching SQL types, and on the key
 * attributes. A NULL reaching a non-nullable property makes the query throw while rows are read,
 * and a repeated key can merge rows. Belegart is the only class with a two-column key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace garsavan.Basics.EntityFramework.Devexpress.Data
{
	// One entity per search view (SuchklassenDialog.Sql*); the properties are the view's columns. Flags the
	// views cast to BIT are bool; KeyValue, the value the dialog hands back, is the key.

	public class iskVwCustomSuchklasseArtikel
	{
		/// <summary>
		/// EF identifies rows by this value; in a tracking query, two view rows with the same
		/// KeyValue come back as one object holding the first row's values.
		/// </summary>
		[Key]
		public string KeyValue { get; set; }
		/// <summary>
		/// short maps to smallint and is non-nullable, so a NULL Mandant in the view fails the
		/// whole query while it is read.
		/// </summary>
		public short Mandant { get; set; }
		/// <summary>
		/// With no Column attribute, every property must carry exactly the view's column name, or
		/// EF reports an invalid column when it queries.
		/// </summary>
		public string Artikelnummer { get; set; }
		public string Matchcode { get; set; }
		public string Bezeichnung1 { get; set; }
		public string Bezeichnung2 { get; set; }
		public string BME { get; set; }
		/// <summary>
		/// EF does not convert other integer types to bool, so a view column that is not BIT fails
		/// when rows are read.
		/// </summary>
		public bool Aktiv { get; set; }
		public string ArtikelgruppeNr { get; set; }
		public string ArtikgelgruppeBezeichnung { get; set; }
		/// <summary>
		/// A non-nullable decimal: a NULL in this column throws during materialisation.
		/// </summary>
		public decimal Lagerbestand { get; set; }
		public string Lagereinheit { get; set; }
	}

	public class iskVwCustomSuchklasseAdresse
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public int Adresse { get; set; }
		public string Matchcode { get; set; }
		public string Name1 { get; set; }
		public string Name2 { get; set; }
		public bool Aktiv { get; set; }
		public string Land { get; set; }
		public string PLZ { get; set; }
		public string Ort { get; set; }
		public string Strasse { get; set; }
		public string Adresszusatz { get; set; }
	}

	/// <summary>
	/// Same columns as Lieferant except that the number column is Kundennummer.
	/// </summary>
	public class iskVwCustomSuchklasseKunde
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Kundennummer { get; set; }
		public int Adresse { get; set; }
		public string Matchcode { get; set; }
		public string Name1 { get; set; }
		public string Name2 { get; set; }
		public bool Aktiv { get; set; }
		public string EULand { get; set; }
		public string Referenznummer { get; set; }
		public string Land { get; set; }
		public string PLZ { get; set; }
		public string Ort { get; set; }
		public string Strasse { get; set; }
		public string Adresszusatz { get; set; }
	}

	public class iskVwCustomSuchklasseLieferant
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Lieferantennummer { get; set; }
		public int Adresse { get; set; }
		public string Matchcode { get; set; }
		public string Name1 { get; set; }
		public string Name2 { get; set; }
		public bool Aktiv { get; set; }
		public string EULand { get; set; }
		public string Referenznummer { get; set; }
		public string Land { get; set; }
		public string PLZ { get; set; }
		public string Ort { get; set; }
		public string Strasse { get; set; }
		public string Adresszusatz { get; set; }
	}

	public class iskVwCustomSuchklasseProjekt
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Projektnummer { get; set; }
		public string Matchcode { get; set; }
		public bool Aktiv { get; set; }
		/// <summary>
		/// Nullable, so rows without a date load with null instead of failing.
		/// </summary>
		public DateTime? Projektbeginn { get; set; }
		public DateTime? Projektende { get; set; }
		public string Projektstatus { get; set; }
		public string Auftraggeber { get; set; }
	}

	public class iskVwCustomSuchklasseArtikelgruppe
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Hauptartikelgruppe { get; set; }
		public string VaterArtikelgruppe { get; set; }
		public string Artikelgruppe { get; set; }
		/// <summary>
		/// Kept as short? rather than bool, so both columns are read as nullable smallint.
		/// </summary>
		public short? Gruppenebene { get; set; }
		public short? HatUntergruppen { get; set; }
		public string Bezeichnung { get; set; }
		public int AktiveArtikelAnzahl { get; set; }
	}

	public class iskVwCustomSuchklasseVerkaufsbeleg
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		/// <summary>
		/// An ordinary column here; the entity key stays KeyValue.
		/// </summary>
		public int BelID { get; set; }
		public string Belegart { get; set; }
		public short? Belegjahr { get; set; }
		public int? Belegnummer { get; set; }
		public DateTime? Belegdatum { get; set; }
		public int? Vorgang { get; set; }
		public string Belegmatchcode { get; set; }
		public string Bearbeiter { get; set; }
		public int AnzahlArtikelPos { get; set; }
		public string Kundennummer { get; set; }
		public string Kundenmatchcode { get; set; }
		public bool VorgangErfuellt { get; set; }
		public string IhreBelegnummer { get; set; }
		public string IhrZeichen { get; set; }
		public string Wkz { get; set; }
		public decimal? Bruttobetrag { get; set; }
		public decimal? Nettobetrag { get; set; }
		public string Projektnummer { get; set; }
		public string Projektmatchcode { get; set; }
	}

	public class iskVwCustomSuchklasseEinkaufsbeleg
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public int BelID { get; set; }
		public string Belegart { get; set; }
		public short? Belegjahr { get; set; }
		public int? Belegnummer { get; set; }
		public DateTime? Belegdatum { get; set; }
		public int? Vorgang { get; set; }
		public string Belegmatchcode { get; set; }
		public string Bearbeiter { get; set; }
		public int AnzahlArtikelPos { get; set; }
		public string Lieferantennummer { get; set; }
		public string Lieferantenmatchcode { get; set; }
		public bool VorgangErfuellt { get; set; }
		public string IhreBelegnummer { get; set; }
		public string IhrZeichen { get; set; }
		public string Wkz { get; set; }
		public decimal? Bruttobetrag { get; set; }
		public decimal? Nettobetrag { get; set; }
		public string Projekt { get; set; }
	}

	/// <summary>
	/// Bestellt, Geliefert and Berechnet are non-nullable decimals, while WertEW accepts NULL.
	/// </summary>
	public class iskVwCustomSuchklasseEinkaufsvorgang
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public int VorID { get; set; }
		public int? Jahr { get; set; }
		public bool VorgangErfuellt { get; set; }
		public string Matchcode { get; set; }
		public DateTime? Erstanlage { get; set; }
		public string Lieferantennummer { get; set; }
		public string Lieferantenmatchcode { get; set; }
		public decimal? WertEW { get; set; }
		public int VorPosAnzahl { get; set; }
		public decimal Bestellt { get; set; }
		public decimal Geliefert { get; set; }
		public decimal Berechnet { get; set; }
	}

	public class iskVwCustomSuchklasseVerkaufsvorgang
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public int VorID { get; set; }
		public int? Jahr { get; set; }
		public bool VorgangErfuellt { get; set; }
		public string Matchcode { get; set; }
		public string Projektnummer { get; set; }
		public DateTime? Erstanlage { get; set; }
		public string Kundennummer { get; set; }
		public string Kundenmatchcode { get; set; }
		public decimal? WertEW { get; set; }
		public int VorPosAnzahl { get; set; }
		public decimal Bestellt { get; set; }
		public decimal Geliefert { get; set; }
		public decimal Berechnet { get; set; }
	}

	public class iskVwCustomSuchklasseFertigungsauftrag
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public int BelID { get; set; }
		/// <summary>
		/// The view column contains a hyphen, which a C# identifier cannot, so the attribute maps
		/// FA_Nummer onto it.
		/// </summary>
		[Column("FA-Nummer")]
		public int FA_Nummer { get; set; }
		public string Artikelnummer { get; set; }
		public string Matchcode { get; set; }
		public short? Belegjahr { get; set; }
		public bool Aktiv { get; set; }
		public bool Eingelastet { get; set; }
		public bool Begonnen { get; set; }
		public bool Beendet { get; set; }
		public DateTime? Sollstarttermin { get; set; }
		public DateTime? Iststarttermin { get; set; }
		public DateTime? Sollendtermin { get; set; }
		/// <summary>
		/// short? rather than bool like Eingelastet, so it is read as a nullable smallint.
		/// </summary>
		public short? IstEingelastet { get; set; }
		public decimal? Fertigungmenge { get; set; }
		public decimal? Istmenge { get; set; }
		public decimal? Sollmenge { get; set; }
	}

	public class iskVwCustomSuchklasseKostenstelle
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string KstStelle { get; set; }
		public bool Aktiv { get; set; }
		public string Bezeichnung { get; set; }
		public string HauptKstTraeger { get; set; }
		public string VerdichtungAuf { get; set; }
	}

	/// <summary>
	/// Same columns as Kostenstelle, mapped onto its own view.
	/// </summary>
	public class iskVwCustomSuchklasseKostentraeger
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string KstStelle { get; set; }
		public bool Aktiv { get; set; }
		public string Bezeichnung { get; set; }
		public string HauptKstTraeger { get; set; }
		public string VerdichtungAuf { get; set; }
	}

	public class iskVwCustomSuchklasseSteuercode
	{
		[Key]
		public string KeyValue { get; set; }
		/// <summary>
		/// A non-nullable smallint; the view is read as a whole, since no Mandant column exists to
		/// narrow it.
		/// </summary>
		public short Steuercode { get; set; }
		public string Bezeichnung { get; set; }
		public string Land { get; set; }
		public decimal? Steuersatz { get; set; }
		public bool Lieferschwelle { get; set; }
		public DateTime? GueltigAb { get; set; }
	}

	public class iskVwCustomSuchklasseZahlungskondition
	{
		[Key]
		public string KeyValue { get; set; }
		public string Zahlungskondition { get; set; }
		public string Bezeichnung { get; set; }
		public string Inkassoart { get; set; }
		/// <summary>
		/// These names are also passed as strings to XtraUserControlZahlungskondition, so the
		/// compiler will not catch a rename here.
		/// </summary>
		public short? Nettobedingung { get; set; }
		public short? Skontobedingung1 { get; set; }
		public short? Skontobedingung2 { get; set; }
		public decimal? Skontoprozent1 { get; set; }
		public decimal? Skontoprozent2 { get; set; }
	}

	public class iskVwCustomSuchklasseMitarbeiter
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Mitarbeiternummer { get; set; }
		public string Matchcode { get; set; }
		public string Benutzername { get; set; }
		public bool Aktiv { get; set; }
		public string Vorname { get; set; }
		public string Nachname { get; set; }
	}

	public class iskVwCustomSuchklasseBelegart
	{
		/// <summary>
		/// EF6 needs Column(Order) to order the parts of a key given by attributes, otherwise
		/// building the model throws; KeyValue may repeat across Bereich values as long as each
		/// pair is unique.
		/// </summary>
		[Key, Column(Order = 0)]
		public string KeyValue { get; set; }
		public string Kennzeichen { get; set; }
		[Key, Column(Order = 1)]
		public string Bereich { get; set; }
		public string Belegart { get; set; }
		/// <summary>
		/// The three Wirkung flags must be BIT columns like every bool here.
		/// </summary>
		public bool Bestelltwirkung { get; set; }
		public bool Geliefertwirkung { get; set; }
		public bool Berechnetwirkung { get; set; }
		public string Nummernkreis { get; set; }
	}

	public class iskVwCustomSuchklasseVertreter
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Vertreternummer { get; set; }
		/// <summary>
		/// Matchcode is used by XtraUserControlVertreter as its sort string "Matchcode ASC" and as
		/// a column name, so a rename breaks that text without a compile error.
		/// </summary>
		public string Matchcode { get; set; }
		public DateTime? Aufnahme { get; set; }
		public bool Aktiv { get; set; }
	}

	public class iskVwCustomSuchklasseLagerort
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string Lagerkennung { get; set; }
		public string Bezeichnung { get; set; }
		public bool Aktiv { get; set; }
		public bool Sperrlager { get; set; }
		public bool Dispolager { get; set; }
		public bool Fremdlager { get; set; }
		/// <summary>
		/// A non-nullable decimal, so each Lagerort row must carry a Bestand value.
		/// </summary>
		public decimal Bestand { get; set; }
	}

	/// <summary>
	/// No navigation property ties a Lagerplatz to its Lagerort; a caller can relate them only by
	/// comparing Lagerkennung values.
	/// </summary>
	public class iskVwCustomSuchklasseLagerplatz
	{
		[Key]
		public string KeyValue { get; set; }
		public short Mandant { get; set; }
		public string PlatzID { get; set; }
		public string Lagerkennung { get; set; }
		public string Kurzbezeichnung { get; set; }
		public string Platzbezeichnung { get; set; }
		public bool Aktiv { get; set; }
		public bool Sperrlager { get; set; }
		public bool Dispolager { get; set; }
		public bool Fremdlager { get; set; }
		/// <summary>
		/// A non-nullable decimal, like Bestand on Lagerort.
		/// </summary>
		public decimal Platzbestand { get; set; }
	}
}
