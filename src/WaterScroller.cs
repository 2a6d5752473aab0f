/*
 * Scrolls the shared material's main texture over time, ten times slower on X than on Y.
 */
using UnityEngine;

public class WaterScroller : MonoBehaviour {
	public float scrollSpeed = 0.1f;

	// Update is called once per frame
	void Update()
	{
		float offset = Time.time * scrollSpeed;
		Vector2 offsetvector = new Vector2(offset/10, offset);


		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offsetvector);
	}
}
