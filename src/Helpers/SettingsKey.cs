/*
 * Exposes a fixed settings key name as a static read-only string property.
 */
namespace TelreRen.Helpers
{
    public struct SettingsKey
    {
        public static string LastUpdatedDateTime { get => "LastUpdatedDateTime"; }
    }
}
