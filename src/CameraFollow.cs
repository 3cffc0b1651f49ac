using System;
using UnityEngine;

[Serializable]
public class CameraFollow : MonoBehaviour
{
    public Transform cameraTarget;
    public float cameraDistance;
    public InitialiseGame zoneObject;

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

            Vector3 cameraTilt = new Vector3();

            var base1 = camera.WorldToViewportPoint(cameraTarget.position);

            // This is the top-right corner of the view at the target's depth. Any overshoot past
            // the zone's max edges pulls the camera back.
            var base2 = camera.ViewportToWorldPoint(new Vector3(1, 1, base1.z));

            cameraTilt.x = Mathf.Min(zoneObject.ZoneBoundaries.xMax - base2.x, 0);
            cameraTilt.y = Mathf.Min(zoneObject.ZoneBoundaries.yMax - base2.y, 0);

            transform.position = transform.position + cameraTilt;

            // This pass runs after the first and only pushes up or right. When the zone is smaller
            // than the view, the min edges win.
            var base3 = camera.ViewportToWorldPoint(new Vector3(0, 0, base1.z));

            cameraTilt.x = Mathf.Max(zoneObject.ZoneBoundaries.xMin - base3.x, 0);
            cameraTilt.y = Mathf.Max(zoneObject.ZoneBoundaries.yMin - base3.y, 0);

            transform.position = transform.position + cameraTilt;
        };
    }

    public virtual void Main()
    {
    }
}
