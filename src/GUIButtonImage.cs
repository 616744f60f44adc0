/*
 * Limits this UI image's clickable area to the PolygonCollider2D fetched in Awake: a raycast hits
 * only where OverlapPoint succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIButtonImage : UnityEngine.UI.Image
{
    private PolygonCollider2D ccollider;

    public void Awake()
    {
        ccollider = GetComponent<PolygonCollider2D>();
    }

    //Image點擊範圍用Collider
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return ccollider.OverlapPoint(screenPoint);
    }
}
