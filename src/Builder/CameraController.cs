/*
 * Pans and zooms an orthographic camera from the mouse each frame: the scroll wheel changes the
 * orthographic size, and holding the middle button drags the view.
 */
using UnityEngine;
namespace ELLEDEX.Builder
{
    public class CameraController : MonoBehaviour
    {
        public float zoomSpeed = 0.5f; // 缩放速度
        public float minZoom = 2f;     // 最小缩放级别
        public float maxZoom = 10f;    // 最大缩放级别
        public float moveSpeed = 0.1f; // 移动速度


        private Vector3 dragOrigin;
        private Camera m_mainCamera;

        void Awake()
        {
            m_mainCamera = GetComponent<Camera>();
        }

        void Update()
        {
            HandleZoom();
            HandleDrag();
        }


        void HandleZoom()
        {
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            // Scrolling up gives a positive axis value and so a smaller size, which zooms in, and
            // the clamp keeps it between minZoom and maxZoom.
            m_mainCamera.orthographicSize -= scroll * zoomSpeed;
            m_mainCamera.orthographicSize = Mathf.Clamp(m_mainCamera.orthographicSize, minZoom, maxZoom);
        }
        void HandleDrag()
        {

            if (Input.GetMouseButtonDown(2))
            {
                dragOrigin = m_mainCamera.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Input.GetMouseButton(2))
            {
                // The offset from the grab point, scaled by moveSpeed, moves the camera opposite
                // to the cursor so the scene follows the drag.
                Vector3 difference = dragOrigin - m_mainCamera.ScreenToWorldPoint(Input.mousePosition);
                transform.position += difference * moveSpeed;
            }
        }

    }
}
