/*
 * Every 120 seconds, starting 120 seconds in, puts a random texture on this object's MeshRenderer
 * and tints Plane's material with a color matched to that texture's index.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public Texture[] textures;
    public GameObject Plane;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("ChangeBackground", 120f, 120f);
    }

    void ChangeBackground()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to
        // textures.Length - 1.
        int RandomNumber = Random.Range(0, textures.Length);
        GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textures[RandomNumber]);
        Color planeColor = Plane.GetComponent<MeshRenderer>().material.color;
        // Plane keeps its current color unless the color string for this index parses.
        if (ColorUtility.TryParseHtmlString(ChangePlaneColor(RandomNumber), out Color tint))
            planeColor = tint;
        Plane.GetComponent<MeshRenderer>().material.color = planeColor;
    }

    //Changing plane color to one of background
    string ChangePlaneColor(int random)
    {
        switch (random)
        {
            case 0:
                return "#350D00FF";
            case 1:
                return "#270B23FF";
            case 2:
                return "#222234FF";
            default:
                return string.Empty;
        }
    }
}
