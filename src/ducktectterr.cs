/*
 * Handles birds colliding with this object. It plays the death animation, destroys the bird after
 * 1 second and then sets GameManager.onceagin true, without freezing it or spawning a splash.
 */
using UnityEngine;

public class ducktectterr : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Duck")
        {

            other.gameObject.GetComponent<Animation>().Play("groundedDeath", PlayMode.StopAll);
            Invoke("booldely", 1f);
            Destroy(other.gameObject, 1f);

        }
    }
    void booldely()
    {
        GameManager.onceagin = true;
    }
}
