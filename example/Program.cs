// The start: builds the scene, then reads typed steps from standard input, one a line, and prints the screen after each.
//   N NAME...    run N frames holding NAME...: a key (left, right, space, d), a button (a ButtonID name) or an axis as NAME=VALUE
//   click NAME   click the UI Button of that GameObject name, or the GUI button of that text, and run a frame
//   type TEXT    put TEXT into the input field that is showing
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The step words that hold a key; any other bare name is held as a button.
/// </summary>
public static class Program
{
	static readonly string[] s_keys = { "left", "right", "space", "d" };

	public static void Main()
	{
		AsteroidStormScene.build();
		string line;
		// The quit flag is checked before each read, so no further line is read once the game asks
		// to quit; end of input also ends the loop.
		while(!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines print nothing, not even a screen.
			if(line.Trim().Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			string error = step(line.Trim());
			Console.WriteLine(error ?? describeScreen());
		}
	}

	// carries out one typed step; returns an error message, or null
	public static string step(string line)
	{
		// A line with no non-space character leaves words empty, and words[0] then throws; Main
		// never passes one.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest keeps its inner spaces, so "type A B" puts "A B" into the field.
		string rest = line.Substring(words[0].Length).Trim();
		if(words[0] == "click")
		{
			Button button = showing<Button>().FirstOrDefault(b => b.gameObject.name == rest);
			// A missing component tests false, so with no showing Button of that name the text
			// goes to the GUI instead.
			if(button)
			{
				button.onClick.Invoke();
			}else
			{
				Host.ClickGui(rest);
			}
			Host.RunFrame();
			return null;
		}
		if(words[0] == "type")
		{
			InputField inputField = showing<InputField>().FirstOrDefault();
			if(!inputField)
			{
				return "no input field is showing";
			}
			// Typing runs no frame; the text shows on the next screen as is.
			inputField.text = rest;
			return null;
		}

		int frames;
		if(!int.TryParse(words[0], out frames))
		{
			return "unknown step: " + line + " (N NAME..., click NAME, type TEXT)";
		}
		foreach(string name in words.Skip(1))
		{
			// Only a name with exactly one '=' is an axis; "a=b=c" splits into three and is held
			// as a button.
			string[] axis = name.Split('=');
			if(axis.Length == 2)
			{
				float value;
				if(!float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					// Keys and axes named earlier in the step are already held, so they are let go
					// before returning; no frame has run yet.
					letGo();
					return "not a number: " + name + " (NAME=VALUE)";
				}
				Host.axes[axis[0]] = value;
			}else if(s_keys.Contains(name))
			{
				Host.heldKeys.Add(name);
			}else
			{
				// Any unknown name is held as a button without complaint.
				Host.heldButtons.Add(name);
			}
		}
		// A quit stops the remaining frames; N of zero or less runs none but still lets go.
		for(int i = 0; i < frames && !Host.quitRequested; i++)
		{
			Host.RunFrame();
		}
		letGo();
		return null;
	}

	// the keys, buttons and axes of a step are held only during it
	static void letGo()
	{
		Host.heldKeys.Clear();
		Host.heldButtons.Clear();
		Host.axes.Clear();
	}

	// the screen as a player sees it, and what sounded since the last call
	public static string describeScreen()
	{
		List<string> lines = new List<string>();
		foreach(GameObject obj in Host.SceneObjects.Where(o => o.activeInHierarchy))
		{
			Text text = obj.GetComponent<Text>();
			Image image = obj.GetComponent<Image>();
			InputField inputField = obj.GetComponent<InputField>();
			if(text && text.enabled)
			{
				lines.Add(obj.name + ": " + text.text.TrimEnd('\n').Replace("\n", " / "));
			}else if(inputField)
			{
				lines.Add(obj.name + ": [" + inputField.text + "]");
			}else if(obj.GetComponent<Button>() || (image && image.enabled))
			{
				lines.Add("[" + obj.name + "]");
			}
		}

		int numLifeIcons = Host.SceneObjects.Count(o => o.activeInHierarchy && o.name.StartsWith("LifeIcon"));
		if(numLifeIcons > 0)
		{
			// One "A " per icon with the last space trimmed: three icons give "Lives: A A A".
			lines.Add("Lives: " + string.Concat(Enumerable.Repeat("A ", numLifeIcons)).Trim());
		}

		ShipControllerScript ship = showing<ShipControllerScript>().FirstOrDefault();
		if(ship)
		{
			bool thrusting = showing<VectorObjectRendererScript>().Any(r => r.gameObject.name.StartsWith("Thrusting"));
			Vector3 position = ship.transform.position;
			lines.Add(string.Format(CultureInfo.InvariantCulture, "Ship: ({0:0.#}, {1:0.#}) {2:0}deg{3}{4}", position.x, position.y,
				ship.transform.eulerAngles.z, thrusting ? " thrusting" : "", ship.GetComponent<Collider2D>().enabled ? "" : " shielded"));
		}
		string[] worldTags = { "Asteroid", "Bullet", "EnemyShip", "EnemyBullet", "Fragment" };
		IEnumerable<string> counts = worldTags.Select(tag => Host.SceneObjects.Count(o => o.activeInHierarchy && o.tag == tag) + " " + tag)
			.Where(count => !count.StartsWith("0 "));
		if(counts.Any())
		{
			lines.Add("World: " + string.Join(", ", counts));
		}

		foreach(string guiText in Host.guiTexts)
		{
			lines.Add("GUI: " + guiText.Replace("\n", " / "));
		}
		if(Host.sounds.Count > 0)
		{
			lines.Add("Sounds: " + string.Join(", ", Host.sounds));
		}
		foreach(string url in Host.urls)
		{
			lines.Add("Opened: " + url);
		}
		if(Host.quitRequested)
		{
			lines.Add("Application quit");
		}
		// Sounds and opened links are reported once each; GUI texts are not cleared here.
		Host.sounds.Clear();
		Host.urls.Clear();
		// The trailing newline lets a test match "Lives: A A\n" and so tell two icons from more.
		return string.Join("\n", lines) + "\n";
	}

	static IEnumerable<T> showing<T>() where T : Behaviour
	{
		return Host.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c && c.enabled);
	}
}
