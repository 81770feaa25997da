namespace garsavan.Basics.EntityFramework.Devexpress
{
	/// <summary>
	/// The search classes SuchklassenDialog opens; each but CustomSql has a view script there.
	/// </summary>
	public enum Suchklasse
	{
		Artikel,
		Adresse,
		Kunde,
		Lieferant,
		Projekt,
		Artikelgruppe,
		Verkaufsbeleg,
		Einkaufsbeleg,
		Verkaufsvorgang,
		Einkaufsvorgang,
		Fertigungsauftrag,
		Kostenstelle,
		Kostentraeger,
		Steuercode,
		Zahlungskondition,
		Mitarbeiter,
		Belegart,
		BelegartEinkauf,
		BelegartVerkauf,
		Vertreter,
		Lagerort,
		Lagerplatz,
		CustomSql
	}
}
