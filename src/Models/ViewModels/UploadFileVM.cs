namespace Praktikum.Models.ViewModels
{
    /// <summary>
    /// Holds only the two ids and carries no file content or name.
    /// </summary>
    public class UploadFileVM
    {
        public int UserId { get; set; }

        public int JobId { get; set; }
    }
}
