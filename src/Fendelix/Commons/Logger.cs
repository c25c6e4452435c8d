/*
 * Forwards each message unchanged to Unity's Debug.Log console output.
 */
using UnityEngine;

namespace Fendelix.Commons
{
    public static class Logger
    {
        public static void log(string message)
        {
            Debug.Log(message);
        }
    }
}
