/*
 * One picture row; toUserAds collects every row whose adId matches an ad.
 */
namespace EAD_Project.Models
{
    public class image
    {
        public int imageId { get; set; }
        public int adId { get; set; }
        public string image1 { get; set; }
    }
}
