using System.Threading.Tasks;

namespace TelreRen.Contracts.General
{
    public interface IFileService
    {
        /// <summary>
        /// Returns the path of the saved file.
        /// </summary>
        Task<string> DownloadAndSave(string url);

        /// <summary>
        /// Name and extension make up the saved file name.
        /// </summary>
        string DownloadAndSaveFromByte(byte[] bytes, string name, string extension = "");
    }
}
