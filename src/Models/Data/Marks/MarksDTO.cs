/*
 * Maps the Marks table, which holds one grade per user and job. The row is created with Mark 0 on
 * upload and later set by an admin.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Praktikum.Models.Data.Marks
{
    [Table("Marks")]
    public class MarksDTO
    {
        [Key]
        public int Id { get; set; }

        public int JobId { get; set; }

        public int Mark { get; set; }

        public int? UserId { get; set; }
    }
}
