/*
 * Subclasses Switch and adds no members, so it behaves like the base control.
 */
using Xamarin.Forms;

namespace TelreRen.Controls
{
    public class ExtendedSwitch : Switch
    {
    }
}
