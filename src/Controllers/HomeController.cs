/*
 * Runs a session-gated admin area for shop orders through one LoginDataContext. LoginOK checks a
 * posted name and password against the Logins table and stores the name in Session["user"]. Every
 * gated action compares that value with the admin field and otherwise redirects to Login. Records
 * are added, updated, deleted, edited, listed with a total and searched with a subtotal, and each
 * amount is derived from the small and large counts at fixed rates. ValidateOrderNo answers
 * order-number lookups as JSON, and Load sends a posted zone to one of five zone pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcApplication1.Models;

namespace MvcApplication1.Controllers
{
    public class HomeController : Controller
    {        
        /// <summary>
        /// Every gated action requires Session["user"] to equal this exact text, so a login under
        /// any other name succeeds in LoginOK but is still sent back to Login.
        /// </summary>
        string admin = "shopadmin";
        /// <summary>
        /// One context per controller instance, so the queries and the SubmitChanges call within an
        /// action share its change tracking.
        /// </summary>
        LoginDataContext ent = new LoginDataContext();
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult LoginOK(Login adm)
        {
            // Requires an exact match on both name and password; the query runs only when Count is
            // called.
            var matches = ent.Logins.Where(x => x.name == adm.name && x.password == adm.password);
            if (matches.Count() > 0)
            {
                Session["user"] = adm.name;
                return RedirectToAction("../Home/Welcome");
            }
            // A failed login replaces any earlier session value with one that never equals admin,
            // which ends an admin session that was already open.
            Session["user"] = "noUser";
            return RedirectToAction("../Home/Login");
        }
        public ActionResult Welcome()
        {
            // The cast gives null when the session has no "user" entry, and null fails the
            // comparison, so the request is redirected.
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        public ActionResult Search()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        public ActionResult AllOrders()
        {
            if ((string)Session["user"] == admin)
            {
                float total = 0;
                // Null amounts count as zero; the table is queried a second time for the view's
                // list.
                foreach (var rec in ent.Records)
                { 
                    total+=(float)(rec.amount ?? 0);
                }
                ViewBag.Total = total;
                return View(ent.Records.ToList());
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        public ActionResult Logout()
        {
            // After this, every gated action redirects to Login.
            Session["user"]=null;
            return RedirectToAction("../Home/Login");
        }
        /// <summary>
        /// Load does no session check itself, because the zone actions it redirects to do. Only the
        /// four exact labels "Zone - 1" to "Zone - 4" are matched; any other value, including null,
        /// goes to Zone5.
        /// </summary>
        public ActionResult Load(Record rec)
        {
            if (rec.zone == "Zone - 1")
            {
                return RedirectToAction("../Home/Zone1");
            }
            else if (rec.zone == "Zone - 2")
            {
                return RedirectToAction("../Home/Zone2");
            }
            else if (rec.zone == "Zone - 3")
            {
                return RedirectToAction("../Home/Zone3");
            }
            else if (rec.zone == "Zone - 4")
            {
                return RedirectToAction("../Home/Zone4");
            }
            else
            {
                return RedirectToAction("../Home/Zone5");
            }
        }
        /// <summary>
        /// The five zone actions differ only in the view they return.
        /// </summary>
        public ActionResult Zone1()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        public ActionResult Zone2()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        public ActionResult Zone3()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        public ActionResult Zone4()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        public ActionResult Zone5()
        {
            if ((string)Session["user"] == admin)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        //check order no already exist or not
        public JsonResult ValidateOrderNo()
        {
            // An empty value answers true, the same answer given for an order number that already
            // exists.
            if (Request["checkOrderNo"].Length < 1)
            { 
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            // Text that is not an integer makes int.Parse throw.
            int orderID = int.Parse(Request["checkOrderNo"]);
            var matches = ent.Records.Where(x => x.orderNo == orderID);
            // Example: if one record has orderNo 15, a check for 15 gives true and a check for 16
            // gives false.
            bool taken;
            if (matches.Count() == 0)
            {
                taken = false;
            }
            else
            {
                taken = true;
            }
            // true => ye order no pehle se hai
            return Json(taken, JsonRequestBehavior.AllowGet);
        }

        //add new record
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult AddRecord(Record rec)
        {
            if((string)Session["user"]==admin){
                
                // Fixed unit prices, which UpdateRecord repeats.
                float small=520;
                float large=720;

                // The date is stored as dd/MM/yyyy text from the server clock; SearchByName
                // matches this exact text.
                rec.date = DateTime.Now.ToString("dd/MM/yyyy");
                // Example: small 2 and large 1 give 2*520 + 1*720 = 1760, and a null count counts
                // as zero.
                rec.amount = (rec.small ?? 0) * small + (rec.large ?? 0) * large;

                // The insert is queued here and written only by SubmitChanges; this method does
                // not check orderNo itself, since ValidateOrderNo answers that separately.
                ent.Records.InsertOnSubmit(rec);
                ent.SubmitChanges();
                return RedirectToAction("../Home/Welcome");
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        //update record
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateRecord(Record rec)
        {
            if ((string)Session["user"] == admin)
            {

                float small = 520;
                float large = 720;
                // An update resets the stored date to today.
                string date = DateTime.Now.ToString("dd/MM/yyyy");
                rec.amount = (rec.small ?? 0) * small + (rec.large ?? 0) * large;

                // Every row with the posted orderNo gets the new bill number, counts, date and
                // amount, while shop name and zone stay as stored; if no row matches, nothing is
                // written.
                var matches = ent.Records.Where(x => x.orderNo == rec.orderNo);
                foreach (var row in matches)
                { 
                    row.billNo=rec.billNo;
                    row.small = rec.small;
                    row.large = rec.large;
                    row.date=date;
                    row.amount = rec.amount;
                }
                ent.SubmitChanges();
                return RedirectToAction("../Home/AllOrders");
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        //delete record
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteRecord()
        {
            if ((string)Session["user"] == admin)
            {
                int orderNo=int.Parse(Request["orderNo"]);
                // First throws when no record has this number; if several share it, only the first
                // one is deleted.
                var record = ent.Records.First(x => x.orderNo == orderNo);
                ent.Records.DeleteOnSubmit(record);
                ent.SubmitChanges();
                return RedirectToAction("../Home/AllOrders");
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        //Edit record
        public ActionResult EditRecord()
        {
            if ((string)Session["user"] == admin)
            {
                int orderNo = int.Parse(Request["orderNo"]);
                var matches = ent.Records.Where(x => x.orderNo == orderNo);
                // The query is passed to the view unexecuted and runs when the view enumerates it.
                return View(matches);
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }

        //search by shopName
        public ActionResult SearchByName()
        {
            if ((string)Session["user"] == admin)
            {
                float Subtotal = 0;
                List<Record> li = new List<Record>();
                string content = Request["searchRec"];
                // Matches a shop name containing the text or a date string equal to it, so a
                // dd/MM/yyyy value finds that day's orders.
                var matches = ent.Records.Where(x => x.shopName.Contains(content) || x.date.Equals(content));
                // When searchRec is absent, the view gets a null model, ViewBag.SubTotal stays
                // unset and the query never runs.
                if (content == null)
                {
                    li = null;
                }
                else
                {

                    foreach (var row in matches)
                    {
                        // The subtotal covers only the matched rows, with null amounts counted as
                        // zero.
                        Subtotal += (float)(row.amount ?? 0);
                        li.Add(row);
                    }
                    ViewBag.SubTotal = Subtotal;
                }
                return View(li);
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
        //search by orderNO
        public ActionResult SearchOrderNo()
        {
            if ((string)Session["user"] == admin)
            {
                float Subtotal = 0;
                List<Record> li = new List<Record>();
                string content = Request["searchRec"];
                // The query runs only inside the loop below, so a missing searchRec never reaches
                // int.Parse.
                var matches = ent.Records.Where(x => x.orderNo == int.Parse(content));
                if (content == null)
                {
                    li = null;
                }
                else
                {

                    foreach (var row in matches)
                    {
                        Subtotal += (float)(row.amount ?? 0);
                        li.Add(row);
                    }
                    ViewBag.SubTotal = Subtotal;
                }
                return View(li);
            }
            else
            {
                return RedirectToAction("../Home/Login");
            }
        }
    }
}
