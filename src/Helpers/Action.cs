namespace TelreRen.Helpers
{
    /// <summary>
    /// The implicit values are Remove = 0, Add = 1 and None = 2; reordering the members changes
    /// these numbers.
    /// </summary>
    public enum Action
    {
        Remove,
        Add,
        None
    }
}
