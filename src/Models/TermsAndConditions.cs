/*
 * Carries terms and conditions content in a single Message string.
 */
namespace TelreRen.Models
{
    public class TermsAndConditions
    {
        public string Message { get; set; }
    }
}
