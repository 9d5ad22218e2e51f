/*
 * Stores one picture path row per addPath call and saves it at once in a fresh Database1Entities
 * context.
 */
using System.Web;

namespace EAD_Project.Models
{
    public interface IPicturePath
    {
        void addPath(PicturePath p);
    }
    public class PicturePathRepository:IPicturePath
    {
        public void addPath(PicturePath p)
        {
            using (var data = new Database1Entities()) 
            {
                data.PicturePaths.Add(p);
                data.SaveChanges();
            }
        }

    }
}
