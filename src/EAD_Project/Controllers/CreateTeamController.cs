/*
 * Lets a signed-in participant pick an eleven-player lineup and saves it to their team. getPlayer
 * feeds the picker with a club's players, including their prices, as JSON. CreateNewTeam reads the
 * eleven hidden position fields and the team value from the posted form, finds the team of the
 * participant whose id is in session PID, and overwrites its slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;

namespace EAD_Project.Controllers
{
    public class CreateTeamController : Controller
    {
        public ActionResult CreateTeam()
        {
            return View("CreateTeam");
        }

        public JsonResult getPlayer(int id)
        {
            FantasyDBEntities db = new FantasyDBEntities();
            List<Player> players = db.Players.Where(x => x.Cid == id).ToList();
            var result = players.Select(x => new { x.Cid, x.ShortName, x.Role, x.Pid, x.Price });
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        
        [HttpPost]
        public ActionResult CreateNewTeam()
        {
            string GK = Request["GKhide"];
            string RB = Request["RBhide"];
            string RCB = Request["RCBhide"];
            string LCB = Request["LCBhide"];
            string LB = Request["LBhide"];
            string RM = Request["RMhide"];
            string RCM = Request["RCMhide"];
            string LCM = Request["LCMhide"];
            string LM = Request["LMhide"];
            string RS = Request["RShide"];
            string LS = Request["LShide"];
            string TV = Request["value"];

            FantasyDBEntities db = new FantasyDBEntities();
            List<Participant> participants = db.Participants.ToList();

            // This stays 0 if no participant matches the session PID; when no team is then found,
            // the null check below sends the user to login.
            int teamid = 0;

            foreach (Participant p in participants)
            {
                if (p.Pid == Convert.ToInt32(Session["PID"]))
                {
                    teamid = Convert.ToInt32(p.Tid);
                }
            }

            Team team = db.Teams.Find(teamid);
            if (team == null)
            {
                return RedirectToAction("Login", "Login");
            }

            // Each hidden field must hold a player id; a blank or non-numeric value throws here
            // before anything is saved.
            team.GK = int.Parse(GK);
            team.RB = int.Parse(RB);
            team.RCB = int.Parse(RCB);
            team.LCB = int.Parse(LCB);
            team.LB = int.Parse(LB);
            team.RM = int.Parse(RM);
            team.RCM = int.Parse(RCM);
            team.LCM = int.Parse(LCM);
            team.LM = int.Parse(LM);
            team.RS = int.Parse(RS);
            team.LS = int.Parse(LS);
            // The team value is stored exactly as posted, with no parsing.
            team.TeamValue = TV;

            db.SaveChanges();
            
            return RedirectToAction("Home", "Home");
        }

    }
}
