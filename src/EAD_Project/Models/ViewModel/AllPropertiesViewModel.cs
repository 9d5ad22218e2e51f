/*
 * Holds a list of properties for a view to render.
 */
using System.Collections.Generic;
using System.Web;

namespace EAD_Project.Models.ViewModel
{
    public class AllPropertiesViewModel
    {
        public List<Property> propertyList { get; set; }
        
        private Property p = new Property();
    }
}
