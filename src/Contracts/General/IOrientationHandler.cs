namespace TelreRen.Contracts.General
{
    public interface IOrientationHandler
    {
        /// <summary>
        /// Forces the device orientation, for views such as card details.
        /// </summary>
        void ForceLandscape();

        void ForcePortrait();
    }
}
