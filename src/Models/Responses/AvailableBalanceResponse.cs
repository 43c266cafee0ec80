/*
 * Carries an available balance plus two strings, raising change notifications when properties are
 * set.
 */
using PropertyChanged;
namespace TelreRen.Models.Responses
{
    [AddINotifyPropertyChangedInterface]
    public class AvailableBalanceResponse
    {
        public double Available { get; set; }
        public string LogoPic { get; set; }
        public string AvailableResponse { get; set; } 
    }
}
