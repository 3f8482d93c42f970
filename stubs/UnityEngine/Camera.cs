// Stand-in for the Unity engine: cameras. A camera keeps its settings; its projections are computed
// plainly from its transform and field of view for the 800x450 screen.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        Forward = 1
    }

    public class Camera : Behaviour
    {
        private const float NEAR_CLIP_PLANE = 0.3f;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public float farClipPlane { get; set; } = 1000f;
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public Vector3 velocity { get { return Vector3.zero; } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return (object)go == null ? null : go.GetComponent<Camera>();
            }
        }

        // Half extents of the view at distance 1 along the camera's forward axis.
        private Vector2 HalfView
        {
            get
            {
                float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
                return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight);
            }
        }

        // The point at depth pZ in front of the camera, seen at viewport position (pX, pY).
        private Vector3 ViewToWorld(float pX, float pY, float pZ)
        {
            Vector2 half = HalfView;
            Vector3 local = new Vector3((2f * pX - 1f) * half.x * pZ, (2f * pY - 1f) * half.y * pZ, pZ);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 pPosition)
        {
            Vector3 origin = ViewToWorld(pPosition.x / Screen.width, pPosition.y / Screen.height, NEAR_CLIP_PLANE);
            return new Ray(origin, (origin - transform.position).normalized);
        }

        public Vector3 ViewportToWorldPoint(Vector3 pPosition)
        {
            return ViewToWorld(pPosition.x, pPosition.y, pPosition.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 pPosition)
        {
            Vector2 half = HalfView;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (pPosition - transform.position);
            float x = (local.x / (local.z * half.x) + 1f) * 0.5f * Screen.width;
            float y = (local.y / (local.z * half.y) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }
}
