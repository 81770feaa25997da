/*
 * Entity Framework context over the central repository tables, one DbSet per entity class, with
 * the model taken from the metadata named in the connection string.
 */
using SelsaRen.Backup.Shared;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;


namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class CentralRepositoryContext : DbContext
    {
        public CentralRepositoryContext(string connectionString)
            : base(connectionString)
        {
        }
    
        /// <summary>
        /// Throwing UnintentionalCodeFirstException stops EF from building a model by convention,
        /// so the context works only with a metadata connection string like the one
        /// CentralRepository builds.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<agent> agents { get; set; }
        public virtual DbSet<alert> alerts { get; set; }
        public virtual DbSet<console> consoles { get; set; }
        public virtual DbSet<email_configuration> email_configuration { get; set; }
        public virtual DbSet<job_info> job_info { get; set; }
        public virtual DbSet<policy> policies { get; set; }
        public virtual DbSet<version> versions { get; set; }
    }
}
