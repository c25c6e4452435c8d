/*
 * A letter wheel on which the player traces words. It lays the mission's letters on a circle
 * around rCenterPoint, follows a held pointer across them, and feeds each pick to the TextPreview
 * and the line drawer. Letters keep their index in _Letters and in _LetterStr; _LetterIndexArray
 * maps each circle slot to the letter sitting in it, and shuffling only permutes that map before
 * tweening the letters to their new slots. On release, a trace of two or more letters goes to
 * MainController.Answer. SetTextPreview and Load must both run before unpaused input reaches
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Toybox;
using Toybox.Common;
using WordCross.Model;
using WordCross.Controller;
using WordCross.Theme;
using System.Linq;

namespace WordCross.Controller
{
    public class Pan : MonoBehaviour
    {
        /// <summary>
        /// Distance of each slot from the centre, in rCenterPoint's local units.
        /// </summary>
        private const float RADIUS = 160f;

        public GameObject mask;
        public Transform rCenterPoint;
        public GameObject stir;
        public LineDrawer rLineDrawer;
        public Image stir1;
        public Image stir2;

        private TextPreview rTextPreview;
        private Collider2D _PanCollider2D;
        private Collider2D _ExtCollider2D;
        private PanLetter prefebPanLetter;
        private string _LetterStr;
        private PanLetter[] _Letters;
        /// <summary>
        /// Slot positions on the circle, indexed by slot rather than by letter; they never change
        /// after a reload.
        /// </summary>
        private Vector3[] _LetterLocalPositions;
        /// <summary>
        /// The same slots in world space with z zeroed, used for hit testing and line points; they
        /// are recomputed whenever the pan moves.
        /// </summary>
        private Vector3[] _LetterWorldPositions;
        /// <summary>
        /// Last pointer position in world space, used as the trailing end of the drawn line.
        /// </summary>
        private Vector3 _MousePoint;
        /// <summary>
        /// Cleared while a shuffle animation runs, so a second shuffle cannot start mid-tween.
        /// </summary>
        private bool _ShuffleEnable;

        public static Pan instance;

        private int _LetterCount;
        private float _LetterScale;
        private bool pending;
        private Vector3 originalPosition;
        /// <summary>
        /// Maps slot to letter index; it starts as 0..n-1, so letter i sits in slot i until a
        /// shuffle.
        /// </summary>
        private List<int> _LetterIndexArray = new List<int>();
        /// <summary>
        /// Slots in the order they were traced, with no repeats.
        /// </summary>
        private List<int> _CurrentSelectedPositions = new List<int>();
        private List<Vector3> _Points = new List<Vector3>();

        private void Awake()
        {
            instance = this;
            _PanCollider2D = GetComponent<Collider2D>();
            _ExtCollider2D = rCenterPoint.GetComponent<Collider2D>();
            // The resting position that the ad offset is measured from.
            originalPosition = transform.localPosition;
        }

        private void OnEnable()
        {
            // The subscription is paired with OnDisable, so only an enabled pan rebuilds its
            // letters on a theme change.
            Themes.OnThemeChangeEvent += HandleThemeChangeEvent;
        }

        private void OnDisable()
        {
            Themes.OnThemeChangeEvent -= HandleThemeChangeEvent;
        }

        public void SetPending(bool pending)
        {
            // Pausing also wipes the drawn line and the preview letters.
            this.pending = pending;
            if (pending)
            {
                rLineDrawer.Reset();
                rTextPreview.Reset();
            }
        }

        private void HandleThemeChangeEvent(int type, ThemeObject theme)
        {
            // A rebuild from the new theme's prefab also returns the slot map to identity, undoing
            // any shuffle.
            ReloadPanLetter(theme);
            ReloadStir(theme);
        }

        public void Load(Mission mission)
        {
            pending = false;
            _LetterStr = mission.letters;
            ThemeObject theme = Themes.instance.GetCurrTheme();
            ReloadStir(theme);
            ReloadPanLetter(theme);
            SetPending(false);
        }

        public void SetTextPreview(TextPreview iTextPreview)
        {
            rTextPreview = iTextPreview;
        }

        /// <summary>
        /// Moves the pan 30 units up from its resting position when ads show, or back to it when
        /// they don't. It then recomputes world slot positions from the unchanged local ones, so
        /// hit testing matches where the letters now appear.
        /// </summary>
        public void RefreshPositionForAds(bool ads)
        {
            RectTransform rectTransform = transform as RectTransform;
            if (ads)
            {
                rectTransform.localPosition = new Vector3(originalPosition.x, originalPosition.y + 30f);
            }
            else
            {
                rectTransform.localPosition = new Vector3(originalPosition.x, originalPosition.y);
            }
            for (int i = 0; i < _Letters.Length; i++)
            {
                _LetterWorldPositions[i] = rCenterPoint.TransformPoint(_LetterLocalPositions[i]);
                _LetterWorldPositions[i].z = 0f;
            }
        }

        private void ReloadStir(ThemeObject theme)
        {
            stir1.sprite = theme.stir1;
            stir2.sprite = theme.stir2;
        }

        private void ReloadPanLetter(ThemeObject theme)
        {
            // Destroys the previous letters and clears the slot map before it is refilled below.
            Reset();
            prefebPanLetter = theme.prefebPanLetter;
            _LetterCount = _LetterStr.Length;
            _LetterScale = GetSize(_LetterCount);
            _ShuffleEnable = true;
            _Letters = new PanLetter[_LetterStr.Length];
            _LetterLocalPositions = new Vector3[_Letters.Length];
            _LetterWorldPositions = new Vector3[_Letters.Length];
            for (int i = 0; i < _Letters.Length; i++)
            {
                _LetterIndexArray.Add(i);
            }

            // Slots start at 90 degrees (the top) and step counter-clockwise by 360/n. With 5
            // letters they sit at 90, 162, 234, 306 and 378 (18) degrees, each RADIUS units from
            // the centre.
            float deltaAngle = 360f / _Letters.Length;
            float angle = 90f;
            for (int i = 0; i < _Letters.Length; i++)
            {
                float radian = angle * Mathf.PI / 180f;
                float x = Mathf.Cos(radian);
                float y = Mathf.Sin(radian);
                Vector3 localPosition = RADIUS * new Vector3(x, y, 0f);
                _LetterLocalPositions[i] = localPosition;
                _LetterWorldPositions[i] = rCenterPoint.TransformPoint(localPosition);
                _LetterWorldPositions[i].z = 0f;
                angle += deltaAngle;
            }

            for (int i = 0; i < _Letters.Length; i++)
            {
                // Letter i shows character i of the mission string and is parented to rCenterPoint
                // with the size-based scale.
                _Letters[i] = Instantiate(prefebPanLetter);
                _Letters[i].SetLetterContent(_LetterStr[i].ToString(), _LetterScale, rCenterPoint);
            }

            // Each letter goes to the slot the map assigns; right after a reload the map is
            // identity, so letter i sits in slot i.
            for (int i = 0; i < _Letters.Length; i++)
            {
                int letterIndex = _LetterIndexArray[i];
                _Letters[letterIndex].transform.localPosition = _LetterLocalPositions[i];
            }
        }

        /// <summary>
        /// Destroys all letter objects and clears the selection, the slot map and the cached
        /// positions; callers refill these afterwards.
        /// </summary>
        private void Reset()
        {
            Debug.Log("Reset the Pan");
            if (_Letters != null)
            {
                foreach (PanLetter letter in _Letters)
                {
                    Destroy(letter.gameObject);
                }
            }
            _LetterIndexArray.Clear();
            _LetterLocalPositions = null;
            _LetterWorldPositions = null;
            _MousePoint = Vector3.one;
            _CurrentSelectedPositions.Clear();
            transform.localScale = Vector3.one;
        }

        public void DisableStir()
        {
            stir1.gameObject.SetActive(false);
            stir2.gameObject.SetActive(false);
        }

        public void EnableStir()
        {
            stir1.gameObject.SetActive(true);
            stir2.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ignored while paused or while a previous shuffle is still animating. The slot map is
        /// permuted at once, and the tweens then play in two phases that move the letters to match
        /// it.
        /// </summary>
        public void Shuffle()
        {
            Debug.Log("Shuffle");
            if (pending)
            {
                return;
            }
            if (!_ShuffleEnable)
            {
                return;
            }
            Sound.instance.PlayCommon(Sound.Common.Stir);
            _ShuffleEnable = false;
            _LetterIndexArray.Shuffle();

            var sequence = DOTween.Sequence();
            sequence.InsertCallback(0f, () =>
            {
                stir.GetComponent<Animator>().Play("stir");
            });
            // First phase, 0.4 s: spin the wheel 300 degrees clockwise, pull every letter toward
            // rCenterPoint.localPosition, and spin and shrink the stir to nothing.
            sequence.Append(rCenterPoint.DOLocalRotate(new Vector3(0f, 0f, -300f), 0.4f, RotateMode.LocalAxisAdd));
            for (int i = 0; i < _Letters.Length; i++)
            {
                sequence.Join(_Letters[i].transform.DOLocalMove(rCenterPoint.localPosition, 0.4f));
            }
            sequence.Join(stir.transform.DOLocalRotate(new Vector3(0f, 0f, -300f), 0.4f, RotateMode.LocalAxisAdd));
            sequence.Join(stir.transform.DOScale(0f, 0.4f));

            // Second phase, 0.2 s: the extra 60 degrees makes a full 360-degree turn, so
            // rCenterPoint ends where it started and the cached world slot positions stay valid.
            sequence.Append(rCenterPoint.DOLocalRotate(new Vector3(0f, 0f, -60f), 0.2f, RotateMode.LocalAxisAdd));
            for (int i = 0; i < _Letters.Length; i++)
            {
                // The letter now assigned to slot i flies to that slot, and its own rotation
                // returns to zero within the phase.
                int letterIndex = _LetterIndexArray[i];
                sequence.Join(_Letters[letterIndex].transform.DOLocalMove(_LetterLocalPositions[i], 0.2f));
                sequence.Join(_Letters[letterIndex].transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f, RotateMode.Fast));
            }
            sequence.Join(stir.transform.DOLocalRotate(new Vector3(0f, 0f, -60f), 0.2f, RotateMode.LocalAxisAdd));
            sequence.Join(stir.transform.DOScale(1f, 0.2f));
            // Shuffling becomes possible again only once the whole sequence has finished.
            sequence.OnComplete(() =>
            {
                _ShuffleEnable = true;
            });
        }

        /// <summary>
        /// The pan starts at scale 0 with transparent letters, then grows with an overshoot over
        /// 0.4 s while the letters and stir fade in over 0.2 s.
        /// </summary>
        public void Show()
        {
            rCenterPoint.GetComponent<CanvasGroup>().alpha = 0f;
            transform.localScale = Vector3.zero;
            stir.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
            transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);
            rCenterPoint.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
        }

        public void Hide()
        {
            stir.GetComponent<CanvasGroup>().DOFade(0f, 0.2f);
            transform.DOScale(0f, 0.4f).SetEase(Ease.InBack);
            rCenterPoint.GetComponent<CanvasGroup>().DOFade(0f, 0.2f);
        }

        /// <summary>
        /// Maps traced slots through the slot map to the letters in them. It only has letters to
        /// animate while the trace is still held, because Update clears it right after calling
        /// Answer on release.
        /// </summary>
        public void AnimCorrectAnswerWithSequence()
        {
            List<int> letterIndexes = _CurrentSelectedPositions.ConvertAll(i => _LetterIndexArray[i]);
            foreach (int letterIndex in letterIndexes)
            {
                _Letters[letterIndex].Jump();
            }
        }

        public void AnimWrongAnswer()
        {
            List<int> letterIndexes = _CurrentSelectedPositions.ConvertAll(i => _LetterIndexArray[i]);
            foreach (int letterIndex in letterIndexes)
            {
                _Letters[letterIndex].Shake();
            }
        }

        /// <summary>
        /// A linear scan for the closest slot: ties keep the lower index, and it returns -1 only
        /// when there are no slots.
        /// </summary>
        private int GetNearestPosition(Vector3 point)
        {
            float minDistance = float.MaxValue;
            int nearest = -1;
            for (int i = 0; i < _LetterWorldPositions.Length; i++)
            {
                float distance = Vector3.Distance(point, _LetterWorldPositions[i]);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearest = i;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The line runs through the traced slots in order, plus the pointer as a trailing point
        /// once anything is picked; with nothing picked, the line drawer gets an empty array.
        /// </summary>
        private void BuildPoints()
        {
            _Points.Clear();
            foreach (int position in _CurrentSelectedPositions)
            {
                _Points.Add(_LetterWorldPositions[position]);
            }
            if (_CurrentSelectedPositions.Count == 1 || _Points.Count >= 1)
            {
                _Points.Add(new Vector3(_MousePoint.x, _MousePoint.y, 0f));
            }
            rLineDrawer.UpdatePoints(_Points.ToArray());
        }

        private void Update()
        {
            if (pending)
            {
                return;
            }

            // Each new press starts a fresh preview, completing any result animation still
            // running.
            if (Input.GetMouseButtonDown(0))
            {
                rTextPreview.StartAction();
            }

            if (Input.GetMouseButton(0))
            {
                _MousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Only points inside the pan collider but outside the centre collider pick
                // letters; elsewhere the line still follows the pointer.
                if (_PanCollider2D.OverlapPoint(_MousePoint) && !_ExtCollider2D.OverlapPoint(_MousePoint))
                {
                    int position = GetNearestPosition(_MousePoint);
                    // Moving back onto the second-last slot undoes the last pick. For example,
                    // tracing slots 0, 1, 2 and then returning over 1 leaves 0, 1 and removes the
                    // last preview letter.
                    if (_CurrentSelectedPositions.Count >= 2 && _CurrentSelectedPositions[_CurrentSelectedPositions.Count - 2] == position)
                    {
                        int lastPosition = _CurrentSelectedPositions[_CurrentSelectedPositions.Count - 1];
                        _CurrentSelectedPositions.RemoveAt(_CurrentSelectedPositions.Count - 1);
                        int letterIndex = _LetterIndexArray[lastPosition];
                        rTextPreview.DelContent(letterIndex);
                        Sound.instance.PlayCommon(Sound.Common.Button);
                    }
                    else if (!_CurrentSelectedPositions.Contains(position))
                    {
                        _CurrentSelectedPositions.Add(position);
                        // The Nth pick plays the Nth letter sound, up to the number of
                        // Sound.Letter values; picks beyond that are silent.
                        int soundIndex = _CurrentSelectedPositions.Count - 1;
                        if (soundIndex >= 0 && soundIndex < Toybox.Commons.EnumUtil.Size<Sound.Letter>())
                        {
                            Sound.instance.PlayButton((Sound.Letter)soundIndex);
                        }
                        // The preview receives the letter sitting in that slot, not the slot's own
                        // index.
                        int letterIndex = _LetterIndexArray[position];
                        rTextPreview.AddContent(letterIndex, _LetterStr[letterIndex].ToString());
                    }
                }
                BuildPoints();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (_CurrentSelectedPositions.Count < 2)
                {
                    rTextPreview.CloseAction();
                }
                else
                {
                    string answer = rTextPreview.GetContent();
                    MainController.instance.Answer(answer);
                }
                _CurrentSelectedPositions.Clear();
                rLineDrawer.Reset();
            }
        }

        /// <summary>
        /// For each character of word, finds its first occurrence in the mission letters and
        /// returns the world position of the slot that letter currently occupies; characters not
        /// found are skipped. With letters "abc" and slot map [2,0,1], the inverse map gives a→1
        /// and c→0, so "ca" returns slot 0 then slot 1.
        /// </summary>
        public Vector3[] GetLetterWorldPositions(string word)
        {
            List<Vector3> positions = new List<Vector3>();
            Dictionary<int, int> letterToPosition = new Dictionary<int, int>();
            for (int i = 0; i < _LetterIndexArray.Count; i++)
            {
                int letterIndex = _LetterIndexArray[i];
                letterToPosition[letterIndex] = i;
            }
            char[] chars = word.ToCharArray();
            foreach (char ch in chars)
            {
                for (int i = 0; i < _LetterStr.Length; i++)
                {
                    if (_LetterStr[i].Equals(ch))
                    {
                        positions.Add(_LetterWorldPositions[letterToPosition[i]]);
                        break;
                    }
                }
            }
            return positions.ToArray();
        }

        /// <summary>
        /// Letter scale by count: 5 gives 0.9, 6 gives 0.8, 7 gives 0.7, and any other count gives
        /// 1.
        /// </summary>
        public static float GetSize(int iLetterCount)
        {
            if (iLetterCount == 5)
            {
                return 0.9f;
            }
            if (iLetterCount == 6)
            {
                return 0.8f;
            }
            if (iLetterCount == 7)
            {
                return 0.7f;
            }
            return 1f;
        }
    }
}
