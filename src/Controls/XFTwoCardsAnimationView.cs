namespace TelreRen.Controls
{
    /// <summary>
    /// Two cards in one place (e.g. the sign-up's card samples): a flip view whose faces are
    /// swapped by tapping.
    /// </summary>
    public class XFTwoCardsAnimationView : XFFlipView
    {
    }
}
