using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Praktikum.Models.Data
{
    [Table("UserAnswers")]
    public class UserAnswerDTO
    {
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// UserId and JobId are plain ints with no declared foreign keys.
        /// </summary>
        public int UserId { get; set; }

        public int JobId { get; set; }

        public string File { get; set; }
    }
}
