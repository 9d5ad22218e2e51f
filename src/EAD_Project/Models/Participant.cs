/*
 * A row of the Participants set. TotalPoints is a string, so adding or ordering points needs a
 * parse, and Tid is nullable, so a row can lack one.
 */
namespace EAD_Project.Models
{
    using System;
    
    public class Participant
    {
        public int Pid { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string TeamName { get; set; }
        public string MDP { get; set; }
        public string TotalPoints { get; set; }
        public Nullable<int> Tid { get; set; }
    }
}
