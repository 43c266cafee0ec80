namespace TelreRen.Helpers
{
    /// <summary>
    /// The implicit values are Male = 0 and Female = 1.
    /// </summary>
    public enum GenderEnum
    {
        Male,
        Female
    }
}
