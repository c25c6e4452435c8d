/*
 * Five theme kinds; CLASSIC is 0, the default value.
 */
using UnityEngine;

namespace WordCross.Theme
{
    public enum ThemeType
    {
        CLASSIC, LOVELY, JAPAN, CANDY, CIRCUS
    }
}
