using UnityEngine;

/// <summary>
/// Moves toward the waypoints in turn, advancing when it touches a "cube" trigger.
/// </summary>
public class movment : MonoBehaviour
{

    public GameObject[] Waypointcube;
    public int counter;

    // Use this for initialization
    void Start ()
    {
        counter = 0;
		
	}
	
	// Update is called once per frame
	void Update ()
    {

        // The reset comes before the waypoint is read, so after the fourth the bird flies back to
        // the first.
        if (counter == 4)
        {
            counter = 0;
        }
        transform.position = Vector3.MoveTowards(transform.position, Waypointcube[counter].transform.position, 50* Time.deltaTime);
        transform.LookAt(Waypointcube[counter].transform.position);

	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "cube")
        {
            counter++;
        }
    }
}
