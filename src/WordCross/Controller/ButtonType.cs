/*
 * Button kinds; EXTRA is 0, so an unset value reads as EXTRA.
 */
namespace WordCross.Controller
{
    public enum ButtonType
    {
        EXTRA, THEME, FRINED, HINT1, SETTING, LIST, BACK, HINT2, HINT3
    }
}
