/*
 * Contract for components that can be reloaded and can report initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Controller
{
    interface InitComponent
    {
        void Reload();

        bool Inited();
    }
}
