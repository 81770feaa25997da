/*
 * An Entity Framework 6 context over a connection handed in from outside, mapping each search view
 * to a set without ever creating or checking schema. EfHelper.GetEntities builds every instance on
 * a freshly opened clone and lets the context own it.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace garsavan.Basics.EntityFramework.Devexpress.Data
{
	/// <summary>
	/// The search views of the Sage database; each set is read from the view of its name. The views
	/// are made by SuchklassenDialog, never by this context.
	/// </summary>
	public class garsavanEntities : DbContext
	{
		static garsavanEntities()
		{
			// A null initializer stops EF from creating, checking or migrating the database on
			// first use, which the views need since they exist beforehand; this runs once per
			// AppDomain before the first instance.
			Database.SetInitializer<garsavanEntities>(null);
		}

		/// <summary>
		/// With contextOwnsConnection true, as EfHelper passes, disposing the context also disposes
		/// the connection.
		/// </summary>
		public garsavanEntities(DbConnection existingConnection, bool contextOwnsConnection)
			: base(existingConnection, contextOwnsConnection)
		{
		}

		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// Without this, EF would map the class iskVwCustomSuchklasseArtikel to a pluralized
			// iskVwCustomSuchklasseArtikels and find no such view.
			modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
		}

		/// <summary>
		/// EF takes table names from the entity class names, which here equal the property names;
		/// the sets are virtual so a derived context or a mocking library can replace them.
		/// </summary>
		public virtual DbSet<iskVwCustomSuchklasseArtikel> iskVwCustomSuchklasseArtikel { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseAdresse> iskVwCustomSuchklasseAdresse { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseKunde> iskVwCustomSuchklasseKunde { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseLieferant> iskVwCustomSuchklasseLieferant { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseProjekt> iskVwCustomSuchklasseProjekt { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseArtikelgruppe> iskVwCustomSuchklasseArtikelgruppe { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseVerkaufsbeleg> iskVwCustomSuchklasseVerkaufsbeleg { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseEinkaufsbeleg> iskVwCustomSuchklasseEinkaufsbeleg { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseEinkaufsvorgang> iskVwCustomSuchklasseEinkaufsvorgang { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseVerkaufsvorgang> iskVwCustomSuchklasseVerkaufsvorgang { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseFertigungsauftrag> iskVwCustomSuchklasseFertigungsauftrag { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseKostenstelle> iskVwCustomSuchklasseKostenstelle { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseKostentraeger> iskVwCustomSuchklasseKostentraeger { get; set; }
		/// <summary>
		/// The Steuercode, Zahlungskondition and Belegart entities have no Mandant property, so
		/// queries on these three sets cannot filter by it.
		/// </summary>
		public virtual DbSet<iskVwCustomSuchklasseSteuercode> iskVwCustomSuchklasseSteuercode { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseZahlungskondition> iskVwCustomSuchklasseZahlungskondition { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseMitarbeiter> iskVwCustomSuchklasseMitarbeiter { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseBelegart> iskVwCustomSuchklasseBelegart { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseVertreter> iskVwCustomSuchklasseVertreter { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseLagerort> iskVwCustomSuchklasseLagerort { get; set; }
		public virtual DbSet<iskVwCustomSuchklasseLagerplatz> iskVwCustomSuchklasseLagerplatz { get; set; }
	}
}
