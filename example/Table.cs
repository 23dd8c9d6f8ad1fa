using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// What the engine's scene would hold, built in code: the table, the balls, the cues, the cameras
/// and the scripts with their fields set as the inspector would; and the commands that run the
/// frame loop on it.
/// </summary>
public class Table
{
	public UserControl user;

	public AIStick aiStick;

	public AI ai;

	public GameControl gamecontrol;

	public SenderReceiver senderreceiver;

	public GameObject whiteball;

	public GameObject[] balls;

	bool held;

	public Table()
	{
		Engine.Reset();
		Screen.width = 1024;
		Screen.height = 768;

		// The bed under the balls, four cushions and six pockets on a 20 x 40 table.
		GameObject bed = Body("table", new Vector3(0, -1, 0), "Untagged", null);
		// The box spans 22 × 1 × 42 around y -1, so its top is at y -0.5. The cushions, each 1
		// thick, sit at x ±10.5 and z ±20.5 and leave open play from x -10 to 10 and z -20 to 20.
		bed.AddComponent<BoxCollider>().size = new Vector3(22, 1, 42);
		Cushion(new Vector3(-10.5f, 0, 0), new Vector3(1, 1, 42));
		Cushion(new Vector3(10.5f, 0, 0), new Vector3(1, 1, 42));
		Cushion(new Vector3(0, 0, -20.5f), new Vector3(22, 1, 1));
		Cushion(new Vector3(0, 0, 20.5f), new Vector3(22, 1, 1));
		Transform[] holes = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			// Even i sits at x -10 and odd i at x 10, and i / 2 picks z -20, 0 or 20. So holes 0
			// and 1 are the near corners, 2 and 3 the middle pockets, and hole 4 the far corner at
			// (-10, 0, 20).
			holes[i] = Body("hole" + i, new Vector3(i % 2 == 0 ? -10 : 10, 0, (i / 2 - 1) * 20), "Hole", null).transform;
			holes[i].gameObject.AddComponent<SphereCollider>().radius = 1;
		}

		whiteball = Ball("whiteball", "Untagged", new Vector3(0, 0, -19));
		// While the cue ball is kinematic, Rigidbody.Step leaves it in place whatever its
		// velocity.
		whiteball.rigidbody.isKinematic = true;
		balls = new[] { Ball("ball1", "ball", new Vector3(0.4f, 0, -5)), Ball("ball2", "AIBall", new Vector3(-4, 0, 10)), Ball("8ball", "8Ball", new Vector3(3, 0, 12)) };

		// The player's cue, 0.6 behind the cue ball, and its three touch planes 4 above it.
		Transform pivot = Body("Stick_pivotcenter", new Vector3(0, 0, -19.6f), "Untagged", null).transform;
		Transform userStick = Body("User_stick", pivot.position, "Untagged", pivot).transform;
		Body("stick", pivot.position, "Untagged", userStick).AddComponent<Renderer>();
		// After scaling, the mid plane's box is 1000 × 0.002 = 2 wide and each side plane's is 14
		// wide, so a side plane centred at ±8.5 spans 1.5 to 15.5 from the cue. All three sit 4
		// above and 9 behind the pivot.
		Transform midPlane = Plane("midPlane", 0, 0.002f, "Untagged", pivot);
		Transform leftPlane = Plane("leftPlane", -8.5f, 0.014f, "SidePlane", pivot);
		Transform rightPlane = Plane("rightPlane", 8.5f, 0.014f, "SidePlane", pivot);
		Body("hiddenpoint", pivot.position, "Untagged", null);

		// Euler(30, 0, 0) turns (0, 0, -20) into about (0, 10, -17.32), so the camera starts at
		// (0, 10, -36.32). Given the same rotation, it looks straight at the cue ball 20 away.
		GameObject userCamera = Body("userCamera", whiteball.transform.position + Quaternion.Euler(30, 0, 0) * new Vector3(0, 0, -20), "Untagged", null);
		userCamera.transform.rotation = Quaternion.Euler(30, 0, 0);
		userCamera.AddComponent<Camera>();
		GameObject topCamera = Body("topCamera", new Vector3(0, 40, 0), "Untagged", null);
		// Pitch 90 looks straight down. Status names this camera only while the user camera's
		// Camera is disabled.
		topCamera.transform.rotation = Quaternion.Euler(90, 270, 0);
		topCamera.AddComponent<Camera>().enabled = false;

