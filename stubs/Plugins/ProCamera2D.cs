// Stand-in for ProCamera2D: the camera centres on its targets in LateUpdate, kept inside its numeric boundaries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public List<Transform> targets = new List<Transform>();

        /// <summary>
        /// The influences and duration are ignored, so every target weighs the same and counts at
        /// once, where ProCamera2D weights each target and blends it in.
        /// </summary>
        public void AddCameraTarget(Transform target, float targetInfluenceH = 1, float targetInfluenceV = 1, float duration = 0)
        {
            targets.Add(target);
        }

        void LateUpdate()
        {
            var live = targets.Where(t => t != null).ToList();
            if (live.Count == 0) return;
            float x = live.Average(t => t.position.x), y = live.Average(t => t.position.y);
            var bounds = GetComponent<ProCamera2DNumericBoundaries>();
            var cam = GetComponent<Camera>();
            if (bounds != null && cam != null)
            {
                float half = cam.orthographicSize * cam.aspect;
                float min = bounds.LeftBoundary + half, max = bounds.RightBoundary - half;
                x = min > max ? (bounds.LeftBoundary + bounds.RightBoundary) / 2 : Mathf.Clamp(x, min, max);
            }
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary = -1000, RightBoundary = 1000;
    }
}
