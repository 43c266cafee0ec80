namespace TelreRen.Models
{
    /// <summary>
    /// A selectable list entry (category, specialty, town, network type, member) with a display
    /// name and the code sent to the server.
    /// </summary>
    public interface IGeneralItem
    {
        string Name { get; set; }
        string Code { get; set; }
        bool IsSelected { get; set; }
    }
}
