/*
 * Entity Framework context for the connection string named Database1Entities. Each DbSet gives
 * LINQ queries and change tracking over one entity set of the mapped model.
 */
namespace EAD_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities : DbContext
    {
        public Database1Entities()
            : base("name=Database1Entities")
        {
        }
    
        /// <summary>
        /// EF calls OnModelCreating only when it builds the model by Code First, which happens if
        /// that connection string carries no model metadata; throwing
        /// UnintentionalCodeFirstException makes such a setup fail at once instead of inferring a
        /// model from these classes.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Table> Tables { get; set; }
        public DbSet<Property> Properties { get; set; }
        public DbSet<PicturePath> PicturePaths { get; set; }
        public DbSet<Customer> Customer { get; set; }
        public DbSet<Admin> Admin { get; set; }
        public DbSet<Order> Order { get; set; }
        public DbSet<ad> ads { get; set; }
        public DbSet<categorizedAd> categorizedAds { get; set; }
        public DbSet<image> images { get; set; }
        public DbSet<user> users { get; set; }
        public DbSet<state> states { get; set; }
        public DbSet<city> cities { get; set; }
        public DbSet<category> categories { get; set; }
        public DbSet<subCategory> subCategories { get; set; }
    }
}
