/*
 * Ties one ad to a sub-category and a city; toUserAds joins through it.
 */
namespace EAD_Project.Models
{
    public class categorizedAd
    {
        public int id { get; set; }
        public int adId { get; set; }
        public int subCategoryId { get; set; }
        public int cityId { get; set; }
    }
}
