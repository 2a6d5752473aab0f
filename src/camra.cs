/*
 * Moves a camera along waypoints: a coroutine advances counter every 5 seconds while Update eases
 * toward direction[counter] facing target. Movement stops when counter reaches 5. It also enables
 * the chosen level like GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camra : MonoBehaviour
{
    public GameObject[] direction;
    public GameObject target;
    public GameObject obj1,obj2, obj3, obj4, obj5;
    public GameObject levels;

    int counter;
  
    void Start()
    {
        counter = 0;
        levels.gameObject.transform.GetChild(MenuManager.levelselectionnumber - 1).gameObject.SetActive(true);

        StartCoroutine("DoSomething");

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (counter < 5)
        {
            // A factor of deltaTime closes a share of the remaining gap each frame, so the motion
            // slows near each waypoint.
            transform.position = Vector3.Lerp (transform.position ,direction[counter].transform.position,1*Time.deltaTime);
            transform.LookAt(target.transform.position);      
        }

    }

    IEnumerator DoSomething()
    {
        // The increment runs before the first yield, so counter is already 1 on the first Update.
        counter++;
        yield return new WaitForSeconds(5f);
        StopCoroutine("DoSomething");
        StartCoroutine("DoSomething");
    }
    /// <summary>
    /// Switches between two sets of objects, turning three on and two off.
    /// </summary>
    public void okbtn()
    {
        obj1.SetActive(true);
        obj4.SetActive(true);
        obj5.SetActive(true);
        obj2.SetActive(false);
        obj3.SetActive(false);


    }

}
