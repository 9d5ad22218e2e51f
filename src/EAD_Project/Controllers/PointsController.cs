using EAD_Project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class PointsController : Controller
    {
        // GET: Points
        public ActionResult Points()
        {
            FantasyDBEntities dbAccessstats = new FantasyDBEntities();
            List<Player> players = new List<Player>();
            int team = 0;
            List<Participant> parti = dbAccessstats.Participants.ToList();
            List<Team> TeamApproved = dbAccessstats.Teams.ToList();
            int other = 0;
            int counter = 0;
            int flag = 0;
            // Participants are ranked by TotalPoints parsed as an integer, highest first; a
            // non-numeric value makes int.Parse throw and the page fails.
            List<Participant> sorted_participants = parti.OrderByDescending(o => int.Parse(o.TotalPoints)).ToList();
            // Rank counts every participant up to and including the session's own, so with scores
            // 90, 80, 70 and the session on 80, Rank is 2. Tied scores keep their database order,
            // so ties do not share a rank.
            foreach (Participant p in sorted_participants)
            {
                // A missing Session["PID"] converts to 0, so the loop then matches no participant,
                // Rank equals the total count and TP, MDP and team stay unset.
                if (p.Pid == Convert.ToInt32(Session["PID"]))
                {
                    ViewBag.TP = (p.TotalPoints);
                    ViewBag.MDP = (p.MDP);
                    team = Convert.ToInt32(p.Tid);
                    other++;
                    flag++;
                }
                else if (flag == 0)
                {
                    other++;
                }
                counter++;
            }

            ViewBag.Rank = other;
            ViewBag.TotalPlayer = counter;
            Player player = new Player();
            // Team stays 0 when no participant matched, and then only a team whose Tid is 0 would
            // be shown.
            foreach (Team t in TeamApproved)
            {
                int id;
                if (team == Convert.ToInt32(t.Tid))
                {
                    ViewBag.value = t.TeamValue;
                    double moneySpent = (double.Parse(t.TeamValue));
                    // Budget is fixed at 100, so a TeamValue of "87.5" leaves 12.5.
                    double moneyLeft = (100 - moneySpent);
                    ViewBag.moneyLeft = moneyLeft;
                    ViewBag.teamName = t.TeamName;
                    // Each position's player is looked up by id; the "club" entries hold that
                    // player's points, and a missing player makes Find return null, so reading
                    // ShortName throws.
                    id = Convert.ToInt32(t.GK);
                    ViewBag.GK = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.GKclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RB);
                    ViewBag.RB = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.RBclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RCB);
                    ViewBag.RCB = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.RCBclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LCB);
                    ViewBag.LCB = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.LCBclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LB);
                    ViewBag.LB = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.LBclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RM);
                    ViewBag.RM = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.RMclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RCM);
                    ViewBag.RCM = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.RCMclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LCM);
                    ViewBag.LCM = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.LCMclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LM);
                    ViewBag.LM = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.LMclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RS);
                    ViewBag.RS = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.RSclub = dbAccessstats.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LS);
                    ViewBag.LS = dbAccessstats.Players.Find(id).ShortName;
                    ViewBag.LSclub = dbAccessstats.Players.Find(id).Points;



                }
            }
            return View();
        }
    }
}
