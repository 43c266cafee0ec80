namespace TelreRen.Models
{
    /// <summary>
    /// One day's opening hours of a provider address.
    /// </summary>
    public class OfficeHour
    {
        public string DOWDescription { get; set; }
        public string OfficeHourBegin { get; set; }
        public string OfficeHourEnd { get; set; }
    }
}
