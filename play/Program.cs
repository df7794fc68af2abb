// The start: builds the scene, then plays the player's typed commands, one a line, printing a status
// line after each. An optional first argument seeds Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Scene.Server(Scene.PromoUrl);
		Scene scene = Scene.Build();
		Console.WriteLine(Status(scene));
		for (string line; (line = Console.ReadLine()) != null;)
			if (line.Trim().Length > 0) Console.WriteLine(Do(scene, line));
	}

	static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
	}

	public static string Do(Scene scene, string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float number = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN;
		if (words[0] == "tap") return Click(scene, scene.Buttons["tap"], "tap");
		if (words[0] == "click" && words.Length > 1)
		{
			Transform holder = scene.GameOverDialog.transform.GetChild(1);
			return Click(scene, words[1] != "replay" ? scene.Buttons.GetValueOrDefault(words[1])
				: holder.childCount > 0 ? holder.GetChild(holder.childCount - 1).GetComponent<Button>() : null, words[1]);
		}
		if (words[0] == "swipe" && !float.IsNaN(number))
		{
			Input.touchCount = 1;
			Input.touch.phase = TouchPhase.Moved;
			Input.mouseX = number;
			Frames((words.Length > 2 ? int.Parse(words[2]) : 10) / 60f);
			Input.touchCount = 0;
		}
		else if (words[0] == "wait" && !float.IsNaN(number)) Frames(number);
		else return "unknown command: " + command;
		return Status(scene);
	}

	// Only what is on screen can be touched.
	static string Click(Scene scene, Button button, string name)
	{
		if (button == null || !button.gameObject.activeInHierarchy) return name + " is not on screen";
		button.onClick.Invoke();
		Engine.Frame();
		return Status(scene);
	}

	public static Transform NextRing(Scene scene) => PoolManager.Instance == null ? null : PoolManager.Instance.Hurdles
		.Select(h => h.transform).FirstOrDefault(h => h.gameObject.activeSelf && h.position.z + 0.5f > scene.Player.transform.position.z);

	public static string Status(Scene scene)
	{
		Vector3 racer = scene.Player.transform.position;
		Transform ring = NextRing(scene);
		// The ring's segment on the racer's path is the nearest to it across the track.
		Transform segment = ring?.Cast<Transform>().Where(s => (s.CompareTag("Ring") || s.CompareTag("Hex")) && s.gameObject.activeSelf)
			.OrderBy(s => Math.Pow(s.position.x - racer.x, 2) + Math.Pow(s.position.y - racer.y, 2)).FirstOrDefault();
		int colour = segment == null ? -1 : Enumerable.Range(0, 5).FirstOrDefault(i => ColorPicker.GetColor(i).Equals(segment.GetComponent<MeshRenderer>().material.color), -1);
		return FormattableString.Invariant($"t={Time.time:0.00} z={racer.z:0.0} run={PlayerController.RUN} level={Prefences.GetCurrentLevel()} score={GameOverController.currentScore} ") +
			$"best={Prefences.GetBestScore()} gems={GameOverController.currentGems} total={Prefences.GetTotalGems()} colour={PlayerController.ColorToTrigger} " +
			(segment == null ? "next=-" : FormattableString.Invariant($"next={colour}@{ring.position.z - racer.z:0.0}")) +
			FormattableString.Invariant($" bar={scene.LevelBar.fillAmount:0.00} open=") + string.Join(",", scene.Screens.Where(s => s != null && s.activeInHierarchy).Select(s => s.name));
	}
}
