/*
 * Plain selectable tab descriptor with name, code and parameter strings, whose property sets raise
 * change notifications.
 */
using PropertyChanged;

namespace TelreRen.Models
{
    [AddINotifyPropertyChangedInterface]
    public class TabOption
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string Param { get; set; }
        public bool IsSelected { get; set; }
    }
}
