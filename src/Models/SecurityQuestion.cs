/*
 * A bindable security question; Register's QuestionSelectIndex fields hold its Id.
 */
using PropertyChanged;

namespace TelreRen.Models
{
    [AddINotifyPropertyChangedInterface]
    public class SecurityQuestion
    {
        public string Id { get; set; }
        public string QuestionText { get; set; }
    }
}
