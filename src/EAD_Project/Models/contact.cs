/*
 * Holds a name, email, subject and message text, with an int user_id.
 */
namespace ead_project.Models
{
    public class contact
    {
        public string name { get; set; }
        public string email { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
        public int user_id { get; set; }
    }
}
