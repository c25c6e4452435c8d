/*
 * Fills one ranking row with a name, a one-based level and a profile picture. SetData writes the
 * text at once and starts a coroutine on FacebookController that loads the head image at the
 * image's current rect size. The coroutine then calls SetHeadImage, which shows the picture, or on
 * null hides it and shows the mask's own graphic instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
    public class RankPlayerItem : MonoBehaviour
    {

        public Text name;
        public Image head;
        public Image headImage;
        public Text level;

        public void SetData(string name, int level, string headImageUrl)
        {
            if (string.IsNullOrEmpty(name))
            {
                this.name.text = string.Empty;
            }
            else
            {
                this.name.text = name;
            }
            this.level.text = string.Empty + (level + 1);

            RectTransform spriteRect = headImage.transform as RectTransform;
            StartCoroutine(FacebookController.instance.LoadAndCacheHeadImage((int)spriteRect.rect.width, (int)spriteRect.rect.height, headImageUrl, SetHeadImage));
        }

        private void SetHeadImage(Sprite sprite)
        {
            if (sprite == null)
            {
                head.GetComponent<Mask>().showMaskGraphic = true;
                headImage.gameObject.SetActive(false);
            }
            else
            {
                head.GetComponent<Mask>().showMaskGraphic = false;
                headImage.sprite = sprite;
                headImage.gameObject.SetActive(true);
            }
        }

    }
}
