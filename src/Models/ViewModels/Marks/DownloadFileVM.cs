namespace Praktikum.Models.ViewModels.Marks
{
    /// <summary>
    /// FileName and FilePath are independent, and nothing here keeps them consistent.
    /// </summary>
    public class DownloadFileVM
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
