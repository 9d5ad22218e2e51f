/*
 * An ad row; toUserAds finds its poster by userId and its category and place through categorizedAd
 * rows that share its adId.
 */
namespace EAD_Project.Models
{
    using System;
    
    public class ad
    {
        public int adId { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public double price { get; set; }
        public DateTime date { get; set; }
        public int userId { get; set; }
        public int sold { get; set; }
    }
}
