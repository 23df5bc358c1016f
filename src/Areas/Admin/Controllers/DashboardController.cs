/*
 * Serves the admin dashboard page, which only users in the Admin role can reach.
 */
using System.Web.Mvc;

namespace Praktikum.Areas.Admin.Controllers
{
    [Authorize(Roles = "Admin")]
    public class DashboardController : Controller
    {
        // GET: Admin/Dashboard
        public ActionResult Index()
        {
            return View();
        }
    }
}
