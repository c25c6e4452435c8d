/*
 * Runs a rating flow across four panels. t1 lets the player pick stars; confirming with five stars
 * shows t2, and any lower rating shows t3. OnClickRateNow opens the store page, marks the player
 * as having rated and closes the dialog. OnClickFeedback shares feedback text and swaps t3 for t4.
 * rate starts at 5, so confirming without touching the stars counts as five.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Common;
using WordCross.Model;

namespace WordCross.Dialog
{
    public class RateDialog : Dialog
    {
        public Image[] stars;
        public GameObject t1;
        public GameObject t2;
        public GameObject t3;
        public GameObject t4;
        private int rate = 5;

        protected override void Start()
        {
            base.Start();

            t1.SetActive(true);
            t2.SetActive(false);
            t3.SetActive(false);
            t4.SetActive(false);
        }

        /// <summary>
        /// Shows the first rate stars and hides the rest. rate must not exceed stars.Length.
        /// </summary>
        public void OnRate(int rate)
        {
            this.rate = rate;
            foreach (var star in stars)
            {
                star.gameObject.SetActive(false);
            }
            for (int i = 0; i < rate; i++)
            {

                stars[i].gameObject.SetActive(true);
            }
        }

        public void OnClickSure()
        {
            t1.SetActive(false);
            if (rate == 5)
            {
                t2.SetActive(true);

            }
            else
            {
                t3.SetActive(true);
            }
        }

        public void OnClickRateNow()
        {
            // The store id is built as com.company.product from the application settings, so
            // companyName studio and productName puzzle give com.studio.puzzle.
            var url = string.Format("com.{0}.{1}", UnityEngine.Application.companyName, UnityEngine.Application.productName);
            Debug.Log(url);
            UnityEngine.Application.OpenURL("market://details?id=" + url);
            PlayerManager.GetInstance().Rate();
            Close();
        }

        public void OnClickFeedback()
        {
            MobileNativeShare.ShareText(Constants.address, Constants.subject);
            t3.SetActive(false);
            t4.SetActive(true);
        }
    }
}
