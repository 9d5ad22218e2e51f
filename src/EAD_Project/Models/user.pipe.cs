/*
 * A user class distinct from EAD_Project.Models.user, since C# namespaces are case-sensitive; it
 * is keyed by an int user_id and has string fields.
 */
namespace ead_project.Models
{
    public class user
    {
        public int user_id { get; set; }
        public string name { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string role { get; set; }
    }
}
