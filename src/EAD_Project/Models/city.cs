/*
 * A city row; toUserAds joins its stateId to state to get the state name.
 */
namespace EAD_Project.Models
{
    public class city
    {
        public int cityId { get; set; }
        public string cityName { get; set; }
        public int stateId { get; set; }
    }
}
