namespace TelreRen.Helpers
{
    /// <summary>
    /// The implicit values are 0, 1 and 2, in the order declared.
    /// </summary>
    public enum MessageType
    {
        Sucess,
        Error,
        Favorites
    }
}
