/*
 * Builds the points page for the participant whose Pid is held in Session["PID"]. It ranks all
 * participants by total points and puts that participant's totals, rank and the player count into
 * ViewBag. It then finds the participant's team by Tid and adds the team name, value, money left
 * and, for eleven lineup slots, each player's short name and points. Finally it renders the
 * action's default view. All data comes from one FantasyDBEntities context created per request.
 */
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
            FantasyDBEntities db = new FantasyDBEntities();
            int teamid = 0;
            List<Participant> participants = db.Participants.ToList();
            List<Team> teams = db.Teams.ToList();
            int rank = 0;
            int total = 0;
            int found = 0;
            // TotalPoints is stored as a string and parsed as an int only for ordering, so a
            // non-numeric value makes int.Parse throw. OrderByDescending is stable, so tied
            // participants keep their list order and that order decides their rank.
            List<Participant> sorted_participants = participants.OrderByDescending(o => int.Parse(o.TotalPoints)).ToList();
            // Rank counts every participant up to and including the match, and found stops the
            // count afterwards. Example: points 50, 40, 30 with the user on 40 gives rank 1 after
            // the first, 2 on the match and still 2 after the third, so Rank is 2 of 3.
            foreach (Participant p in sorted_participants)
            {
                // A missing Session["PID"] converts to 0, so the loop then matches no participant,
                // Rank equals the total count and TP, MDP and teamid stay unset.
                if (p.Pid == Convert.ToInt32(Session["PID"]))
                {
                    ViewBag.TP = p.TotalPoints;
                    ViewBag.MDP = p.MDP;
                    teamid = Convert.ToInt32(p.Tid);
                    rank++;
                    found++;
                }
                else if (found == 0)
                {
                    rank++;
                }
                total++;
            }

            ViewBag.Rank = rank;
            ViewBag.TotalPlayer = total;
            // teamid stays 0 when no participant matched, and then only a team whose Tid is 0 would
            // be shown.
            foreach (Team t in teams)
            {
                int id;
                // If several teams shared this Tid, later ones would overwrite the ViewBag values
                // set by earlier ones.
                if (teamid == Convert.ToInt32(t.Tid))
                {
                    ViewBag.value = t.TeamValue;
                    double moneySpent = double.Parse(t.TeamValue);
                    // Money left is measured against a budget of 100, so a TeamValue of "87.5"
                    // leaves 12.5.
                    double moneyLeft = 100 - moneySpent;
                    ViewBag.moneyLeft = moneyLeft;
                    ViewBag.teamName = t.TeamName;
                    // Each slot id must name an existing player, since Find returns null for a
                    // missing key and reading ShortName would then throw. The keys ending in club
                    // carry the player's Points.
                    id = Convert.ToInt32(t.GK);
                    ViewBag.GK = db.Players.Find(id).ShortName;
                    ViewBag.GKclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RB);
                    ViewBag.RB = db.Players.Find(id).ShortName;
                    ViewBag.RBclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RCB);
                    ViewBag.RCB = db.Players.Find(id).ShortName;
                    ViewBag.RCBclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LCB);
                    ViewBag.LCB = db.Players.Find(id).ShortName;
                    ViewBag.LCBclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LB);
                    ViewBag.LB = db.Players.Find(id).ShortName;
                    ViewBag.LBclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RM);
                    ViewBag.RM = db.Players.Find(id).ShortName;
                    ViewBag.RMclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RCM);
                    ViewBag.RCM = db.Players.Find(id).ShortName;
                    ViewBag.RCMclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LCM);
                    ViewBag.LCM = db.Players.Find(id).ShortName;
                    ViewBag.LCMclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LM);
                    ViewBag.LM = db.Players.Find(id).ShortName;
                    ViewBag.LMclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.RS);
                    ViewBag.RS = db.Players.Find(id).ShortName;
                    ViewBag.RSclub = db.Players.Find(id).Points;
                    id = Convert.ToInt32(t.LS);
                    ViewBag.LS = db.Players.Find(id).ShortName;
                    ViewBag.LSclub = db.Players.Find(id).Points;



                }
            }
            return View();
        }
    }
}
