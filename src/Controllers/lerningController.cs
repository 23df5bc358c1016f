/*
 * Serves the student side: it lists jobs and their tasks, opens a single job or task, and accepts
 * one report file per job. The upload post saves the file under
 * Files\Uploads\Users\{userId}\{jobId}. It then records a UserAnswers row and a Marks row with
 * mark 0 for that user and job, which the admin marks controller reads and grades. Both upload
 * actions take the user's id from the signed-in name, looked up in Users. Each database step uses
 * its own short-lived Db context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Praktikum.Models.ViewModels;
using Praktikum.Models.Data;
using Praktikum.Models.ViewModels.Jobs;
using Praktikum.Models.ViewModels.Task;
using System.IO;
using Praktikum.Models.Data.Task;
using System.Web;
using Praktikum.Models.Data.Marks;
using Praktikum.Models.Data.Account;

namespace Praktikum.Controllers
{
    [Authorize(Roles = "User")]
    public class lerningController : Controller
    {
        // GET: lerning
        public ActionResult Index()
        {
            return View();
        }
        
        public ActionResult JobsPartial()
        {
            List<JobsVM> jobsVMList;

            using (Db db = new Db())
            {
                // Uses the same ordering by Sort as the admin list, so students see jobs in the
                // order the admin set.
                jobsVMList = db.Jobs.ToArray().OrderBy(x => x.Sort).Select(x => new JobsVM(x)).ToList();
            }
            return PartialView("_JobsPartial", jobsVMList);
        }

        public ActionResult TaskPartial(int id)
        {
            List<TaskVM> taskVMList;

            using (Db db = new Db())
            {
                // Where runs in the database, so only this job's tasks are loaded. They are then
                // ordered by Id in memory.
                taskVMList = db.Tasks.Where(x => x.JobId == id).ToArray().OrderBy(x => x.Id).Select(x => new TaskVM(x)).ToList();
            }
            return PartialView("_TaskPartial", taskVMList);
        }

        [HttpGet]
        public ActionResult OpenJob(int id)
        {
            JobsVM model;

            using (Db db = new Db())
            {
                JobsDTO dto = db.Jobs.Find(id);

                if (dto == null)
                {
                    // Find returns null for a missing id, and the reply is then plain text instead
                    // of the view.
                    return Content("The page does not exist.");
                }
                
                model = new JobsVM(dto);

                
            }
            return View(model);
        }

        public ActionResult OpenTask(int id)
        {
            TaskVM model;

            using (Db db = new Db())
            {
                // Looks the task up by Id. A missing id gives null and a plain-text reply, as in
                // OpenJob.
                TaskDTO dto = db.Tasks.FirstOrDefault(x => x.Id == id);
                
                if (dto == null)
                {
                    return Content("The page does not exist.");
                }

                model = new TaskVM(dto);


            }
            return View(model);
        }


        [HttpGet]
        public ActionResult UploadFile(int id)
        {
            string userName = User.Identity.Name;

            UploadFileVM model = new UploadFileVM();

            using (Db db = new Db()) 
            {
                UserDTO dto = db.Users.FirstOrDefault(x => x.Username == userName);
                // The partial form receives the current user's Id and the job id, but the post
                // action below derives the user id again on its own.
                model.UserId = dto.Id;
                model.JobId = id;

                
            }

            return PartialView("_UploadFilePartial", model);
        }

        
        [HttpPost]
        public ActionResult UploadFile(int jobId, int userId, HttpPostedFileBase file) 
        {
            string userName = User.Identity.Name;

            using (Db db = new Db())
            {
                // The posted userId is overwritten by the signed-in user's Id, so files and rows
                // are stored under the current user whatever the form sent.
                userId = db.Users.FirstOrDefault(x => x.Username == userName).Id;
            }

            // Builds the upload root from the application's physical root. The three paths below
            // are Users, Users\{userId} and Users\{userId}\{jobId}; for user 7 and job 2 the last
            // is Users\7\2.
            var originalDirectory = new DirectoryInfo(string.Format(Server.MapPath("~/") + "Files\\Uploads"));

            string pathString1 = Path.Combine(originalDirectory.ToString(), "Users");
            string pathString2 = Path.Combine(originalDirectory.ToString(), "Users\\" + userId.ToString());
            string pathString3 = Path.Combine(originalDirectory.ToString(), "Users\\" + userId.ToString() + "\\" + jobId.ToString());

            // Each folder level is created if it is missing. This happens before the file is
            // checked, so the folders exist even when no file was sent.
            if (!Directory.Exists(pathString1))
                Directory.CreateDirectory(pathString1);

            if (!Directory.Exists(pathString2))
                Directory.CreateDirectory(pathString2);

            if (!Directory.Exists(pathString3))
                Directory.CreateDirectory(pathString3);


            // A missing or zero-length file skips all saving and falls through to the redirect
            // without writing any record.
            if (file != null && file.ContentLength > 0)
            {

                string content = file.ContentType.ToLower();

                // && binds tighter than ||, so the file is refused if its content type is outside
                // the five listed or its extension is outside .doc, .docx, .pdf and .zip. For
                // example, report.pdf sent as application/pdf passes, notes.txt fails on its
                // extension, and a .zip sent with another zip content type fails on content type.
                if (
                    content != "application/msword" &&
                    content != "application/pdf" &&
                    content != "application/zip" &&
                    content != "application/vnd.openxmlformats-officedocument.wordprocessingml.document" &&
                    content != "application/octet-stream" ||
                    !new[] { ".doc", ".docx", ".pdf", ".zip" }.Contains(Path.GetExtension(file.FileName).ToLower())

                    )
                {
                    return Content("Не поддерживаемое расширение файла " + content);
                }


                // GetFileName keeps only the name part of the client's path. That name is both
                // stored in the answer row and used by the admin download to rebuild the path.
                string fileName = Path.GetFileName(file.FileName);

                using (Db db = new Db())
                {
                    
                    //добавление ответа о выполнении в таблицу UserAnswer
                    if (db.UserAnswers.Any(x => (x.UserId == userId) && (x.JobId == jobId)))
                    {
                        // Only one answer per user and job is allowed, so a second upload is
                        // refused before anything is written.
                        return Content("Ранее вы уже отправили отчет");
                    }

                    string path = string.Format(pathString3 + "\\" + fileName);

                    // The file is written to disk before the UserAnswers row is added.
                    file.SaveAs(path);

                    UserAnswerDTO answ = new UserAnswerDTO();

                    answ.UserId = userId;
                    answ.JobId = jobId;
                    answ.File = fileName;
                    db.UserAnswers.Add(answ);
                    db.SaveChanges();
                }
                using (Db db=new Db())
                {
                    //Добавление строки для преподавателя, чтобы он поставил оценку
                    MarksDTO marksDTO = new MarksDTO();

                    marksDTO.JobId = jobId;
                    marksDTO.UserId = userId;
                    // Mark starts at 0, which lies outside the 2 to 5 range that the admin
                    // MarkEdit accepts. MarkEdit finds this row by the same user and job pair.
                    marksDTO.Mark = 0;

                    db.Marks.Add(marksDTO);
                    db.SaveChanges();
                }
            }
            // Both a successful upload and the empty-file case end here.
            return RedirectToAction("Index");
        }

        public ActionResult TaskList(int id)
        {
            List<TaskVM> taskVMList;

            using (Db db = new Db())
            {
                // Runs the same query as TaskPartial and returns the same partial view.
                taskVMList = db.Tasks.Where(x => x.JobId == id).ToArray().OrderBy(x => x.Id).Select(x => new TaskVM(x)).ToList();
            }
            return PartialView("_TaskPartial", taskVMList);
        }
    }
}
