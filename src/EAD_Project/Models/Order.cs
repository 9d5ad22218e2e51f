/*
 * Order entity. OrderController.Place checks its Required fields. Image holds the app-relative
 * path of an uploaded picture, and Seen is 0 for new orders, which is what the admin listing
 * filters on.
 */
namespace EAD_Project.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    public class Order
    {
        public int Id { get; set; }
        [Required(ErrorMessage ="Customer name must be entered")]
        public string Cname { get; set; }
        [Required(ErrorMessage ="Product name must be entered")]
        public string ProdName { get; set; }
        [Required(ErrorMessage ="Size name must be entered")]
        public string Size { get; set; }
        [Required(ErrorMessage = "Quantity name must be entered")]
        public Nullable<int> Quantity { get; set; }
        public Nullable<System.DateTime> DueDate { get; set; }
        public string Image { get; set; }
        public Nullable<int> Seen { get; set; }
    
        /// <summary>
        /// Navigation to the customer who owns the order.
        /// </summary>
        public virtual Customer Customer { get; set; }
    }
}
