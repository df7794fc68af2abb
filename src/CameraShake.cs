using DG.Tweening;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public static CameraShake _instance;
	public float duration = 0.5f;
	public float strength = 0.3f;

	void Awake()
	{
		_instance = this;
	}

	public void ShakeMyCamera()
	{
		transform.DOShakePosition(duration, strength);
	}
}
