namespace TelreRen.Models
{
    /// <summary>
    /// The member's certificate of coverage, a PDF in Base64.
    /// </summary>
    public class CoverageCertification
    {
        public string CoverageCertificationBase64Pdf { get; set; }
    }
}
