/*
 * A second Entity Framework context, for the connection string named FantasyDBEntities, over
 * participant, team, player and club sets; like Database1Entities, it throws if EF falls back to
 * Code First.
 */
namespace EAD_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class FantasyDBEntities : DbContext
    {
        public FantasyDBEntities()
            : base("name=FantasyDBEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Participant> Participants { get; set; }
        public DbSet<Team> Teams { get; set; }
        public DbSet<Player> Players { get; set; }
        public DbSet<Club> Clubs { get; set; }
    }
}
