/*
 * A state row, named on each ad through its city's stateId.
 */
namespace EAD_Project.Models
{
    public class state
    {
        public int stateId { get; set; }
        public string stateName { get; set; }
    }
}
