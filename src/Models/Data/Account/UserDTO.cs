using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Praktikum.Models.Data.Account
{
    /// <summary>
    /// Role holds "Admin" or "User" in seed data, and login routing depends on that.
    /// </summary>
    [Table("Users")]
    public class UserDTO
    {
        [Key]
        public int Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Role { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }
    }
}
