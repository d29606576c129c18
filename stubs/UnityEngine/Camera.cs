// Stand-in for UnityEngine's Camera (Unity does not run here): draws nothing; keeps its settings and converts between screen, viewport and world points.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float customAspect = -1f;

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        static Camera mainCache;

        // The first enabled camera tagged "MainCamera" on an active object; the last one found is
        // kept while it still is one, so the many per-frame reads don't scan the world.
        public static Camera main
        {
            get
            {
                if (IsMain(mainCache)) return mainCache;
                mainCache = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (IsMain(cam)) return mainCache = cam;
                }
                return null;
            }
        }

        static bool IsMain(Camera cam)
        {
            return cam != null && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.CompareTag("MainCamera");
        }

        public float aspect
        {
            get { return customAspect > 0f ? customAspect : (float)Screen.width / Screen.height; }
            set { customAspect = value; }
        }

        public void ResetAspect() { customAspect = -1f; }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Half the view's height in world units at distance z in front of the camera.
        float HalfHeight(float z)
        {
            if (orthographic) return orthographicSize;
            return z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }
    }
}
