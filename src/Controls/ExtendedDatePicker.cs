namespace TelreRen.Controls
{
    /// <summary>
    /// The date picker of the record search; ExtendedMaterialDatePicker already plays its role.
    /// </summary>
    public class ExtendedDatePicker : ExtendedMaterialDatePicker
    {
    }
}
