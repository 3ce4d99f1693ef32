// The host's input: typed commands delivered to the scene as Unity and NGUI would deliver taps,
// drags, slider moves, text input and button messages, and a view of what the scene shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Registers the scenes, loads Slots100 and runs its first frame.</summary>
	public static void Start(RuntimePlatform platform)
	{
		Application.platform = platform;
		Scenes.Register();
		Engine.Load("Slots100");
		Engine.Frame();
	}

	/// <summary>Runs one command; returns what it shows.</summary>
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		string command = words[0];
		if (command == "show")
			return Show();
		if (command == "wait")
		{
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return "";
		}
		// The object's name may hold spaces: the longest run of words naming an active object.
		GameObject target = null;
		string rest = "";
		for (int k = words.Length; k > 1 && target == null; k--)
		{
			target = Find(string.Join(" ", words, 1, k - 1));
			rest = string.Join(" ", words, k, words.Length - k);
		}
		if (target == null)
			return "no active object " + string.Join(" ", words, 1, words.Length - 1) + "\n";
		switch (command)
		{
			case "tap":
				if (target.GetComponents<MonoBehaviour>().Any(c => Engine.Method(c, "OnPress") != null))
				{
					target.SendMessage("OnPress", true);
					target.SendMessage("OnPress", false);
					target.SendMessage("OnClick");
				}
				else
				{
					target.SendMessage("OnMouseDown");
					target.SendMessage("OnMouseUp");
				}
				break;
			case "drag":
				Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
				target.SendMessage("OnMouseDown");
				Input.mousePosition = Input.mousePosition + new Vector3(float.Parse(rest, CultureInfo.InvariantCulture), 0, 0);
				target.SendMessage("OnMouseDrag");
				break;
			case "slide":
				target.GetComponent<UISlider>().sliderValue = float.Parse(rest, CultureInfo.InvariantCulture);
				target.SendMessage("OnDrag", new Vector2());
				target.SendMessage("OnPress", false);
				break;
			case "type":
				target.GetComponent<UIInput>().text = rest;
				target.SendMessage("OnSubmit");
				break;
			case "select":
				target.GetComponent<UIPopupList>().selection = rest;
				break;
			case "send":
				string[] parts = rest.Split(' ', 2);
				target.SendMessage(parts[0], parts.Length > 1 ? parts[1] : null);
				break;
			default:
				return "unknown command " + command + "\n";
		}
		Engine.Frame();
		return "";
	}

	/// <summary>The open dialog, then every active TextMesh and UILabel text.</summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		GameObject dialog = OpenDialog();
		text.AppendLine("dialog: " + (dialog != null ? dialog.name : "none"));
		foreach (GameObject o in Engine.Objects())
		{
			if (o.GetComponent<TextMesh>() != null)
				text.AppendLine(o.name + ": " + o.GetComponent<TextMesh>().text);
			if (o.GetComponent<UILabel>() != null)
				text.AppendLine(o.name + ": " + o.GetComponent<UILabel>().text);
		}
		return text.ToString();
	}

	static GameObject OpenDialog()
	{
		PopupDialog popup = PopupDialog.instance;
		return popup != null && popup.gameObject.activeInHierarchy ? popup.dialog : null;
	}

	/// <summary>The active object of that name in the open dialog, else in the scene.</summary>
	static GameObject Find(string name)
	{
		GameObject dialog = OpenDialog();
		return (dialog == null ? null : Engine.Objects().FirstOrDefault(o => o.name == name && o.transform.IsChildOf(dialog.transform))) ?? GameObject.Find(name);
	}
}
