/*
 * Two share kinds, INVITE_FACEBOOK and HELP_ENGLISH.
 */
using UnityEngine;

namespace WordCross.Plugin
{
    public enum ShareType  
    {
        INVITE_FACEBOOK, HELP_ENGLISH
    }
}
