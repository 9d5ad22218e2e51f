/*
 * Describes a player by numeric key, optional club key, names and role, with price and points kept
 * as strings. Besides its club reference it carries eleven separate team collections. The
 * constructor creates every one of them empty so callers can add to them without a null check.
 */
namespace EAD_Project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Player
    {
        public Player()
        {
            // Each collection gets its own HashSet; since Team does not override equality here,
            // adding the same Team instance twice to one set keeps a single entry.
            this.Teams = new HashSet<Team>();
            this.Teams1 = new HashSet<Team>();
            this.Teams2 = new HashSet<Team>();
            this.Teams3 = new HashSet<Team>();
            this.Teams4 = new HashSet<Team>();
            this.Teams5 = new HashSet<Team>();
            this.Teams6 = new HashSet<Team>();
            this.Teams7 = new HashSet<Team>();
            this.Teams8 = new HashSet<Team>();
            this.Teams9 = new HashSet<Team>();
            this.Teams10 = new HashSet<Team>();
        }
    
        public int Pid { get; set; }
        /// <summary>
        /// Nullable, so a player can be stored with no club key at all.
        /// </summary>
        public Nullable<int> Cid { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// Price and both point fields are text, so sums or ordering need parsing first; as
        /// strings, "10" sorts before "9".
        /// </summary>
        public string Price { get; set; }
        public string Role { get; set; }
        public string Points { get; set; }
        public string TotalPoints { get; set; }
    
        public virtual Club Club { get; set; }
        /// <summary>
        /// The eleven collections below are independent of each other; filling one leaves the
        /// others empty.
        /// </summary>
        public virtual ICollection<Team> Teams { get; set; }
        public virtual ICollection<Team> Teams1 { get; set; }
        public virtual ICollection<Team> Teams2 { get; set; }
        public virtual ICollection<Team> Teams3 { get; set; }
        public virtual ICollection<Team> Teams4 { get; set; }
        public virtual ICollection<Team> Teams5 { get; set; }
        public virtual ICollection<Team> Teams6 { get; set; }
        public virtual ICollection<Team> Teams7 { get; set; }
        public virtual ICollection<Team> Teams8 { get; set; }
        public virtual ICollection<Team> Teams9 { get; set; }
        public virtual ICollection<Team> Teams10 { get; set; }
    }
}
