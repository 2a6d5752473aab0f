/*
 * Catches birds entering this trigger. It freezes their rigidbody, plays the death animation and
 * spawns a splash where the bird is. It destroys the bird after 1 second and sets
 * GameManager.onceagin true at the same time.
 */
using UnityEngine;

public class duckdetect : MonoBehaviour
{
    public GameObject watersplash;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    private void OnTriggerEnter(Collider other)
    {
        // Only objects tagged "Duck" react; GameManager counts the same tag.
        if(other.gameObject.tag=="Duck")
        {
            other.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            other.gameObject.GetComponent<Animation>().Play("groundedDeath",PlayMode.StopAll);
            watersplash = Instantiate(watersplash, other.gameObject.transform.position, other.gameObject.transform.rotation);

            Invoke("booldely", 1f);
            Destroy(other.gameObject, 1f);

        }
    }
    void booldely()
    {
        GameManager.onceagin = true;
    }
}
