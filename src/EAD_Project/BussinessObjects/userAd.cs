using EAD_Project.Models;
using System.Collections.Generic;

namespace EAD_Project.BussinessObjects
{
    /// <summary>An ad with the names of its place and sub-category, its pictures and its poster.</summary>
    public class userAd
    {
        public ad Ad { get; set; }
        public List<image> Images { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string SubCateg { get; set; }
        public user User { get; set; }
    }
}
