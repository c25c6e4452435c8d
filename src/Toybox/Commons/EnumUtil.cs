using System;

namespace Toybox.Commons
{
    public static class EnumUtil
    {
        /// <summary>
        /// Number of members of the enum.
        /// </summary>
        public static int Size<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Length;
        }
    }
}
