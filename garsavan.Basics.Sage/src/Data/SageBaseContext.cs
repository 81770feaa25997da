using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using Sagede.OfficeLine.Engine;
using garsavan.Basics.Sage.Extensions;

namespace garsavan.Basics.Sage.Data
{
    /// <summary>
    /// EF context bound to one client company, optionally sharing the application's connection and
    /// transaction.
    /// </summary>
    public class SageBaseContext : DbContext
    {
        public Mandant Mandant { get; internal set; }
        public short MandantId { get; internal set; }

        public SageBaseContext(SqlConnection conn, short mandantId) : base(conn, false)
        {            
            // A null initializer keeps EF from creating or checking the schema of the existing
            // database.
            Database.SetInitializer<SageBaseContext>(null);
            MandantId = mandantId;
        }
        /// <param name="mandant">Sage Mandant über <c>Mandant.GetCurrent()</c> bzw. <c>Mandant.Current</c></param>
        /// <param name="contextOwnsConnection">Wenn Context eine eigene (geklonte) Connection starten soll</param>
        public SageBaseContext(Mandant mandant, bool contextOwnsConnection) : base(contextOwnsConnection ? mandant.MainDevice.ConnectionAdoNet.CloneRealConnection() : mandant.GetSageConnection(), contextOwnsConnection)
        {
            Database.SetInitializer<SageBaseContext>(null);
            Mandant = mandant;
            MandantId = mandant.Id;
            if (!contextOwnsConnection)
            {
                // Enlisting in the open transaction is needed so that commands on the shared
                // connection run inside it.
                Database.UseTransaction(mandant.GetSageTransaction());
            }
        }
        /// <summary>
        /// SaveChanges mit Concurrency Möglichkeiten
        /// - None = normal (wirft Exception bei conflict)
        /// - DatabaseWins = Daten der Datenbank behalten
        /// - ClientWins = forciert save mit den Daten, die "unbearbeitet" vorlagen
        /// </summary>
        /// <param name="concurrencyOption"></param>
        /// <returns></returns>
        public int SaveChanges(ConcurrencyOption concurrencyOption)
        {
            switch (concurrencyOption)
            {
                case ConcurrencyOption.None:

                    return SaveChanges();

                case ConcurrencyOption.DatabaseWins:

                    // Database wins: the conflicting entry is reloaded from the database,
                    // discarding its local changes, and saving is repeated until no conflict
                    // remains.
                    bool retry = false;
                    int result = 0;
                    do
                    {
                        retry = false;
                        try
                        {
                            result = SaveChanges();
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            retry = true;

                            // Only the first conflicting entry is handled per pass; further
                            // conflicts come up on later passes.
                            var entry = ex.Entries.First(); // as first is fine for single entries!
                            // A reloaded entry that was deleted meanwhile leaves the loop retrying
                            // for as long as the conflict stays.
                            entry.Reload();
                        }
                    }
                    while (retry);

                    return result;

                case ConcurrencyOption.ClientWins:

                    bool dbretry = false;
                    int dbsave = 0;
                    do
                    {
                        dbretry = false;
                        try
                        {
                            dbsave = SaveChanges();
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {


                            dbretry = true;

                            var entry = ex.Entries.First(); // as first is fine for single entries!
                            // Client wins: the original values are set to the current database
                            // values so the next save passes the concurrency check and overwrites
                            // them with the local values.
                            var serverValues = entry.GetDatabaseValues();
                            entry.OriginalValues.SetValues(serverValues);
                        }
                    }
                    while (dbretry);

                    return dbsave;

                default:
                    // Unknown options save nothing and return 0.
                    return 0;
            }
        }

        /// <summary>
        /// vorgenommene changes werden verworfen ("undo")
        /// </summary>
        public void DiscardChanges()
        {
            // Affected Entities on Context 
            foreach (var entry in ChangeTracker.Entries())
            {
                // Modified and deleted entries are reset to Unchanged, added ones are detached;
                // unchanged and detached entries are left alone.
                switch (entry.State)
                {
                    case EntityState.Modified:
                    case EntityState.Deleted:
                    // Going through Modified first resets a deleted entry's state, so setting
                    // Unchanged then restores the original values.
                    entry.State = EntityState.Modified; //Revert changes made to deleted entity.
                    entry.State = EntityState.Unchanged;
                    break;

                    case EntityState.Added:
                    entry.State = EntityState.Detached;
                    break;

                    default: break;
                }
            }           
        }
        /// <summary>
        /// vorgenommene changes werden verworfen ("undo")
        /// </summary>
        public void DiscardChanges<T>()
        {
            // Affected Entities on Context 
            foreach (var entry in ChangeTracker.Entries())
            {
                // Entry Type is in the Type Array
                if (entry.Entity is T)
                {
                    switch (entry.State)
                    {
                        case EntityState.Modified:
                        case EntityState.Deleted:
                        entry.State = EntityState.Modified; //Revert changes made to deleted entity.
                        entry.State = EntityState.Unchanged;
                        break;

                        case EntityState.Added:
                        entry.State = EntityState.Detached;
                        break;

                        default: break;
                    }
                }
            }
        }
        #region ### TAN-Handling ###

        /// <summary>
        /// Tabellen-Nummernkreise
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public int GetTan(string tablename)
        {
            return GetTan(tablename, MandantId, 1);
        }

        /// <summary>
        /// Nummernkreise, die größer als 1 hochgezählt werden (z.B. DocPos)
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="increment"></param>
        /// <returns></returns>
        public int GetTan(string tablename, int increment)
        {
            return GetTan(tablename, MandantId, increment);
        }

        /// <summary>
        /// für Mandant übergebene ID
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        public int GetTan(string tablename, short mandantId)
        {
            return GetTan(tablename, mandantId, 1);
        }

        /// <summary>
        /// Reserves increment numbers in the table's number range via spSysTan and returns the
        /// value written to the output parameter.
        /// </summary>
        public int GetTan(string tablename, short mandantId, int increment)
        {
            var prmTable = new SqlParameter("@Table", tablename);
            var prmMandant = new SqlParameter("@Mandant", mandantId);
            var prmIncrement = new SqlParameter("@Increment", increment);
            var prmTan = new SqlParameter("@Tan", SqlDbType.Int);
            prmTan.Direction = ParameterDirection.Output;

            Database.ExecuteSqlCommand("spSysTan @Table, @Mandant, @Increment, @Tan output", prmTable, prmMandant, prmIncrement, prmTan);

            // The cast assumes the procedure always sets @Tan; a DBNull value would throw here.
            return (int)prmTan.Value;
        }

        #endregion ### TAN-Handling ###
    }
}
