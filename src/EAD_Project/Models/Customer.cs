/*
 * Customer entity. Its validation attributes drive the ModelState check in
 * CustomerController.Save, and Order links to the customer's orders.
 */
namespace EAD_Project.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    public class Customer
    {
        public Customer()
        {
            // The collection starts empty, so a new Customer never has a null Order property.
            this.Order = new HashSet<Order>();
        }
    
        [Required(ErrorMessage ="Name must be entered")]
        public string Cname { get; set; }
        public string Address { get; set; }
        [Required]
        [StringLength(11)]
        public string Phone { get; set; }
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        [Required(ErrorMessage ="Username must be entered")]
        public string Uname { get; set; }
        [Required(ErrorMessage ="Password must be entered")]
        public string Password { get; set; }
        public Nullable<int> IsLoggedIn { get; set; }
    
        public virtual ICollection<Order> Order { get; set; }
    }
}
