/*
 * Builds the track level by level and reacts to the rings the player passes. At start, and
 * whenever UIController raises InstantiateNewLevel, it spawns a level prefab ahead of this object
 * and slides the level's ring children into place with DOTween. The new level replaces the old
 * one. Passing a "Pass" ring hides it, plays a short effect and raises UpdateLevelBar with the
 * level's ring count. CurrentLevel is the level that is live now. Update destroys it, and
 * PlayerController's level, while PlayerController.Reset is set.
 */
using UnityEngine;

using DG.Tweening;
public class DetectRing : MonoBehaviour
{

    /// <summary>
    /// Declared but never raised here.
    /// </summary>
    public static event DetectRing.Ring TouchedRing;
    public delegate void Ring(GameObject other);

    public static event DetectRing.UpdatePosition UpdateRingPosition;
    public delegate void UpdatePosition();
    /// <summary>
    /// Raised with the number of children of the current level.
    /// </summary>
    public static event DetectRing.UpdateLevelInfo UpdateLevelBar;
    public delegate void UpdateLevelInfo(float MaxFill);
    int Count ;
    public GameObject Racer;
    public Texture[] Textures;
    public GameObject[] Levels;
    public GameObject RingAnim;
    public GameObject TaptoStart,Arrow;

    GameObject CurrentLevel;
    GameObject PreviousLevel;
    GameObject LastRingOfLevel;

    /// <summary>
    /// Starts at 0 and is set to 9 once the saved level passes 9. Nothing here resets it, so from
    /// then on every spawn uses Levels[9].
    /// </summary>
    int levelNumber;
    
    private void OnEnable()
    {
        // Subscribed when enabled, so a new level is built each time the UI asks for one.
        UIController.InstantiateNewLevel += InstantiateNewLevel;
        PlayerController.UpdateRingAnimation += RingAnimation;
    }
    // Start is called before the first frame update
    void Start()
    {
        GameObject levelObj;
        // The first level sits 30 units ahead of this object on the z axis.
        float ZPosition = transform.position.z + 30;
        // Saved levels above 9 reuse the last prefab in the array.
        if (Prefences.GetCurrentLevel() > 9)
            levelObj = Instantiate(Levels[Levels.Length-1]);
        else
            levelObj = Instantiate(Levels[Prefences.GetCurrentLevel()]);
        levelObj.transform.position = new Vector3(0, 0, ZPosition);
        levelObj.GetComponent<PoolManager>().ChangeColor();
        RingAnimation(levelObj);
       
        CurrentLevel = levelObj;
        PreviousLevel = null;
    }
    private void Update()
    {
        if (PlayerController.Reset)
        {
            // Destroyed objects compare equal to null in Unity, so repeated frames of Reset skip
            // objects that are already gone.
            if(CurrentLevel!=null)
            { 
            Destroy(CurrentLevel);
            }
            if (PlayerController.CurrentLevel!=null)
            {
                Destroy(PlayerController.CurrentLevel);
            }
        }



    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Pass"))
        {
            other.gameObject.SetActive(false);
            // During the first level, before TUT_OVER is saved as nonzero, the tutorial prompt is
            // shown and time runs at a tenth of normal speed.
            if (Prefences.GetCurrentLevel() == 0 && PlayerPrefs.GetInt(Prefences.TUT_OVER,0) == 0)
            {
                TaptoStart.SetActive(true);
                Arrow.SetActive(true);
                TaptoStart.transform.GetChild(2).gameObject.SetActive(false);
                Time.timeScale = 0.1f;
            }
            GameObject Effect = Instantiate(RingAnim);
            Effect.transform.position = transform.parent.position;
            // The effect is removed after 0.15 seconds.
            Destroy(Effect, 0.15f);
            if (UpdateLevelBar!=null)
            {
                if (CurrentLevel == null)
                    CurrentLevel = PlayerController.CurrentLevel;
                UpdateLevelBar(CurrentLevel.transform.childCount);
            }
            
        }
      
    }

    void InstantiateNewLevel()
    {
        // Reskins the racer with the texture at index PlayerController.ColorToTrigger.
        Racer.GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Textures[PlayerController.ColorToTrigger]);
        LastRingOfLevel = CurrentLevel.transform.GetChild(CurrentLevel.transform.childCount - 1).gameObject;

        float ZPosition = transform.position.z + 30;
        if (Prefences.GetCurrentLevel() > 9)
        {
          
            levelNumber = 9;
            // Past level 9 the new level sits 90 units ahead instead of 30.
            ZPosition = ZPosition + 60;
        }
         GameObject levelObj;
                if (levelNumber == 9) { 
                   levelObj = Instantiate(Levels[levelNumber]); }
                else
                   levelObj = Instantiate(Levels[Prefences.GetCurrentLevel()]);
            levelObj.transform.position = new Vector3(0, 0, ZPosition);


         RingAnimation(levelObj);  

        PreviousLevel = CurrentLevel;
         CurrentLevel = levelObj;
        LastRingOfLevel = null;
        levelObj.GetComponent<PoolManager>().ChangeColor();

        // Removes the old level in this same frame rather than at the end of it.
        DestroyImmediate(PreviousLevel);
    }

    /// <summary>
    /// Children alternate sides as they fly in. For three rings, they start at x = -5, 5 and -5,
    /// all at height 5, and each moves back to its placed position over 2 seconds.
    /// </summary>
    void RingAnimation(GameObject obj)
    {
        int Count = 0;
        foreach (Transform child in obj.transform)
        {
            Vector3 placedPosition = child.position;
            if (Count == 0)
            {
                child.position = new Vector3(-5, 5, child.position.z);
                child.gameObject.SetActive(true);
                child.DOMove(placedPosition,2f);
                Count = 1;
            }
            else
            {
                child.position = new Vector3(5, 5, child.position.z);
                child.gameObject.SetActive(true);
                child.DOMove(placedPosition, 2f);
                Count = 0;
            }
        }
        Count = 0;
    }
}
