/*
 * Keeps one shared manager whose only state is a flag set by Reload.
 */
using System.Security.Policy;
using UnityEngine;
using UnityEngine.UI;
namespace WordCross.Model
{
    public class GuiderManager 
    {
        private bool isInit = false;
        private GuiderManager()
        {
        }
        private static GuiderManager instance = null;
        /// <summary>
        /// Builds the instance on first call, then returns that same object.
        /// </summary>
        public static GuiderManager GetInstance()
        {
            if(instance == null)
            {
                instance = new GuiderManager();
            }
            return instance;
        }

        public bool Inited()
        {
            return isInit;
        }

        /// <summary>
        /// Only the first call sets isInit; later calls return early.
        /// </summary>
        public void Reload()
        {
            if(Inited())
            {
                return;
            }
            isInit = true;

        }
        public void OnGameStart()
        {
        }
    }
}
