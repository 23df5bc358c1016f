using Praktikum.Models.Data.Marks;

namespace Praktikum.Models.ViewModels.Marks
{
    public class MarksVM
    {
        public MarksVM()
        {
        }

        /// <summary>
        /// Copies the row's values unchanged, so row must not be null.
        /// </summary>
        public MarksVM(MarksDTO row)
        {
            Id = row.Id;
            JobId = row.JobId;
            Mark = row.Mark;
            UserId = row.UserId;
        }

        public int Id { get; set; }

        public int JobId { get; set; }

        public int Mark { get; set; }

        /// <summary>
        /// Nullable, so a mark may exist without an assigned user.
        /// </summary>
        public int? UserId { get; set; }
    }
}
