using Praktikum.Models.Data.Task;

namespace Praktikum.Models.ViewModels.Task
{
    public class TaskVM
    {
        public TaskVM()
        {
        }

        /// <summary>
        /// row must not be null, and Body and File are copied as given, including null.
        /// </summary>
        public TaskVM(TaskDTO row)
        {
            Id = row.Id;
            JobId = row.JobId;
            Title = row.Title;
            Body = row.Body;
            File = row.File;
        }

        public int Id { get; set; }

        public int JobId { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }

        public string File { get; set; }
    }
}
