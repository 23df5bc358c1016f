using Praktikum.Models.Data;

namespace Praktikum.Models.ViewModels.Jobs
{
    public class JobsVM
    {
        public JobsVM()
        {
        }

        /// <summary>
        /// Copies the row field by field, so row must not be null.
        /// </summary>
        public JobsVM(JobsDTO row)
        {
            Id = row.Id;
            Title = row.Title;
            Sort = row.Sort;
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public int Sort { get; set; }
    }
}
