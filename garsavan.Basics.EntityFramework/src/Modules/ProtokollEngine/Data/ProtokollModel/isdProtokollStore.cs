/*
 * Maps log entries to rows of the isdProtokollStore table and reads and writes them through an
 * Entity Framework context. The copying constructor fills an entity from a SqlProtokollItem. The
 * context either works on a connection the caller supplies, with database initialization turned
 * off, or uses the parameterless base setup.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic;

namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Data.ProtokollModel
{
    [Table("isdProtokollStore")]
    public class isdProtokollStore
    {
        /// <summary>
        /// Copies every value except ID, which stays zero until the database identity column
        /// assigns it on insert.
        /// </summary>
        public isdProtokollStore(SqlProtokollItem protitem)
        {
            Category = protitem.CategoryName;
            Mandant = protitem.Mandant;
            State = protitem.State;
            StateText = protitem.StateText;
            Message = protitem.Messsage;
            ZeitStempel = protitem.ZeitStempel;
            Data1 = protitem.Data1;
            Data2 = protitem.Data2;
            Data3 = protitem.Data3;
            Data4 = protitem.Data4;
            Navigationkey = protitem.NavigationKey;
            IsDeletable = protitem.IsDeletable;
            CoherenceID = protitem.CoherenceId;
            GroupingTan = protitem.GroupTan;
        }

        /// <summary>
        /// Lets Entity Framework create instances when it reads rows from the table.
        /// </summary>
        public isdProtokollStore()
        {
        }

        [Key]
        public int ID { get; set; }
        public string Category { get; set; }
        public short Mandant { get; set; }
        public int State { get; set; }
        public string StateText { get; set; }
        public string Message { get; set; }
        public DateTime ZeitStempel { get; set; }
        public string Data1 { get; set; }
        public string Data2 { get; set; }
        public string Data3 { get; set; }
        public string Data4 { get; set; }
        public string Navigationkey { get; set; }
        public bool IsDeletable { get; set; }
        public int GroupingTan { get; set; }
        public int CoherenceID { get; set; }
    }

    public class ProtokollContext : DbContext
    {
        public DbSet<isdProtokollStore> isdProtokollStore { get; set; }

        /// <summary>
        /// Passing false keeps the connection owned by the caller, so disposing the context does
        /// not dispose it. The null initializer stops Entity Framework from creating or checking
        /// the schema, so the table must already exist, for example from the create script in
        /// SqlHelper.
        /// </summary>
        public ProtokollContext(DbConnection conn) : base(conn, false)
        {
            Database.SetInitializer<ProtokollContext>(null);
        }

        public ProtokollContext()
        {
        }
    }
}
