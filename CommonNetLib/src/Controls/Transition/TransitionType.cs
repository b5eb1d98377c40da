/*
 * Transition effects: None, Fade, and slide, grow, flip and spin variants, several of them
 * combined with fading.
 */
namespace CommonNetLib.Controls.Transition
{
    public enum TransitionType
    {
        None,
        Fade,

        Slide,
        SlideRight,
        SlideLeft,
        SlideAndFade,
        SlideToLeft,
        SlideToRight,
        
        Grow,
        GrowAndFade,
        
        Flip,
        FlipAndFade,

        Spin,
        SpinAndFade,
    }
}
