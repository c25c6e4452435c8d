using UnityEngine;

namespace WordCross.Controller
{
    public class LineDrawer : MonoBehaviour
    {
        public static LineDrawer instance;

        LineRenderer _LineRenderer;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            _LineRenderer = GetComponent<LineRenderer>();
        }

        public void UpdatePoints(Vector3[] iPoints)
        {
            // An empty selection clears the line.
            if (iPoints.Length == 0)
            {
                Reset();
                return;
            }

            // Subdivides the path with 8 as the smoothing factor so the line curves through the
            // letters.
            var aList = iTween.GetSmoothPoints(iPoints, 8);

            _LineRenderer.positionCount = aList.Count;
            _LineRenderer.SetPositions(aList.ToArray());
        }

        public void Reset()
        {
            // Guard for calls before Start has fetched the renderer.
            if (_LineRenderer != null)
            {
               _LineRenderer.positionCount = 0;
            }
        }
    }
}
