using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioClip GameOverClip, HitClip, PowerClip;
	AudioSource audioSource;

	void Awake()
	{
		Instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayGameOver()
	{
		audioSource.PlayOneShot(GameOverClip);
	}

	public void PlayHitSound()
	{
		audioSource.PlayOneShot(HitClip);
	}

	public void PlayPowerSound()
	{
		audioSource.PlayOneShot(PowerClip);
	}
}
