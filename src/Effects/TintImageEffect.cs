using Xamarin.Forms;

namespace TelreRen.Effects
{
    /// <summary>
    /// Tints an image with TintColor. The platform projects export the effect under the id below
    /// and do the tinting; where none is exported the effect does nothing.
    /// </summary>
    public class TintImageEffect : RoutingEffect
    {
        public const string EffectId = "TelreRen.TintImageEffect";

        public Color TintColor { get; set; }

        public TintImageEffect() : base(EffectId)
        {
        }
    }
}
