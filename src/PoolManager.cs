/*
 * Manages one level's hurdles. ChangeColor paints each hurdle's Ring and Hex children and turns at
 * most one ring per hurdle of the trigger color into a passable trigger. While enabled, the object
 * also listens to DetectRing.UpdateRingPosition and moves the first inactive hurdle further ahead
 * each time it is raised. Instance holds the last PoolManager to run Awake.
 */
using DG.Tweening;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	public static PoolManager Instance;
	/// <summary>
	/// Static, so all levels share it; OnEnable sets it back to 5.
	/// </summary>
	public static float Gap_Factor = 5F;
	public GameObject[] Hurdles;
	private float Zposition = 50;
	private int RingRange;

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		Gap_Factor = 5f;
		DetectRing.UpdateRingPosition += UpdateRingPosition;
	}
	private void OnDisable()
	{
		DetectRing.UpdateRingPosition -= UpdateRingPosition;
	}

	/// <summary>
	/// Moves one hurdle per call. Zposition grows by the gap each time (50, 55, 60), and the hurdle
	/// starts alternately at x -5 or +5 and y 5, then tweens to the center line over 1 second. If
	/// every hurdle is active, nothing happens.
	/// </summary>
	void UpdateRingPosition()
	{
		Debug.Log("Update Call:::");
		for (int i = 0; i < Hurdles.Length; i++)
		{
			if (!Hurdles[i].activeInHierarchy)
			{
				Zposition += Gap_Factor;
				Hurdles[i].SetActive(true);

				Vector3 NewPosition = new Vector3(0, 0, Zposition);
				if (RingRange == 0)
				{
					Hurdles[i].transform.position = new Vector3(-5f, 5f, Zposition);
					RingRange = 1;
				}
				else
				{
					Hurdles[i].transform.position = new Vector3(5f, 5f, Zposition);
					RingRange = 0;
				}
				Hurdles[i].transform.DOMove(NewPosition, 1f);
				if (Hurdles[i].name == "5")
				{
					Hurdles[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 37));
				}
				else
				{
					Hurdles[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
				}
				return;
			}
		}
	}

	public void ChangeColor()
	{
		bool PickOtherColor = false;
		int toTrigger = PlayerController.ColorToTrigger;
		Debug.Log("Color to trigger::" + toTrigger);
		for (int i = 0; i < Hurdles.Length; i++)
		{
			foreach (Transform child in Hurdles[i].transform)
			{
				if (child.tag == "Ring" || child.tag == "Hex")
				{
					MeshRenderer mr = child.GetComponent<MeshRenderer>();
					// The roll is over this hurdle's child count. Only the first child whose roll
					// matches the trigger color becomes a trigger; a mesh collider must be convex
					// for Unity to let it be a trigger.
					int RandomColor = Random.Range(0, Hurdles[i].transform.childCount);
					if (RandomColor == toTrigger)
					{
						if (!PickOtherColor)
						{
							PickOtherColor = true;
							MeshCollider MS = child.GetComponent<MeshCollider>();
							MS.convex = true;
							MS.isTrigger = true;
							mr.material.color = ColorPicker.GetColor(toTrigger);
						}
						else
						{
							mr.material.color = ColorPicker.GetColor(GenerateRandom(toTrigger, PickOtherColor));
						}
					}
					else
					{
						mr.material.color = ColorPicker.GetColor(GenerateRandom(toTrigger, PickOtherColor));
					}
				}
			}
			// Reset per hurdle, so each hurdle may have its own passable ring.
			PickOtherColor = false;
		}
	}

	int GenerateRandom(int colorToTrigger, bool pickColor)
	{
		return ColorPicker.OtherColor(colorToTrigger, pickColor);
	}
}
