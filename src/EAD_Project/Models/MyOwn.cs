/*
 * Flat shape of a property that PropertyController.SearchResult sends as JSON, copying each field
 * from Property plus three extras.
 */
using System;
using System.Web;

namespace EAD_Project.Models
{
    public class MyOwn
    {
        public int Id { get; set; }
        public string Air_Conditioning { get; set; }
        public string Balcony { get; set; }
        public string Cable_TV { get; set; }
        public string Heating { get; set; }
        public string Internet { get; set; }
        public string Pool { get; set; }
        public string Garage { get; set; }
        public string Garden { get; set; }
        public string Bedrooms { get; set; }
        public string Bathrooms { get; set; }
        public string Area { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public Nullable<long> Price { get; set; }
        public string Status { get; set; }
        public Nullable<int> Property_Type { get; set; }
        public string Date_Created { get; set; }
        /// <summary>
        /// Type holds the property type's Id and p_type its Name; SearchResult does not fill Status
        /// or Property_Type.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Path of the first picture, or null when the property has none.
        /// </summary>
        public string picPat { get; set; }

        public string p_type { get; set; }
    }
}
