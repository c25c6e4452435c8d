using UnityEngine;
using UnityEngine.UI;
using WordCross.Controller;

namespace WordCross.Theme
{
    /// <summary>
    /// The art of one theme: the prefabs the board is built from and the sprites set on it.
    /// </summary>
    [System.Serializable]
    public class ThemeObject
    {
        public Image prefebBackGround;
        public Image prefebWoodBackGround;
        public GameObject prefebDecorate;
        public PanLetter prefebPanLetter;
        public Cell prefebCell;
        public Sprite stir1;
        public Sprite stir2;
        public Sprite starbuf;
    }
}
