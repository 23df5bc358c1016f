/*
 * Lets an admin grade student submissions. It lists every user answer and shows the student name
 * and job title behind an answer. It also shows and changes the mark for one user and job pair,
 * and serves the submitted file for download. Rows are matched by the pair of user id and job id
 * rather than by their own keys. This is the same pair the student upload action uses when it
 * writes a UserAnswers row and a Marks row with mark 0. Each action uses a short-lived Db context.
 */
using Praktikum.Models.Data;
using Praktikum.Models.Data.Account;
using Praktikum.Models.Data.Marks;
using Praktikum.Models.ViewModels.Marks;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Praktikum.Areas.Admin.Controllers
{
    [Authorize(Roles = "Admin")]
    public class MarksController : Controller
    {
        // GET: Admin/Marks
        public ActionResult Index()
        {
            List<UserAnswerVM> userAnswerVMList;

            using (Db db = new Db())
            {

                // All answers are loaded unfiltered and unsorted. ToArray makes the UserAnswerVM
                // construction run in memory.
                userAnswerVMList = db.UserAnswers.ToArray().Select(x => new UserAnswerVM(x)).ToList();
            }

            return View(userAnswerVMList);
        }


        public ActionResult UserInfoPartial(int userId, int jobId)
        {
            UserInfoPartialVM userInfoPartialVM = new UserInfoPartialVM();
            UserDTO userDTO = new UserDTO();
            JobsDTO jobsDTO = new JobsDTO();

            using (Db db = new Db())
            {
                // The user and the job are looked up separately by id. Only the three name parts
                // and the job title reach the partial view.
                userDTO = db.Users.FirstOrDefault(x => x.Id == userId);
                jobsDTO = db.Jobs.FirstOrDefault(x => x.Id == jobId);

                userInfoPartialVM.FirstName = userDTO.FirstName;
                userInfoPartialVM.LastName = userDTO.LastName;
                userInfoPartialVM.MiddleName = userDTO.MiddleName;

                userInfoPartialVM.JobTitle = jobsDTO.Title;
            }

            return PartialView("_UserInfoPartial", userInfoPartialVM);
        }

        public ActionResult MarkPartial(int userId, int jobId)
        {
            MarksVM markVM;

            using (Db db = new Db())
            {
                // `&` on two bools evaluates both sides but yields the same result as `&&`, so
                // this selects the one mark row for the user and job.
                MarksDTO marksDTO = db.Marks.FirstOrDefault(x => x.UserId == userId & x.JobId == jobId);

                markVM = new MarksVM(marksDTO);

            }

            return PartialView("_MarkPartial", markVM);
        }

        [HttpPost]
        public ActionResult MarkEdit(int userId, int jobId, int mark)
        {
            // Accepts only 2 to 5 inclusive: 2 and 5 pass, while 1 and 6 get a plain-text error.
            // The 0 written at upload therefore cannot be set again through this action.
            if (mark < 2 | mark > 5)
            {
                return Content("Превышен диапазон выстовляемой оценки");
            }

            using (Db db = new Db())
            {
                MarksDTO marksDTO = db.Marks.FirstOrDefault(x => x.UserId == userId & x.JobId == jobId);

                // The fetched row is tracked by the context, so changing Mark and calling
                // SaveChanges updates it in place.
                marksDTO.Mark = mark;

                db.SaveChanges();
            }


            return RedirectToAction("Index");
        }

        /// <summary>
        /// Renders a view whose model has only the user and job ids set; nothing is read from the
        /// database here.
        /// </summary>
        public ActionResult DownloadFile(int userId, int jobId) 
        {
            UserAnswerVM userAnswerVM = new UserAnswerVM();
            userAnswerVM.JobId = jobId;
            userAnswerVM.UserId = userId;

            return View(userAnswerVM);
        }



        public FileResult Download(int userId, int jobId)
        {
            DownloadFileVM downloadFileVM = new DownloadFileVM();

            using (Db db = new Db()) 
            {

                UserAnswerDTO userAnswerDTO = db.UserAnswers.FirstOrDefault(x => x.UserId == userId & x.JobId == jobId);
                downloadFileVM.FileName = userAnswerDTO.File;


                // Rebuilds the folder layout the student upload writes to. For user 7, job 2 and
                // file report.pdf, this gives ~/Files/Uploads/Users/7/2/report.pdf.
                downloadFileVM.FilePath = string.Format("~/Files/Uploads/Users/{0}/{1}/{2}", userId, jobId, downloadFileVM.FileName);
            }
            // MapPath turns the app-relative path into a physical one. Passing a download name
            // makes the browser save the response as an attachment under the stored file name.
            return File(Server.MapPath(downloadFileVM.FilePath), "application/force-download", downloadFileVM.FileName);
        }
    }
}
