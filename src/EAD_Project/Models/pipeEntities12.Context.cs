/*
 * Entity Framework context over the contacts, orders, order_details, products and users tables. It
 * takes its connection from the configuration entry named pipeEntities12.
 */
namespace ead_project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class pipeEntities12 : DbContext
    {
        public pipeEntities12()
            : base("name=pipeEntities12")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First from building the model by convention, so the model
            // must come from the named connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<contact> contacts { get; set; }
        public DbSet<order> orders { get; set; }
        public DbSet<order_details> order_details { get; set; }
        public DbSet<product> products { get; set; }
        public DbSet<user> users { get; set; }
    }
}
