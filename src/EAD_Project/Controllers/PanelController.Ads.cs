using EAD_Project.BussinessObjects;
using EAD_Project.Models;
using System.Collections.Generic;
using System.Linq;

namespace EAD_Project.Controllers
{
    public partial class PanelController
    {
        /// <summary>The ad of that id, or every ad for -1.</summary>
        private List<userAd> getAds(int adId)
        {
            return db.ads.Where(obj => adId == -1 || obj.adId == adId).ToList().Select(toUserAd).ToList();
        }

        private List<userAd> getUserAds()
        {
            int userId = (int)Session["userId"];
            return db.ads.Where(obj => obj.userId == userId).ToList().Select(toUserAd).ToList();
        }

        private userAd toUserAd(ad ad)
        {
            categorizedAd catAd = db.categorizedAds.First(obj => obj.adId == ad.adId);
            city city = db.cities.Find(catAd.cityId);
            return new userAd
            {
                Ad = ad,
                Images = db.images.Where(obj => obj.adId == ad.adId).ToList(),
                SubCateg = db.subCategories.Find(catAd.subCategoryId).subCategoryName,
                City = city.cityName,
                State = db.states.Find(city.stateId).stateName,
                User = db.users.Find(ad.userId)
            };
        }
    }
}
