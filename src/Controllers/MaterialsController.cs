/*
 * Shows the materials page, and its Index action requires the User role.
 */
using System.Web.Mvc;

namespace Praktikum.Controllers
{
    public class MaterialsController : Controller
    {
        [Authorize(Roles = "User")]
        // GET: Materials
        public ActionResult Index()
        {
            return View();
        }
    }
}
