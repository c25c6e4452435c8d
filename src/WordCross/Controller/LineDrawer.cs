/*
 * Draws a smoothed line through given points with the attached LineRenderer, reachable through a
 * static instance set in Awake.
 */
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

        public void UpdatePoints(Vector3[] points)
        {
            if (points.Length == 0)
            {
                Reset();
                return;
            }

            var smoothPoints = iTween.GetSmoothPoints(points, 8);

            // The renderer is resized to whatever count the smoothing returns.
            _LineRenderer.positionCount = smoothPoints.Count;
            _LineRenderer.SetPositions(smoothPoints.ToArray());
        }

        public void Reset()
        {
            // Guards calls made before Start has fetched the LineRenderer.
            if (_LineRenderer != null)
            {
               _LineRenderer.positionCount = 0;
            }
        }
    }
}
