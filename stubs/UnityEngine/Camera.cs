// Part of the engine stand-in (plain Unity 4.x UnityEngine): a camera keeps its settings and maps points with plain
// pinhole/orthographic math over the screen size; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public Camera() { s_Cameras.Add(this); }

        // The first enabled camera tagged "MainCamera" (Unity's rule), or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
        public static Camera current { get { return null; } }
        public static Camera[] allCameras
        {
            get
            {
                s_Cameras.RemoveAll(c => IsNull(c));
                List<Camera> on = s_Cameras.FindAll(c => c.enabled && c.gameObject != null && !c.gameObject.m_IsAsset && c.gameObject.activeInHierarchy);
                on.Sort((a, b) => a.depth.CompareTo(b.depth));
                return on.ToArray();
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        /// <summary>
        /// Aspect is always derived from pixelRect and cannot be set, unlike Unity, where assigning
        /// aspect overrides it until ResetAspect.
        /// </summary>
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        // Half the view size at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfExtents(float distance)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = HalfExtents(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 e = HalfExtents(local.z);
            if (e.x == 0f || e.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / e.x * 0.5f + 0.5f, local.y / e.y * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(position.x * r.width + r.x, position.y * r.height + r.y, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            // A perspective ray here starts at the camera's own position; Unity's starts on the
            // near clip plane, so hit distances differ by about that plane's distance.
            Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
