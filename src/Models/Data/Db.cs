using System.Configuration;
using Microsoft.EntityFrameworkCore;
using Praktikum.Models.Data.Account;
using Praktikum.Models.Data.Marks;
using Praktikum.Models.Data.Task;

namespace Praktikum.Models.Data
{
    public class Db : DbContext
    {
        public DbSet<JobsDTO> Jobs { get; set; }

        public DbSet<TaskDTO> Tasks { get; set; }

        public DbSet<MarksDTO> Marks { get; set; }

        public DbSet<UserDTO> Users { get; set; }

        public DbSet<UserAnswerDTO> UserAnswers { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing "Db" connection string entry makes the indexer return null, so opening any
            // context throws here.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["Db"].ConnectionString);
        }
    }
}
