/*
 * Lets the league admin record each player's matchday points and rolls them up into team and
 * participant totals. getPlayers serves a club's players as JSON to the entry page. updatePoints
 * then makes three passes over one context: it adds each posted score to that player, recomputes
 * every picked team's total from its eleven players, and sets each participant's matchday points
 * to the change in their team's total. Points are stored as strings and parsed at every step.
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
    public class AdminPointsController : Controller
    {
        public ActionResult AdminPoints()
        {
            return View();
        }

        /// <summary>
        /// Returns the players whose Cid equals id, reduced to club id, full name, role and player
        /// id; GET is allowed so the page can fetch the list directly.
        /// </summary>
        public JsonResult getPlayers(int id)
        {
            FantasyDBEntities db = new FantasyDBEntities();
            List<Player> players = db.Players.Where(x => x.Cid == id).ToList();
            var result = players.Select(x => new { x.Cid, x.FullName, x.Role, x.Pid});

           
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult updatePoints()
        {
            // Only a session flagged by the admin sign-in may post points; any other request is
            // sent to the login page.
            if (Session["leagueAdmin"] == null)
            {
                return RedirectToAction("Login", "Login");
            }
            FantasyDBEntities db = new FantasyDBEntities();
           
            string entered = "";
            string PID = "";

            // Each form key is a player id and its value is that player's points for this
            // matchday; for example, key "7" with value "3" and TotalPoints "10" gives TotalPoints
            // "13" and Points "3".
            foreach (string key in Request.Form.Keys)
            {
                entered = Request.Form[key];
                PID = key;
                Player player = db.Players.Find(int.Parse(PID));

                // A blank entry leaves TotalPoints as it was and records 0 for this matchday.
                if(entered == "")
                {
                    var points = int.Parse(player.TotalPoints);
                    player.TotalPoints = points.ToString();
                    player.Points = "0";

                } else
                {
                    var points = int.Parse(player.TotalPoints) + int.Parse(entered);
                    player.TotalPoints = points.ToString();
                    player.Points = entered;
                }
                
                db.SaveChanges();
               
            }

            //Distribute Points to all 11 Players

            List<Team> teams = db.Teams.ToList();

            foreach (Team t in teams)
            {
                // Teams whose lineup was never saved have no goalkeeper, so they are skipped and
                // their Points stay unchanged.
                if (t.GK == null)
                {
                    continue;
                }
                // A team's total is the sum of the season totals of its eleven players, not just
                // this matchday's points.
                int teamPoints = 0;
                Player player = db.Players.Find(t.GK);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RB);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RCB);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.LCB);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.LB);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RM);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RCM);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.LCM);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.LM);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RS);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.LS);
                teamPoints = teamPoints + int.Parse(player.TotalPoints);


                t.Points = teamPoints.ToString();

            }

            db.SaveChanges();

            List<Participant> participants = db.Participants.ToList();

            foreach(Participant p in participants)
            {
                Team t = db.Teams.Find(p.Tid);

                // This must run after the team totals are recomputed, because participant
                // TotalPoints still holds the previous team total; for example, 40 before and 52
                // now gives MDP 12.
                int matchdayPoints = int.Parse(t.Points) - int.Parse(p.TotalPoints);
                p.MDP = matchdayPoints.ToString();

                p.TotalPoints = t.Points;
            }
            db.SaveChanges();
            
            return RedirectToAction("AdminPoints", "AdminPoints");
        }
    }
}
