/*
 * A category row, which subCategory rows reference through their categoryId.
 */
namespace EAD_Project.Models
{
    public class category
    {
        public int categoryId { get; set; }
        public string categoryName { get; set; }
        public string categoryImage { get; set; }
    }
}
