using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Praktikum.Models.Data
{
    [Table("Jobs")]
    public class JobsDTO
    {
        [Key]
        public int Id { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Sort is only an ordering value, and nothing here makes it unique.
        /// </summary>
        public int Sort { get; set; }
    }
}
