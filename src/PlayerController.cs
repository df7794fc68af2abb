/*
 * Runs the player: while RUN is set, Update turns the static speed into a per-frame step and
 * FixedUpdate applies it to the rigidbody. Hitting a solid Ring or Hex stops the run and opens the
 * continue dialog. Passing through a trigger ring shatters it, diamonds add gems, and hammers give
 * a stacking speed boost that makes the player's own collider a trigger. When another script sets
 * the static Reset, Update places a fresh level prefab, rerolls the trigger color and restarts,
 * either through a countdown or straight away after a return home.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance = null;
	public static bool Reset;
	private Rigidbody rb;
	private Vector3 PlayerInitialPosition;
	private Vector3 CamInitialPosition;
	public GameObject Cam;
	public static GameObject CurrentLevel;

	public GameObject Flare;
	public GameObject Bombhit;
	public GameObject ParticleCube, ParticleHex;
	public GameObject GemsParticle;
	public GameObject ContinueDialog;
	public GameObject[] Levels;

	public GameObject SpaceEffect;
	public Text RestartTime;
	public GameObject PlayerBooster;
	public GameObject HammerParticle;
	public static int ColorToTrigger;
	int currentGems;

	public Texture[] Textures;
	public GameObject Racer;
	public static float speed;
	public GameObject PowerBar;
	int HammerCount;
	int BoostCount;
	public Image DownloadImage;
	public GameObject Arrow;
	public GameObject Grass1, Grasss2;
	public GameObject GreatLabel;
	Vector3 movePosition;
	public static bool RUN;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
		// Random.Range with ints excludes the upper bound, so this is 0 to 4. It picks both the
		// racer texture and the ring color that PoolManager.ChangeColor makes passable, so
		// Textures needs at least five entries.
		ColorToTrigger = Random.Range(0, 5);
	}
	void Start()
	{
		// ServerController's OneTime flag makes the downloaded image appear only on the first
		// Start that sees it unset.
		if (!ServerController.Instance.OneTime)
		{
			Debug.Log("enterererr");
			if (ServerController.Instance.IsDownloaded)
			{

				DownloadImage.sprite = ServerController.Instance.spriteImage;
				DownloadImage.gameObject.SetActive(true);
			}
			ServerController.Instance.OneTime = true;
		}
		PlayerInitialPosition = transform.position;
		CamInitialPosition = Cam.transform.position;
		rb = GetComponent<Rigidbody>();
		speed = Prefences.GetLevelSpeed();
		// The starting level is colored from the ColorToTrigger chosen in Awake, which always runs
		// before Start.
		PoolManager.Instance.ChangeColor();
		Racer.GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Textures[ColorToTrigger]);
	}

	// Update is called once per frame
	void Update()
	{
		if (RUN)
		{
			// The step is computed with the frame's deltaTime and applied in FixedUpdate; for
			// example, speed 10 at a deltaTime of 0.02 gives 0.2 units per applied step.
			movePosition = (Vector3.forward * Time.deltaTime) * speed;
		}

		if (Reset)
		{
			Grass1.transform.position = Vector3.zero;
			Grasss2.transform.position = new Vector3(0, 0, 83f);
			gameObject.GetComponent<BoxCollider>().enabled = true;
			ColorToTrigger = Random.Range(0, 5);
			Racer.GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Textures[ColorToTrigger]);
			currentGems = 0;
			transform.position = PlayerInitialPosition;
			Cam.transform.position = CamInitialPosition;
			// The new level starts 30 units ahead of the player's reset position.
			float ZPosition = transform.position.z + 30f;
			GameObject obj;
			// The level index is capped at 9, so Levels needs at least ten prefabs, and every
			// level past 9 reuses the last one.
			if (Prefences.GetCurrentLevel() > 9)
			{
				obj = Instantiate(Levels[9]);
			}
			else
			{
				obj = Instantiate(Levels[Prefences.GetCurrentLevel()]);
			}

			obj.transform.position = new Vector3(0, 0, ZPosition);
			// Coloring comes after ColorToTrigger is rerolled above, so the passable rings match
			// the new racer texture.
			obj.GetComponent<PoolManager>().ChangeColor();
			CurrentLevel = obj;

			UpdateRingAnimation(obj);

			if (GameOverController.Home)
			{
				GameOverController.Home = false;
				SpaceEffect.SetActive(true);
			}
			else
			{
				StartCoroutine(StartRestartCounter());
			}
			// Cleared last, so the rebuild runs once per request.
			Reset = false;
		}
	}
	private void FixedUpdate()
	{
		if (RUN)
		{
			rb.MovePosition(transform.position + movePosition);
		}
	}
	/// <summary>
	/// Fires only for solid contacts. Rings of the trigger color are triggers, and during a hammer
	/// boost the player's collider is a trigger, so in those cases rings reach OnTriggerEnter
	/// instead and get smashed.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		rb.velocity = Vector3.zero;
		if (collision.collider.CompareTag("Ring") || collision.collider.CompareTag("Hex"))
		{
			SoundManager.Instance.PlayGameOver();
			Handheld.Vibrate();
			CameraShake._instance.ShakeMyCamera();
			rb.velocity = Vector3.zero;
			HammerCount = 0;
			// With the collider off, no further hits register until a reset or the end of the
			// countdown turns it back on.
			gameObject.GetComponent<BoxCollider>().enabled = false;
			RUN = false;
			SpaceEffect.SetActive(false);
			GameObject bomb = Instantiate(Bombhit, transform.position, Quaternion.identity);
			bomb.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
			Destroy(bomb, 3f);
			Invoke("ShowContinueDialog", 1f);
		}
	}
	void ShowContinueDialog()
	{
		ContinueDialog.SetActive(true);
	}
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ring") || other.CompareTag("Hex"))
		{
			// Shows the label only on the first ring ever passed, because TUT_OVER stays 1 once it
			// is set.
			if (PlayerPrefs.GetInt(Prefences.TUT_OVER, 0) == 0)
			{
				PlayerPrefs.SetInt(Prefences.TUT_OVER, 1);
				GreatLabel.SetActive(true);
				Destroy(GreatLabel, 2f);
			}
			SoundManager.Instance.PlayHitSound();
			other.gameObject.SetActive(false);
			GameObject particle = null;
			if (other.CompareTag("Ring"))
			{
				particle = Instantiate(ParticleCube, other.transform.position, other.transform.rotation);
			}
			else
			{
				particle = Instantiate(ParticleHex, other.transform.position, other.transform.rotation);
			}
			foreach (Transform child in particle.transform)
			{
				// The random direction is normalized and its z is forced to 1, so every piece is
				// pushed forward and outward.
				Vector3 RandomPos = Random.insideUnitSphere;
				RandomPos.Normalize();
				child.GetComponent<Rigidbody>().AddForce(new Vector3(RandomPos.x, RandomPos.y, 1) * Time.deltaTime * 0.1f);
			}

			foreach (Transform child in particle.transform)
			{
				MeshRenderer mr = child.GetComponent<MeshRenderer>();
				mr.material.color = other.GetComponent<MeshRenderer>().material.color;
			}
			particle.transform.parent = null;
			Destroy(particle, 0.5f);
		}

		if (other.CompareTag("Diamond"))
		{
			currentGems += 1;
			Prefences.SetTotalGems(Prefences.GetTotalGems() + 1);
			GameOverController.currentGems = currentGems;
			other.gameObject.SetActive(false);
			// The gem effect spawns at the diamond's parent, not at the diamond itself.
			GameObject gempart = Instantiate(GemsParticle, other.transform.parent.position, other.transform.parent.rotation);
			gempart.transform.parent = null;
			Destroy(gempart, 3f);
		}

		if (other.CompareTag("Hammer"))
		{
			GameObject flare = Instantiate(Flare, transform);
			flare.transform.position = transform.position;
			Destroy(flare, 1f);
			SoundManager.Instance.PlayPowerSound();
			PowerBar.SetActive(true);
			// HammerCount counts hammers since the last crash, which zeroes it, and a third one
			// reports achievement 7. BoostCount tracks how many boosts are still running.
			HammerCount += 1;
			BoostCount += 1;
			if (HammerCount == 3)
			{
				LeaderBoard.Instance.ReportAchievement(7);
			}
			other.gameObject.SetActive(false);
			GetComponent<BoxCollider>().isTrigger = true;
			// Each hammer adds 4 speed for 4 seconds, and boosts stack: two quick hammers give +8.
			// Each SetOriginalSpeed removes 4, and the boost visuals and trigger state end only
			// when BoostCount reaches 0.
			speed = speed + 4;
			PlayerBooster.SetActive(false);
			HammerParticle.SetActive(true);
			Invoke("SetOriginalSpeed", 4f);
		}
	}
	public void StartGame()
	{
		Arrow.SetActive(false);
		currentGems = 0;
		// Restores normal time, in case it was paused before the run starts.
		Time.timeScale = 1;
		SpaceEffect.SetActive(true);
		RUN = true;
	}

	void SetOriginalSpeed()
	{
		speed = speed - 4;
		BoostCount -= 1;
		if (BoostCount > 0)
			return;
		PowerBar.SetActive(false);
		PlayerBooster.SetActive(true);
		HammerParticle.SetActive(false);
		GetComponent<BoxCollider>().isTrigger = false;
	}

	/// <summary>
	/// Counts down 3 seconds, showing the ceiling of the time left: "3" in red while above 2, "2"
	/// in orange between 1 and 2, and "1" in green below 1.
	/// </summary>
	public IEnumerator StartRestartCounter()
	{
		RestartTime.gameObject.SetActive(true);
		RestartTime.color = Color.red;
		float time = 3f;

		while (time > 0)
		{
			time -= Time.deltaTime;
			if (time > 1 && time < 2)
			{
				RestartTime.color = new Color(1, 142f / 255f, 0, 1);
			}
			if (time < 1)
			{
				RestartTime.color = Color.green;
			}
			RestartTime.text = Mathf.Ceil(time).ToString();
			yield return null;
		}

		RestartTime.gameObject.SetActive(false);
		SpaceEffect.SetActive(true);
		gameObject.GetComponent<BoxCollider>().enabled = true;
		// The collider comes back before RUN, so the first movement step can already collide.
		RUN = true;
	}

	public static event UpdateAnimation UpdateRingAnimation;


	public delegate void UpdateAnimation(GameObject obj);


	public void OpenAppLink()
	{
		string Id = "https://play.google.com/store/apps/details?id=";
		// Opens the store page for the package name held by ServerController.
		Application.OpenURL(Id + ServerController.Instance.PlayerObj.package_name);
	}

}
