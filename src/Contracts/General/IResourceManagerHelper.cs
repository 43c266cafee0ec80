namespace TelreRen.Contracts.General
{
    public interface IResourceManagerHelper
    {
        /// <summary>
        /// Resolves an AppTextConstants key to localized text.
        /// </summary>
        string GetValue(string text);
    }
}