		// Prefabs are assets, not in the scene.
		GameObject horizontalHand = new GameObject("RightToLeftHand");
		GameObject topToDown = new GameObject("TopToDown");
		UnityEngine.Object.Destroy(horizontalHand);
		UnityEngine.Object.Destroy(topToDown);
		AudioClip stickHit = new AudioClip { name = "stickHit" };

		GameObject manager = new GameObject("GameControl");
		gamecontrol = manager.AddComponent<GameControl>();
		gamecontrol.unpausePanel = new GameObject("UnpausePanel");
		gameplay control = manager.AddComponent<gameplay>();
		manager.AddComponent<ChatBoostCall>();
		GameObject network = new GameObject("SenderReceiver");
		senderreceiver = network.AddComponent<SenderReceiver>();
		senderreceiver.multiPlayerControl = network.AddComponent<MultiPlayerControl>();
		network.AddComponent<NetworkView>();

		GameObject player = new GameObject("UserControl");
		Body("StartPoint", Vector3.zero, "Untagged", player.transform);
		Body("EndPoint", Vector3.zero, "Untagged", player.transform);
		user = player.AddComponent<UserControl>();
		user.testBall = Body("testBall", Vector3.zero, "Untagged", null);
		user.testBall.AddComponent<Renderer>();
		user.line = Guide("line");
		user.line2 = Guide("line2");
		user.mainLine = Guide("mainLine");
		user.control = control;
		// These are layers 0 and 11, giving 1 + 2048 = 2049; Plane puts the three touch planes on
		// layer 11.
		user.ignoreLayer = 1 << 0 | 1 << 11;
		user.boundryCollider = bed.collider;
		user.whiteTexture = new Texture();
		user.redTexture = new Texture();
		user.whiteArrow = new Texture2D();
		user.greenArrow = new Texture2D();
		user.horizontalHand = horizontalHand;
		user.TopToDownAn = topToDown;
		user.stickHit = stickHit;
		user.gamecontrol = gamecontrol;
		user.senderreceiver = senderreceiver;
		user.mainStickParent = pivot;
		user.midPlane = midPlane;
		user.leftPlane = leftPlane;
		user.rightPlane = rightPlane;
		user.style = new GUIStyle();

