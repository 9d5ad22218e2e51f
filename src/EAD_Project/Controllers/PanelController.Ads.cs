/*
 * Loads ads with their display data for the panel. getAds picks one ad by id, or all ads when
 * given -1, and getUserAds picks the ads of the user whose id the session holds. Both pass the
 * query to toUserAds without running it. toUserAds runs one joined query for each ad's
 * sub-category, city and state names, then loads each result's images and poster with separate
 * queries.
 */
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
            return toUserAds(db.ads.Where(obj => adId == -1 || obj.adId == adId));
        }

        private List<userAd> getUserAds()
        {
            // The session must hold a boxed int under userId; if the key is absent, the unboxing
            // cast throws NullReferenceException before any query runs.
            int userId = (int)Session["userId"];
            return toUserAds(db.ads.Where(obj => obj.userId == userId));
        }

        /// <summary>Those of the ads whose sub-category, city and state still exist.</summary>
        private List<userAd> toUserAds(IQueryable<ad> ads)
        {
            // An ad with no categorizedAd row is left out, and an ad with two such rows yields two
            // userAd entries.
            var rows = (from ad in ads
                        join catAd in db.categorizedAds on ad.adId equals catAd.adId
                        join subCategory in db.subCategories on catAd.subCategoryId equals subCategory.subCategoryId
                        join city in db.cities on catAd.cityId equals city.cityId
                        join state in db.states on city.stateId equals state.stateId
                        select new { ad, subCategory.subCategoryName, city.cityName, state.stateName }).ToList();
            // This runs after ToList, so each row costs two more queries; User is null when
            // users.Find finds no row for the ad's userId.
            return rows.Select(row => new userAd
            {
                Ad = row.ad,
                Images = db.images.Where(obj => obj.adId == row.ad.adId).ToList(),
                SubCateg = row.subCategoryName,
                City = row.cityName,
                State = row.stateName,
                User = db.users.Find(row.ad.userId)
            }).ToList();
        }
    }
}
