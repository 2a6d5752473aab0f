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

        transform.position = Vector3.MoveTowards(transform.position, Waypointcube[counter].transform.position, 50* Time.deltaTime);
        transform.LookAt(Waypointcube[counter].transform.position);

        // The reset happens in the same frame counter reaches 4, so Waypointcube[4] is the target
        // for that frame at most.
        if (counter == 4)
        {
            counter = 0;
        }

	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "cube")
        {
            counter++;
        }
    }
}
