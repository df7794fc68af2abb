/*
 * While a finger drags and the player is running, spins every ring about its own z axis by angle
 * times deltaTime times the horizontal input axis, with the sign flipped.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float angle;
	public static GameObject TouchRing = null;
	public GameObject[] Rings;
	GameObject PreviousRing;

	// Update is called once per frame
	void Update()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				float X = Input.GetAxis("Mouse X");
				if (PlayerController.RUN)
				{
					RotateRings(X);
				}
			}
		}
	}
	void RotateRings(float x)
	{
		for (int i = 0; i < Rings.Length; i++)
		{
			Rings[i].transform.RotateAround(Rings[i].transform.position, new Vector3(0, 0, 1), angle * Time.deltaTime * -1 * x);
		}
	}
}
