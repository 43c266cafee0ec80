namespace TelreRen.Models
{
    /// <summary>
    /// Claims report for a search, a PDF in Base64.
    /// </summary>
    public class Report
    {
        public string ReportPDFBase64 { get; set; }
    }
}
