// Stand-in for Unity UI (UnityEngine.UI) and UnityEvent (UnityEngine.Events): the members the game and
// the start use. A click is the start calling onClick.Invoke().
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var call in calls.ToList()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Component { public float fillAmount = 1; public Sprite sprite; }

	public class Text : Component { public string text = ""; public Color color = Color.white; }

	public class Button : Component { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}
