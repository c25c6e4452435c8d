/*
 * Three scaling options; None is 0, so an unset field reads as None.
 */
namespace EasyMobile
{
    public enum ClipPlayerScaleMode
    {
        None,
        AutoHeight,
        AutoWidth
    }
}
