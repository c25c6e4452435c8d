/*
 * A preview strip for the word being traced. The pan adds or removes one upper-case Text per
 * letter, and the strip widens by a fixed size per letter plus one slot of padding. StartAction
 * clears it when each press begins, GetContent joins the letters into the answer, and the Anim
 * methods play result feedback. Each Anim method sets readyClose and schedules Reset, which hides
 * the strip only after such an animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WordCross.Controller
{
    public class TextPreview : MonoBehaviour
    {
        public Text prefebText;
        public int size;
        public Color existColor;
        public Color startColor;
        public Color wrongColor;
        public Color rightColor;
        public Transform hiddenWordsTransform;
        public Transform waypoints_1;
        public Transform waypoints_2;

        public static TextPreview instance;

        /// <summary>
        /// Set only by the result animations; Reset hides the strip only while this is true, so
        /// Reload before any answer leaves the strip alone.
        /// </summary>
        private bool readyClose;
        /// <summary>
        /// The latest result animation, kept so the next press can finish it early.
        /// </summary>
        private Tween currTween;
        private List<Text> texts = new List<Text>();

        private void Awake()
        {
            instance = this;
        }

        public void Reload()
        {
            Reset();
        }

        public void AddContent(int letterIndex, string letterStr)
        {
            gameObject.SetActive(true);
            Text text = Instantiate(prefebText);
            text.transform.SetParent(transform, false);
            text.text = letterStr.ToUpper();
            texts.Add(text);
            RectTransform rectTransform = transform as RectTransform;
            // Width is size times (letters + 1): with size 60 and three letters it becomes 240,
            // and the height is kept.
            rectTransform.sizeDelta = new Vector2(size * texts.Count + size, rectTransform.sizeDelta.y);
        }

        /// <summary>
        /// Always removes the newest letter, matching the pan's backtrack, which drops the latest
        /// pick; letterIndex is not consulted.
        /// </summary>
        public void DelContent(int letterIndex)
        {
            if (texts.Count == 0)
            {
                return;
            }
            Text text = texts[texts.Count - 1];
            texts.Remove(text);
            Destroy(text.gameObject);
            RectTransform rectTransform = transform as RectTransform;
            rectTransform.sizeDelta = new Vector2(size * texts.Count + size, rectTransform.sizeDelta.y);
        }

        public string GetContent()
        {
            // Returns an empty string when no letters are present.
            string content = string.Empty;
            foreach (Text text in texts)
            {
                content += text.text;
            }
            return content;
        }

        public void StartAction()
        {
            if (currTween != null)
            {
                // Completing with callbacks runs the pending Reset now, while readyClose is still
                // true, so that hide cannot land later on the new trace.
                currTween.Complete(true);
            }
            GetComponent<Image>().color = startColor;
            readyClose = false;
            foreach (Text text in texts)
            {
                Destroy(text.gameObject);
            }
            texts.Clear();
        }

        public void CloseAction()
        {
            gameObject.SetActive(false);
        }

        public void Reset()
        {
            if (!readyClose)
            {
                return;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Detaches the current letters to the canvas and flies each along a curve through a
        /// waypoint to the hidden-words target. Each letter grows to 1.5 and then shrinks to
        /// nothing, starts 0.12 s after the previous one, and is destroyed on arrival. Returns the
        /// first letter's path tween so the caller can time against it.
        /// </summary>
        public Tween AnimCorrectHiddenAnswer()
        {
            readyClose = true;
            // The Text objects now belong to their flights, so they are gathered from the children
            // instead of from this list.
            texts.Clear();
            Canvas canvas = GetComponentInParent<Canvas>();
            Text[] letters = GetComponentsInChildren<Text>();
            Tween firstTween = null;
            for (int i = 0; i < letters.Length; i++)
            {
                // Reparenting every letter first, keeping world position, keeps them visible when
                // the strip itself is hidden at 0.4 s.
                letters[i].transform.SetParent(canvas.transform, true);
            }
            for (int i = 0; i < letters.Length; i++)
            {
                Text text = letters[i];
                List<Vector3> path = new List<Vector3>();
                path.Add(text.transform.position);
                // Even letters pass through waypoints_1 and odd ones through waypoints_2,
                // alternating along the word.
                if (i % 2 == 0)
                {
                    path.Add(waypoints_1.position);
                }
                else
                {
                    path.Add(waypoints_2.position);
                }
                path.Add(hiddenWordsTransform.position);

                Sequence sequence = DOTween.Sequence();
                Tween pathTween = text.transform.DOPath(path.ToArray(), 0.8f, PathType.CatmullRom, PathMode.Full3D);
                if (i == 0)
                {
                    firstTween = pathTween;
                }
                sequence.Append(pathTween)
                    .Insert(0f, text.transform.DOScale(1.5f, 0.4f))
                    .Insert(0.4f, text.transform.DOScale(0f, 0.6f))
                    .SetDelay(i * 0.12f)
                    .OnComplete(() =>
                    {
                        Destroy(text.gameObject);
                    });
            }
            // Hides the strip 0.4 s in, while the detached letters are still flying.
            currTween = DOTween.Sequence().InsertCallback(0.4f, Reset);
            return firstTween;
        }

        /// <summary>
        /// A quick pulse to 1.1 and back over 0.2 s, then the strip hides.
        /// </summary>
        public Sequence AnimCorrectAnswer()
        {
            readyClose = true;
            Sequence sequence = DOTween.Sequence()
                .Append(transform.DOScale(1.1f, 0.1f))
                .Append(transform.DOScale(1f, 0.1f))
                .AppendCallback(Reset);
            currTween = sequence;
            return sequence;
        }

        /// <summary>
        /// A word already found: the strip is tinted and pulses, and the inserted callback
        /// stretches the sequence so the strip hides at 0.6 s.
        /// </summary>
        public Sequence AnimExitedAnswer()
        {
            readyClose = true;
            GetComponent<Image>().color = existColor;
            Sequence sequence = DOTween.Sequence()
                .Append(transform.DOScale(1.1f, 0.1f))
                .Append(transform.DOScale(1f, 0.1f))
                .InsertCallback(0.6f, Reset);
            currTween = sequence;
            return sequence;
        }

        /// <summary>
        /// Shakes the strip horizontally by up to 10 units for 0.6 s with 20 vibrations, then hides
        /// it.
        /// </summary>
        public Sequence AnimWrongAnswer()
        {
            readyClose = true;
            GetComponent<Image>().color = wrongColor;
            Sequence sequence = DOTween.Sequence()
                .Append(transform.DOPunchPosition(new Vector3(10f, 0f, 0f), 0.6f, 20, 1f))
                .AppendCallback(Reset);
            currTween = sequence;
            return sequence;
        }

        /// <summary>
        /// World positions of the current preview letters, in trace order.
        /// </summary>
        public List<Vector3> GetLetterTransformList()
        {
            return texts.ConvertAll(text => text.transform.position);
        }
    }
}
