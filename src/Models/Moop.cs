using PropertyChanged;

namespace TelreRen.Models
{
    /// <summary>
    /// Maximum out-of-pocket figures, display-ready text from the server.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class Moop
    {
        public string UpFrontDeductibleIndividual { get; set; }
        public string UpFrontDeductibleIndividualOutSide { get; set; }
        public string OutOfPocketIndividual { get; set; }
        public string OutOfPocketMaxIndividualOutSide { get; set; }
    }
}