		// The computer's cue, its AI, and the watches over the balls.
		GameObject computer = new GameObject("AI");
		ai = computer.AddComponent<AI>();
		ai.diameter = 1;
		CheckVelocity checkVelocity = computer.AddComponent<CheckVelocity>();
		checkVelocity.ai = ai;
		checkVelocity.allballs = new[] { whiteball }.Concat(balls).ToArray();
		aiStick = Body("AI_stick", new Vector3(0, 0, -25), "Untagged", null).AddComponent<AIStick>();
		aiStick.wball = whiteball;
		aiStick.AiScript = ai;
		aiStick.gamecontrol = gamecontrol;
		aiStick.stickHit = stickHit;
		// ball2, at (-4, 0, 10), is set against hole 4, the far corner at (-10, 0, 20).
		balls[1].AddComponent<CheckLines>().targetHole = holes[4];
	}

	static GameObject Body(string name, Vector3 position, string tag, Transform parent)
	{
		GameObject body = new GameObject(name);
		body.tag = tag;
		body.transform.position = position;
		body.transform.parent = parent;
		return body;
	}

	static void Cushion(Vector3 position, Vector3 size)
	{
		Body("cushion", position, "board", null).AddComponent<BoxCollider>().size = size;
	}

	static GameObject Ball(string name, string tag, Vector3 position)
	{
		GameObject ball = Body(name, position, tag, null);
		ball.AddComponent<SphereCollider>();
		// With drag 0.5 and the fixed step of 0.02, each step multiplies the velocity by 1 - 0.5 ×
		// 0.02 = 0.99. That leaves about 0.605 of it after a second's 50 steps.
		ball.AddComponent<Rigidbody>().drag = 0.5f;
		return ball;
	}

	// A thin box on layer 11 along the cue, 1000 units wide before its scale.
	static Transform Plane(string name, float side, float width, string tag, Transform pivot)
	{
		GameObject plane = Body(name, pivot.position + new Vector3(side, 4, -9), tag, pivot);
		plane.layer = 11;
		plane.transform.localScale = new Vector3(width, 1, 1);
		plane.AddComponent<BoxCollider>().size = new Vector3(1000, 0.1f, 16);
		return plane.transform;
	}

	static Transform Guide(string name)
	{
		GameObject guide = Body(name, Vector3.zero, "Untagged", null);
		guide.AddComponent<Renderer>();
		return guide.transform;
	}

	/// <summary>
	/// One command: pref KEY VALUE, press X Y, drag X Y, release X Y, wait N or ai DX DZ FORCE.
	/// Each but pref runs frames; the pointer is in pixels from the bottom left.
	/// </summary>
	public void Run(string line)
	{
		// A blank line gives no words, so FirstOrDefault yields null and the switch falls to the
		// default message. A missing word or a number that does not parse throws out of Run, and
		// Main does not catch it.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Func<int, float> number = index => float.Parse(words[index], System.Globalization.CultureInfo.InvariantCulture);
		// This is read before any frame runs, so wait and ai keep the pointer where the last
		// command left it.
		Vector3 pointer = Input.mousePosition;
		switch (words.FirstOrDefault())
		{
			case "pref":
				PlayerPrefs.SetInt(words[1], (int)number(2));
				break;
			case "press":
			case "drag":
				// Both commands hold the button at the point. Input counts a press only when the
				// previous frame was not held, so a press after a drag acts as a drag, and a drag
				// after a release acts as a press.
				Frame(number(1), number(2), true);
				break;
			case "release":
				Frame(number(1), number(2), false);
				break;
			case "wait":
				// The bound is a float read on each turn, so wait 2.5 runs three frames and a
				// count of zero or less runs none.
				for (int i = 0; i < number(1); i++)
				{
					Frame(pointer.x, pointer.y, held);
				}
				break;
			case "ai":
				// What the computer's turn would do: its cue turned along the aim, 3 behind the cue ball.
				Vector3 aim = new Vector3(number(1), 0, number(2)).normalized;
				aiStick.transform.LookAt(aiStick.transform.position + aim);
				aiStick.targetPosition = whiteball.transform.position - aim * 3;
				ai.stickdir = aim;
				ai.force = number(3);
				aiStick.stickMove = true;
				aiStick.forceapply = false;
				Frame(pointer.x, pointer.y, held);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	void Frame(float x, float y, bool button)
	{
		// The button state is recorded before the frame so that later wait and ai commands repeat
		// it. Input.Set measures the move from the last pointer, so a frame at the same point
		// reads zero on both axes.
		held = button;
		Input.Set(x, y, button);
		Engine.Frame();
	}

	/// <summary>
	/// One line of what the table shows.
	/// </summary>
	public string Status()
	{
		Rigidbody cue = whiteball.rigidbody;
		Transform stick = GameObject.Find("User_stick").transform;
		GameObject camera = GameObject.Find("userCamera").camera.enabled ? GameObject.Find("userCamera") : GameObject.Find("topCamera");
		// The guides are listed in the fixed order line, line2, mainLine, testBall, keeping only
		// those whose renderer is enabled.
		string guides = string.Join(" ", new[] { user.line, user.line2, user.mainLine, user.testBall.transform }.Where(guide => guide.renderer.enabled).Select(guide => guide.gameObject.name));
		string onTable = string.Join(" ", new[] { "RightToLeftHand(Clone)", "TopToDown(Clone)", "UnpausePanel" }.Where(name => GameObject.Find(name) != null));
		return FormattableString.Invariant($"frame {Time.frameCount} | cue ball {whiteball.transform.position} v {cue.velocity} spin {cue.angularVelocity} | ball1 v {balls[0].rigidbody.velocity}")
			+ FormattableString.Invariant($" | stick {stick.localPosition} at {stick.position} | ghost {user.testBall.transform.position} | {camera.name} yaw {camera.transform.eulerAngles.y:F1} pitch {camera.transform.eulerAngles.x:F1}")
			+ FormattableString.Invariant($" | cameraposnumber {user.cameraposnumber} | counting {gamecontrol.counting} playertrueCollision {gamecontrol.playertrueCollision} anyBallTouched {gamecontrol.anyBallTouched}")
			+ FormattableString.Invariant($" | trueballCollision {senderreceiver.trueballCollision} anyBallCollision {senderreceiver.anyBallCollision} | AllBallStop {ai.AllBallStop}")
			+ FormattableString.Invariant($" | AI cue {aiStick.transform.position} forceapply {aiStick.forceapply} | guides shown: {guides} | on table: {onTable} | targetFrameRate {Application.targetFrameRate}");
	}
}
