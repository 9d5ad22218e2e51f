/*
 * Loads every participant and passes them to the admin leaderboard view, ordered by total points
 * with the highest first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;
using System.Net.Mail;
using System.Data;

namespace EAD_Project.Controllers
{
    public class AdminLeaderboardController : Controller
    {
        public ActionResult AdminLeaderboard()
        {
            FantasyDBEntities db = new FantasyDBEntities();
            List<Participant> participants = db.Participants.ToList();
            // TotalPoints is stored as text, so it is parsed to sort by number; sorted as text,
            // "9" would rank above "10".
            List<Participant> sorted_participants = participants.OrderByDescending(o => int.Parse(o.TotalPoints)).ToList();

            return View(sorted_participants);
        }

    }
}
