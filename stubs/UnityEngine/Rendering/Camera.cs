// Stand-in for Unity's Camera (orthographic, 2D), Screen, Ray and Plane: the conversions between screen and world.
// Data: a Camera has m_orthographicSize (default 5); Camera.main is the first enabled camera tagged "MainCamera".
using System.Linq;

namespace UnityEngine
{
    /// <summary>The screen the host stands for: 1920 x 1080 pixels.</summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>Orthographic: the camera looks along its forward axis and its view is 2 * orthographicSize high.</summary>
    public class Camera : Behaviour
    {
        [SerializeField] float m_orthographicSize = 5f;

        public float orthographicSize { get => m_orthographicSize; set => m_orthographicSize = value; }
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float ViewHeight => 2f * m_orthographicSize;
        float ViewWidth => ViewHeight * Screen.width / Screen.height;

        /// <summary>z of the point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation *
            new Vector3((p.x / Screen.width - 0.5f) * ViewWidth, (p.y / Screen.height - 0.5f) * ViewHeight, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / ViewWidth + 0.5f, local.y / ViewHeight + 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        /// <summary>A ray from the camera's plane, along its forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);

    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }
        public Vector3 normal { get; }
        public float distance { get; }

        /// <summary>False when the ray is parallel to the plane or points away from it.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1E-6f)
            {
                enter = 0f;
                return false;
            }
            enter = -(Vector3.Dot(ray.origin, normal) + distance) / along;
            return enter > 0f;
        }
    }
}
