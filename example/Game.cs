/*
 * Runs the game as a console program with no screen. Register gives SceneManager.builders one
 * builder per scene name, and each builder creates that scene's objects and wires the game
 * scripts' references to one another. Main registers the builders, asks for the menu and runs one
 * frame, which loads it. It then reads commands from standard input, runs frames for each one and
 * prints the status line from Show after it. Register has to come before any scene load, because
 * Engine.Frame looks up the builder by name when it applies the load.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The engine's part: builds the scenes from the real scripts, runs frames, feeds taps, shows the screen.</summary>
public static class Game {
	static GameObject Make(string name, float x, float y, params Type[] components) {
		var o = new GameObject(name, components);
		o.transform.position = new Vector3(x, y);
		return o;
	}

	/// <summary>
	/// Every button also gets ButtonScript and a Collider2D, placed after the given components, and
	/// the collider's box stays 1 by 1 unless it is resized.
	/// </summary>
	static GameObject Button(string name, float x, float y, params Type[] components) =>
		Make(name, x, y, components.Concat(new[] { typeof(ButtonScript), typeof(Collider2D) }).ToArray());

	static AudioClip Clip(string name) => new AudioClip { name = name };

	public static void Register() {
		SceneManager.builders["Menu"] = () => {
			Make("Main Camera", 0, 0, typeof(Camera));
			Button("PlayButton", 0, 0, typeof(Animator));
		};
		SceneManager.builders["GameScene"] = () => {
			var main = Make("Main", 0, 0, typeof(MainScript), typeof(AudioSource)).GetComponent<MainScript>();
			Make("Main Camera", 0, 0, typeof(Camera), typeof(Animator));
			main.Woosh = Clip("Woosh");
			main.Bat = Make("Bat", 0, 0, typeof(Animator));
			main.sword = Make("sword", 0, 0, typeof(Animator));
			main.Hands = Make("Hands", 0, 0, typeof(Animator));
			main.bottom = Make("bottom", 0, 0);
			// Beside the samurai on the side the bat faces, not touching him.
			main.BatCollider = Make("BatCollider", -1.2f, -2.2f, typeof(ColliderScript), typeof(Collider2D), typeof(AudioSource));
			// Once parented to the bat, the position set above becomes a local offset, because the
			// bat is at the origin. When the bat turns 180 degrees about Y, the local x of -1.2
			// lands at world x +1.2, on the bat's other side.
			main.BatCollider.transform.parent = main.Bat.transform;
			// Inactive objects are left out of the collider checks, so this touches nothing until
			// something switches it on.
			main.BatCollider.SetActive(false);
			var sword = main.BatCollider.GetComponent<ColliderScript>();
			sword.MainScript = main.gameObject;
			sword.SwordStrike = Clip("SwordStrike");
			sword.Sparks = Engine.Prefab(Make("Sparks", 0, 0));
			var player = Make("Player", 0, -2.2f, typeof(PlayerScript), typeof(Collider2D), typeof(AudioSource)).GetComponent<PlayerScript>();
			player.MainScriptProbe = main.gameObject;
			player.BodyHit = Clip("BodyHit");
			player.FlashPrefab = Engine.Prefab(Make("Flash", 0, 0, typeof(FlashScript), typeof(Animator)));
			Make("indicator", 5, -2.2f, typeof(indicatorScript), typeof(Collider2D));
			main.ScoreLabel = Make("ScoreLabel", 0, 4, typeof(GUIText));
			main.HealthBar = Make("HealthBar", 0, 4, typeof(GUITexture));
			// Show reports this inset's width as the health figure, so a scene starts by showing
			// 200.
			main.HealthBar.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 200, 20);
			main.Ads = Make("Ads", 0, 0, typeof(AdsScript));
			main.HelpScreen = Make("HelpScreen", 0, 0);
			main.PauseButton = Button("PauseButton", 6.5f, 4, typeof(SpriteRenderer));
			var pause = main.PauseButton.GetComponent<ButtonScript>();
			pause.PauseImg = new Sprite { name = "Pause" };
			pause.PlayImg = new Sprite { name = "Play" };
			main.PauseButton.GetComponent<SpriteRenderer>().sprite = pause.PauseImg;
			main.ExitButton = Button("ExitButton", -6.5f, 4);
			main.replaybutton = Button("Replay", 0, 0);
			main.gameOverLogo = Make("gameOverLogo", 0, 2);
			main.highscorelabel = Make("highscorelabel", 0, 1, typeof(TextMesh));
			main.GOscorelabel = Make("GOscorelabel", 0, -1, typeof(TextMesh));
			main.Ball = Engine.Prefab(Make("Ball", 0, 0, typeof(BallScript), typeof(Collider2D)));
			// Shrinks the box from the default 1 by 1. Against a default box, the centres must
			// then be within (0.5 + 1) / 2 = 0.75 on each axis to touch.
			main.Ball.collider2D.size = new Vector2(0.5f, 0.5f);
		};
	}

	/// <summary>One line of what the screen shows.</summary>
	public static string Show() {
		// Main exists only in the game scene, and Find skips inactive objects, so any other state
		// reports the menu.
		var main = GameObject.Find("Main")?.GetComponent<MainScript>();
		if (main == null) return "menu";
		// Instantiate names each clone after the prefab with "(Clone)" added, so this picks out
		// the thrown shurikens.
		var shurikens = Engine.objects.Where(o => o.name == "Ball(Clone)").Select(o => $"{o.transform.position.x:0.0}");
		var line = $"{main.GameStat} score {main.ScoreLabel.GetComponent<GUIText>().text}"
			+ $" health {main.HealthBar.GetComponent<GUITexture>().pixelInset.width:0.0} shurikens [{string.Join(" ", shurikens)}]"
			+ $" speed {main.BallSpeed} {(Time.timeScale == 0 ? "paused" : "running")}";
		if (main.GameStat == "GameOver")
			line += $" highscore {main.highscorelabel.GetComponent<TextMesh>().text} score {main.GOscorelabel.GetComponent<TextMesh>().text}";
		return line;
	}

	static void Main() {
		Register();
		SceneManager.LoadScene("Menu");
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			// Spaces may repeat, since empty entries are dropped.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 3 && words[0] == "tap" && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y))
				Engine.Frame(new Vector3(x, y));
			else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out var seconds))
				for (int i = 0; i < seconds * 50 && !Engine.quit; i++) Engine.Frame();
			else {
				// For a command it cannot read, it prints usage and skips the status line.
				Console.WriteLine("commands: tap X Y | wait S");
				continue;
			}
			Console.WriteLine(Show());
		}
	}
}
