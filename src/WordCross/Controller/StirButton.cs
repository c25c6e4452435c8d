/*
 * Wires the attached button's click to the main controller's Shuffle, registering the listener
 * once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
    internal class StirButton : MonoBehaviour
    {
        private void Start()
        {
            Button button = GetComponent<Button>();
            button.onClick.AddListener(TaskOnClick);
        }

        private void TaskOnClick()
        {
            MainController.instance.Shuffle();
        }
    }
}
