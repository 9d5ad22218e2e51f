/*
 * Describes a team by numeric key and name, with points and value held as strings. It has eleven
 * nullable integer fields named after pitch positions and eleven Player references. The
 * constructor only prepares an empty Participants set. Position fields and player references stay
 * null until assigned.
 */
namespace EAD_Project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Team
    {
        public Team()
        {
            this.Participants = new HashSet<Participant>();
        }
    
        public int Tid { get; set; }
        /// <summary>
        /// Points and TeamValue are text, so "100" compares below "99" unless both are parsed as
        /// numbers.
        /// </summary>
        public string Points { get; set; }
        public string TeamName { get; set; }
        public string TeamValue { get; set; }
        /// <summary>
        /// Each position holds a nullable number, so an unfilled slot reads as null rather than
        /// zero.
        /// </summary>
        public Nullable<int> GK { get; set; }
        public Nullable<int> RB { get; set; }
        public Nullable<int> RCB { get; set; }
        public Nullable<int> LCB { get; set; }
        public Nullable<int> LB { get; set; }
        public Nullable<int> RM { get; set; }
        public Nullable<int> RCM { get; set; }
        public Nullable<int> LCM { get; set; }
        public Nullable<int> LM { get; set; }
        public Nullable<int> RS { get; set; }
        public Nullable<int> LS { get; set; }
    
        public virtual ICollection<Participant> Participants { get; set; }
        /// <summary>
        /// Eleven Player references follow, matching the eleven position fields in count; each
        /// stays null until set.
        /// </summary>
        public virtual Player Player { get; set; }
        public virtual Player Player1 { get; set; }
        public virtual Player Player2 { get; set; }
        public virtual Player Player3 { get; set; }
        public virtual Player Player4 { get; set; }
        public virtual Player Player5 { get; set; }
        public virtual Player Player6 { get; set; }
        public virtual Player Player7 { get; set; }
        public virtual Player Player8 { get; set; }
        public virtual Player Player9 { get; set; }
        public virtual Player Player10 { get; set; }
    }
}
