/*
 * Loads the signed-in participant's league rank and saved eleven-player team for a transfer view,
 * serves a club's players as JSON, and saves a new eleven when it is posted back. The participant
 * is identified by Session["PID"], and the team is found through that participant's Tid. Transfer
 * fills ViewBag with each position's ShortName, Price and Pid. UpdateTransfer reads the eleven
 * player ids from form fields named after those positions plus "hide", checks the squad's total
 * price against 100, and then overwrites the team row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;

namespace EAD_Project.Controllers
{
    public class TransferController : Controller
    {
        /// <summary>
        /// Builds the page data by scanning every participant and every team in memory, then making
        /// several Players.Find calls for each of the eleven positions.
        /// </summary>
        public ActionResult Transfer()
        {
            FantasyDBEntities DB = new FantasyDBEntities();
            int teamid = 0;
            // TotalPoints is stored as text, so it is parsed to int for a numeric descending sort;
            // a value that is not an integer makes int.Parse throw.
            List<Participant> participants = DB.Participants.ToList().OrderByDescending(o => int.Parse(o.TotalPoints)).ToList();
            List<Team> teams = DB.Teams.ToList();
            int rank = 0;
            int total = 0, found = 0;
            // Rank counts participants up to and including the session's match. For example, with
            // points 90, 75 and 60 and the session owning the 75 row, rank is 2. If nothing
            // matches, rank ends equal to total and teamid stays 0.
            foreach (Participant p in participants)
            {
                if (p.Pid == Convert.ToInt32(Session["PID"]))
                {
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
            int pid2 = 0;
            foreach (var m in teams)                
            {
                if (teamid ==Convert.ToInt32(m.Tid))
                {
                    ViewBag.value = m.TeamValue;
                    double totalMoney = double.Parse(m.TeamValue);
                    // Money left is the 100 budget minus the stored team value; for example, a
                    // TeamValue of "87.5" gives 12.5.
                    double moneyLeft = 100 - totalMoney;
                    ViewBag.moneyLeft = moneyLeft;

                    pid2 = Convert.ToInt32(m.GK);
                    ViewBag.GK = DB.Players.Find(pid2).ShortName;
                    // The keys ending in "club" actually carry the player's Price, not a club.
                    ViewBag.GKclub = DB.Players.Find(pid2).Price;
                    ViewBag.GKid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.RB);
                    ViewBag.RB = DB.Players.Find(pid2).ShortName;
                    ViewBag.RBclub = DB.Players.Find(pid2).Price;
                    ViewBag.RBid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.RCB);
                    ViewBag.RCB = DB.Players.Find(pid2).ShortName;
                    ViewBag.RCBclub = DB.Players.Find(pid2).Price;
                    ViewBag.RCBid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.LCB);
                    ViewBag.LCB = DB.Players.Find(pid2).ShortName;
                    ViewBag.LCBclub = DB.Players.Find(pid2).Price;
                    ViewBag.LCBid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.LB);
                    ViewBag.LB = DB.Players.Find(pid2).ShortName;
                    ViewBag.LBclub = DB.Players.Find(pid2).Price;
                    ViewBag.LBid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.RM);
                    ViewBag.RM = DB.Players.Find(pid2).ShortName;
                    ViewBag.RMclub = DB.Players.Find(pid2).Price;
                    ViewBag.RMid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.RCM);
                    ViewBag.RCM = DB.Players.Find(pid2).ShortName;
                    ViewBag.RCMclub = DB.Players.Find(pid2).Price;
                    ViewBag.RCMid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.LCM);
                    ViewBag.LCM = DB.Players.Find(pid2).ShortName;
                    ViewBag.LCMclub = DB.Players.Find(pid2).Price;
                    ViewBag.LCMid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.LM);
                    ViewBag.LM = DB.Players.Find(pid2).ShortName;
                    ViewBag.LMclub = DB.Players.Find(pid2).Price;
                    ViewBag.LMid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.RS);
                    ViewBag.RS = DB.Players.Find(pid2).ShortName;
                    ViewBag.RSclub = DB.Players.Find(pid2).Price;
                    ViewBag.RSid = DB.Players.Find(pid2).Pid;
                    pid2 = Convert.ToInt32(m.LS);
                    ViewBag.LS = DB.Players.Find(pid2).ShortName;
                    ViewBag.LSclub = DB.Players.Find(pid2).Price;
                    ViewBag.LSid = DB.Players.Find(pid2).Pid;
                }
            }
            
            return View();
        }

        /// <summary>
        /// Returns id, name, role and price for every player whose Cid equals the given id; an
        /// unknown id yields an empty JSON array.
        /// </summary>
        public JsonResult getPlayer(int id)
        {
            FantasyDBEntities DB = new FantasyDBEntities();
            var details = from player in DB.Players.Where(x => x.Cid == id).ToList()
                          select new
                          {
                              Cid = player.Cid,
                              ShortName = player.ShortName,
                              Role = player.Role,
                              Pid = player.Pid,
                              Price = player.Price,
                          };
           
            // AllowGet lets this JSON be fetched with a plain GET request.
            return Json(details,JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        public ActionResult UpdateTransfer()
        {
            
            string gk = Request["GKhide"];
            string rb = Request["RBhide"];
            string rcb = Request["RCBhide"];
            string lcb = Request["LCBhide"];
            string lb = Request["LBhide"];
            string rm = Request["RMhide"];
            string rcm = Request["RCMhide"];
            string lcm = Request["LCMhide"];
            string lm = Request["LMhide"];
            string rs = Request["RShide"];
            string ls = Request["LShide"];


            FantasyDBEntities DB = new FantasyDBEntities();

            // The array order (GK, RB, RCB, LCB, LB, RM, RCM, LCM, LM, RS, LS) is the order the
            // assignments below rely on. A missing or non-numeric field makes int.Parse throw.
            int[] squad = { int.Parse(gk), int.Parse(rb), int.Parse(rcb), int.Parse(lcb), int.Parse(lb),
                            int.Parse(rm), int.Parse(rcm), int.Parse(lcm), int.Parse(lm), int.Parse(rs), int.Parse(ls) };
            decimal total = 0;
            foreach (int id in squad)
            {
                Player pick = DB.Players.Find(id);
                // Any unknown player id sends the user back to Transfer before anything is
                // written.
                if (pick == null)
                {
                    return RedirectToAction("Transfer");
                }
                total += Convert.ToDecimal(pick.Price);
            }
            // The squad must cost at most 100; exactly 100 passes. For example, prices summing to
            // 100.5 are rejected and nothing is saved.
            if (total > 100)
            {
                return RedirectToAction("Transfer");
            }

            List<Participant> participants = DB.Participants.ToList();
            int teamid = 0;

            // If more than one participant matches, the last match's Tid wins.
            foreach (Participant p in participants)
            {
                if (p.Pid == Convert.ToInt32(Session["PID"]))
                {
                    teamid = Convert.ToInt32(p.Tid);
                }
            }
            // If no team has the found key (including 0 when the session matched no one), the user
            // is sent to Login.
            Team team = DB.Teams.Find(teamid);
            if (team == null)
            {
                return RedirectToAction("Login", "Login");
            }
            team.GK = squad[0];
            team.RB = squad[1];
            team.RCB = squad[2];
            team.LCB = squad[3];
            team.LB = squad[4];
            team.RM = squad[5];
            team.RCM = squad[6];
            team.LCM = squad[7];
            team.LM = squad[8];
            team.RS = squad[9];
            team.LS = squad[10];
            // TeamValue is stored as the decimal total's string form, which Transfer later reads
            // back with double.Parse.
            team.TeamValue = total.ToString();
            // All eleven positions and the value are written in a single SaveChanges call.
            DB.SaveChanges();

            return RedirectToAction("Home","Home");
        }

    }
}
