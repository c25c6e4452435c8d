/*
 * Fills one leaderboard row. The rank sets the badge sprite and score colour, and the level sets
 * the score text. The head picture is either loaded through FacebookController or replaced by the
 * mask's own graphic. The row's background marks the player's own entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Image rankBackground;
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public Image headBack;
    public Image headImage;

    public Sprite topRankSprite;
    public Sprite normalRankSprite;

    public Color topRankColor;
    public Color normalRankColor;

    public Color ownBackgroundColor;

    public void SetContent(int rank, string playerName, int level, string headImgUrl, bool self)
    {
        // Rank is zero-based, so 0, 1 and 2 (shown as 1 to 3) get the top sprite and colour, and
        // every other rank gets the normal pair.
        if (rank <= 2)
        {
            rankBackground.sprite = topRankSprite;
            scoreText.color = topRankColor;
        }
        else
        {
            rankBackground.sprite = normalRankSprite;
            scoreText.color = normalRankColor;
        }

        // For example, rank 0 displays "1".
        rankText.text = (rank + 1) + string.Empty;
        nameText.text = string.Format("{0}", playerName);
        // Level is also shown one higher: level 4 renders as "Level.5", with the number inside a
        // rich-text size-40 tag.
        scoreText.text = string.Format("Level.<size=40>{0}</size>", level + 1);

        RectTransform headRect = headImage.transform as RectTransform;
        if (!string.IsNullOrEmpty(headImgUrl))
        {
            // The image is requested at the head rect's width and height truncated to int, and the
            // result arrives later through SetHeadImageCallback.
            StartCoroutine(FacebookController.instance.LoadAndCacheHeadImage((int)headRect.rect.width, (int)headRect.rect.height, headImgUrl, SetHeadImageCallback));
        }
        else
        {
            SetHeadImageCallback(null);
        }

        // A row reused for someone else goes back to the plain colour.
        if(self)
        {
            GetComponent<Image>().color = ownBackgroundColor;
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// A null sprite hides the head image and shows the mask graphic as a placeholder. Otherwise
    /// the mask graphic is hidden, so only the masked sprite is visible.
    /// </summary>
    private void SetHeadImageCallback(Sprite sprite)
    {
        if (sprite == null)
        {
            headBack.GetComponent<Mask>().showMaskGraphic = true;
            headImage.gameObject.SetActive(false);
        }
        else
        {
            headBack.GetComponent<Mask>().showMaskGraphic = false;
            headImage.sprite = sprite;
            headImage.gameObject.SetActive(true);
        }
    }
}
