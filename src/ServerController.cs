using System.Collections;
using UnityEngine;

// Cross-promotion: downloads the promoted app's details and image for PlayerController to show.
public class ServerController : MonoBehaviour
{
	public static ServerController Instance;
	// The promo server's address, ending in '/': it serves promo.json and the image it names.
	public string ServerUrl;
	public PromoApp PlayerObj;
	public Sprite spriteImage;
	public bool IsDownloaded;
	public bool OneTime;

	[System.Serializable]
	public class PromoApp
	{
		public string package_name;
		public string image_name;
	}

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start()
	{
		WWW json = new WWW(ServerUrl + "promo.json");
		yield return json;
		if (!string.IsNullOrEmpty(json.error))
		{
			Debug.Log("Promo download failed: " + json.error);
			yield break;
		}
		PlayerObj = JsonUtility.FromJson<PromoApp>(json.text);

		WWW image = new WWW(ServerUrl + PlayerObj.image_name);
		yield return image;
		if (!string.IsNullOrEmpty(image.error))
		{
			Debug.Log("Promo download failed: " + image.error);
			yield break;
		}
		Texture2D texture = image.texture;
		spriteImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		IsDownloaded = true;
	}
}
