/*
 * Entity for a shop product. Stock, amounts and sizes are all strings, and user_id links to the
 * owning user.
 */
namespace ead_project.Models
{
    using System;
    
    public class product
    {
        public int pId { get; set; }
        public string pname { get; set; }
        public string stock { get; set; }
        public string total_amount { get; set; }
        public string pricePerPc { get; set; }
        public Nullable<int> user_id { get; set; }
        public string cname { get; set; }
        public string length_foot { get; set; }
        public string diameter { get; set; }
        public string shape { get; set; }
        /// <summary>
        /// Holds only the file name under ~/pimg that AdminController.SaveProductAdmin generates,
        /// not a full path.
        /// </summary>
        public string images { get; set; }
    
        public virtual user user { get; set; }
    }
}
