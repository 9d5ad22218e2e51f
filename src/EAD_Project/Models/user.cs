/*
 * A user row, which toUserAds loads by userId as each ad's poster.
 */
namespace EAD_Project.Models
{
    public class user
    {
        public int userId { get; set; }
        public string phone { get; set; }
        public int verified { get; set; }
    }
}
