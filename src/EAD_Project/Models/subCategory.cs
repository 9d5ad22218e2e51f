/*
 * A sub-category row, under the category row that its categoryId names.
 */
namespace EAD_Project.Models
{
    public class subCategory
    {
        public int subCategoryId { get; set; }
        public string subCategoryName { get; set; }
        public int categoryId { get; set; }
    }
}
