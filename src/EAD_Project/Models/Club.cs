/*
 * Holds a club's numeric key and names, with its players kept in a collection that starts as an
 * empty set rather than null.
 */
namespace EAD_Project.Models
{
    using System.Collections.Generic;
    
    public class Club
    {
        public Club()
        {
            this.Players = new HashSet<Player>();
        }
    
        public int Cid { get; set; }
        public string ClubName { get; set; }
        public string ShortName { get; set; }
    
        public virtual ICollection<Player> Players { get; set; }
    }
}
