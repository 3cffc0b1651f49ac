/*
 * Keeps the camera on its target at a fixed z distance, then shifts it so the view stays inside
 * the zone's boundary rectangle. After the camera is placed, the viewport corners at the target's
 * depth are projected into world space. The view is pulled back if its top-right corner passes
 * xMax or yMax, then pushed forward if its bottom-left corner falls below xMin or yMin. When the
 * zone is smaller than the view, the minimum edges win.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFollow : MonoBehaviour
{
    public Transform cameraTarget;
    public float cameraDistance;
    public InitialiseGame zoneObject;

    /// <summary>
    /// Captured once in Start, so later changes to the target's z are ignored.
    /// </summary>
    private float playerZStart;

    public virtual void Start()
    {
        playerZStart = cameraTarget.position.z;
    }

    public virtual void LateUpdate()
    {
        if (cameraTarget != null)
        {
            transform.position = new Vector3(cameraTarget.position.x, cameraTarget.position.y, playerZStart - cameraDistance);

            Vector3 boundsOffset = new Vector3();

            var targetViewportPoint = camera.WorldToViewportPoint(cameraTarget.position);

            var topRight = camera.ViewportToWorldPoint(new Vector3(1, 1, targetViewportPoint.z));

            boundsOffset.x = Mathf.Min(zoneObject.ZoneBoundaries.xMax - topRight.x, 0);
            boundsOffset.y = Mathf.Min(zoneObject.ZoneBoundaries.yMax - topRight.y, 0);

            transform.position = transform.position + boundsOffset;

            // This corner is taken after the first shift, so it reflects the already-clamped
            // position.
            var bottomLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, targetViewportPoint.z));

            boundsOffset.x = Mathf.Max(zoneObject.ZoneBoundaries.xMin - bottomLeft.x, 0);
            boundsOffset.y = Mathf.Max(zoneObject.ZoneBoundaries.yMin - bottomLeft.y, 0);

            transform.position = transform.position + boundsOffset;
        };
    }

    public virtual void Main()
    {
    }
}
