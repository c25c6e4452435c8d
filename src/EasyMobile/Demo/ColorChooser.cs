/*
 * Each click on this button raises the static colorSelected event with the colour of the button's
 * own Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyMobile.Demo
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class ColorChooser : MonoBehaviour
    {
        private Image imgComp;
        private Button btnComp;

        private void Start()
        {
            imgComp = GetComponent<Image>();
            btnComp = GetComponent<Button>();

            btnComp.onClick.AddListener(SelectColor);
        }

        public void SelectColor()
        {
            colorSelected(imgComp.color);
        }

        /// <summary>
        /// The empty default handler lets SelectColor raise the event even when nothing has
        /// subscribed.
        /// </summary>
        public static event System.Action<Color> colorSelected = delegate { };

    }
}
