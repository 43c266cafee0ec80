namespace TelreRen.Helpers
{
    /// <summary>
    /// The implicit values are 0 to 3, in the order declared.
    /// </summary>
    public enum SocialTypeEnum
    {
        Facebook,
        Twitter,
        Linkedin,
        Youtobe
    }
}
