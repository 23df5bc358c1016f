using Praktikum.Models.Data;

namespace Praktikum.Models.ViewModels.Marks
{
    public class UserAnswerVM
    {
        public UserAnswerVM()
        {
        }

        /// <summary>
        /// Copies all four columns unchanged, so row must not be null.
        /// </summary>
        public UserAnswerVM(UserAnswerDTO row)
        {
            Id = row.Id;
            UserId = row.UserId;
            JobId = row.JobId;
            File = row.File;
        }

        public int Id { get; set; }

        public int UserId { get; set; }

        public int JobId { get; set; }

        public string File { get; set; }
    }
}
