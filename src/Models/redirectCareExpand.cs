namespace TelreRen.Models
{
    /// <summary>
    /// CareExpand links of the signed-in member; an empty URL hides that home option.
    /// </summary>
    public class redirectCareExpand
    {
        public string MedilineaMD { get; set; }
        public string TeleCare { get; set; }
    }
}
