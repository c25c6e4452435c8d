/*
 * Menu kinds; SETTING is 0, the default for an unset value.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Dialog;
using WordCross.Model;

namespace WordCross.Controller
{
    public enum MenuType
    {
        SETTING, RANK, THEME, DAILY
    }
}
