/*
 * Entity for one order line, linked to its parent order through the nullable oId and the order
 * navigation property.
 */
namespace ead_project.Models
{
    using System;
    
    public class order_details
    {
        public int sr_no { get; set; }
        public string item { get; set; }
        public Nullable<int> quantity { get; set; }
        public Nullable<int> price { get; set; }
        public Nullable<int> oId { get; set; }
        public Nullable<int> length_foot { get; set; }
        public string diameter { get; set; }
        public string shape { get; set; }
    
        public virtual order order { get; set; }
    }
}
