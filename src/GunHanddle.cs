using UnityEngine;

/// <summary>
/// Fires the player's gun along the way it faces and zooms the player's camera.
/// </summary>
public class GunHanddle : MonoBehaviour
{
    public float normalview = 60f;
    public float zoomview = 20f;

    Gun gun;
    Camera playercamera;
    bool zoomed;

    void Start()
    {
        gun = GetComponent<Gun>();
        playercamera = GetComponent<Camera>();
    }
    /// <summary>
    /// Spends one bullet. A bird that is hit stops flying and falls, and GameManager waits for it
    /// until duckdetect or ducktectterr set onceagin back. An empty clip does nothing.
    /// </summary>
    public void Shoot()
    {
        if (gun.Clip > 0)
        {
            gun.Clip--;
            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit) && hit.collider.gameObject.tag == "Duck")
            {
                hit.collider.gameObject.GetComponent<movment>().enabled = false;
                hit.collider.gameObject.GetComponent<Rigidbody>().useGravity = true;
                GameManager.onceagin = false;
            }
        }
    }
    /// <summary>
    /// Switches the camera between its normal and its zoomed field of view.
    /// </summary>
    public void Zoom()
    {
        zoomed = !zoomed;
        playercamera.fieldOfView = zoomed ? zoomview : normalview;
    }
}
