namespace Praktikum.Models.ViewModels.Marks
{
    /// <summary>
    /// Combines a user's three name parts with a job title and maps to no table.
    /// </summary>
    public class UserInfoPartialVM
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string JobTitle { get; set; }
    }
}
