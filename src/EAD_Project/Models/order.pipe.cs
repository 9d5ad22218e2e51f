/*
 * Entity for an order row, with its dates kept as strings and a nullable total. It links to its
 * owning user and to its detail lines.
 */
namespace ead_project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class order
    {
        public order()
        {
            // Starting with an empty set lets detail lines be added before the order is saved.
            this.order_details = new HashSet<order_details>();
        }
    
        public int oId { get; set; }
        public string orderdate { get; set; }
        public Nullable<int> total_price { get; set; }
        public int user_id { get; set; }
        public string approve_date { get; set; }
    
        public virtual ICollection<order_details> order_details { get; set; }
        public virtual user user { get; set; }
    }
}
