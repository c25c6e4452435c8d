/*
 * Holds references to chapter and mission labels and three rank player items, and declares fields
 * only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Entity;
using WordCross.Model;
using DG.Tweening;
using WordCross.Dialog;
using Random = UnityEngine.Random;

namespace WordCross.Controller {
    public class MainPanel : MonoBehaviour {

        public Text chapterText;
        public Text missionText;

        public RankPlayerItem item1;
        public RankPlayerItem item2;
        public RankPlayerItem item3;
    }
}
