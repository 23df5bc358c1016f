/*
 * Maps the Tasks table: a task's title, body and file name, linked to its job only through the
 * JobId integer.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Praktikum.Models.Data.Task
{
    [Table("Tasks")]
    public class TaskDTO
    {
        [Key]
        public int Id { set; get; }

        public int JobId { set; get; }

        public string Title { set; get; }

        public string Body { set; get; }

        /// <summary>
        /// File is stored in a non-Unicode varchar column of at most 128 characters.
        /// </summary>
        [StringLength(128)]
        [Column(TypeName = "varchar")]
        public string File { get; set; }
    }
}
