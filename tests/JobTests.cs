/*
 * Tests each job of the game's scripts by building a fresh Table and feeding it the same text
 * commands a player session would use: waits, presses, drags, releases, prefs and computer turns.
 * Play sends each line to Table.Run in order, and Printed does the same while capturing Console
 * output. Objects are then looked up by name through GameObject.Find, which searches the static
 * Engine.scene. Two tests can't safely overlap, since they share that scene and the process-wide
 * Console, so parallel runs are turned off below.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the scripts, run on the start's table scene with the start's commands.
/// </summary>
public class JobTests
{
	/// <summary>
	/// A full-strength shot: the 150 px upward drag from y 200 to 50 reaches the pull limit.
	/// PowerPullsTheStickBackAndPushesItForward shows 50 px giving -0.05, and PullIsLimitedTo015
	/// shows the pull capping at -0.15.
	/// </summary>
	static readonly string[] Shot = { "wait 2", "press 512 200", "drag 512 50", "release 512 50" };

	// Turns the aim by the given degrees with a sideways drag off the stick.
	static string[] Aim(int degrees) => new[] { "wait 2", "press 200 600", "drag " + (200 + degrees * 2.5f) + " 600", "release 0 600", "wait 2" };

	/// <summary>
	/// Lines run in the given order against one table, and that same table is returned so calls can
	/// be chained. A line that throws stops the rest.
	/// </summary>
	static Table Play(Table table, params string[] lines)
	{
		foreach (string line in lines)
		{
			table.Run(line);
		}
		return table;
	}

	/// <summary>
	/// The stub NetworkView.RPC and Debug output write to Console, so this is how the tests read
	/// them. The old writer is put back in finally, so a failing line doesn't leave later tests
	/// writing into this StringWriter.
	/// </summary>
	static string Printed(Table table, params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Play(table, lines);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>
	/// Throws NullReferenceException rather than failing an assertion when no object has that name.
	/// A name starting with "/" is matched against the full path.
	/// </summary>
	static Transform Find(string name) => GameObject.Find(name).transform;

	/// <summary>
	/// Compares the length of the difference vector, so the tolerance is a distance and not a
	/// per-axis bound. The message prints both vectors so a failure shows how far off it was.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void AimTurnsTheCameraAroundTheCueBallAndTheStickFollows()
	{
		// A 25 px sideways drag from x 200 to 225 gives the 10 degree yaw checked below. That is
		// the same 2.5 px per degree that Aim uses.
		Table table = Play(new Table(), "wait 2", "press 200 600", "drag 225 620");
		Transform camera = Find("userCamera"), pivot = Find("Stick_pivotcenter");
		Assert.Equal(10, camera.eulerAngles.y, 0.01f);
		Assert.Equal(22, camera.eulerAngles.x, 0.01f);
		// The camera should sit 20 units behind the cue ball along its own forward axis.
		Near(table.whiteball.transform.position - camera.forward * 20, camera.position);
		Assert.Equal(10, pivot.eulerAngles.y, 0.01f);
		Play(table, "wait 1");
		// The hidden point only settles 0.6 units behind the cue ball after one more waited step,
		// which is why the wait comes first.
		Near(table.whiteball.transform.position - Find("hiddenpoint").forward * 0.6f, Find("hiddenpoint").position);
		Assert.Equal(10, Find("hiddenpoint").eulerAngles.y, 0.01f);

		// Up past the limit: the pitch stays 5 above the stick's tilt.
		Play(table, "drag 225 720");
		// The drag to y 720 pushes past the pitch limit. The checked pitch is then tied to the
		// stick's tilt, not to the drag.
		Assert.Equal(pivot.eulerAngles.x + 5, camera.eulerAngles.x, 0.01f);
	}

	[Fact]
	public void TopViewButtonSwapsTheCamerasAndThePlanesAndAimsOppositeThePointer()
	{
		// The press at (1000, 30) toggles between the cameras. The second press near the end of
		// this test switches back.
		Table table = Play(new Table(), "wait 2", "press 1000 30");
		Assert.True(Find("topCamera").gameObject.camera.enabled);
		Assert.False(Find("userCamera").gameObject.camera.enabled);
		Assert.Equal(0.007f, table.user.midPlane.localScale.x);
		Assert.Equal(0.010f, table.user.leftPlane.localScale.x);

		// In top view the drag from (300, 600) to (186, 700) should turn the stick to point along
		// +x, away from the pointer.
		Play(table, "release 1000 30", "press 300 600", "drag 186 700");
		Assert.True(Find("Stick_pivotcenter").forward.x > 0.99f);
		float aim = Find("Stick_pivotcenter").eulerAngles.y;
		// A drag to (190, 390) is expected to leave the aim unchanged.
		Play(table, "drag 190 390");
		Assert.Equal(aim, Find("Stick_pivotcenter").eulerAngles.y, 0.01f);

		Play(table, "release 190 390", "press 1000 30");
		Assert.True(Find("userCamera").gameObject.camera.enabled);
		Assert.Equal(0.002f, table.user.midPlane.localScale.x);
		Assert.Equal(0.014f, table.user.rightPlane.localScale.x);
	}

	[Fact]
	public void PowerPullsTheStickBackAndPushesItForward()
	{
		Play(new Table(), "wait 2", "press 512 200", "drag 512 150");
		Assert.Equal(-0.05f, Find("User_stick").localPosition.z, 0.0001f);
		// The 5 px drag back toward the start is expected to give -0.025, not the -0.045 that a
		// straight 0.001 per px would give.
		Play(new Table(), "wait 2", "press 512 200", "drag 512 150", "drag 512 155");
		Assert.Equal(-0.025f, Find("User_stick").localPosition.z, 0.0001f);
	}

	[Fact]
	public void PullIsLimitedTo015()
	{
		Play(new Table(), "wait 2", "press 512 200", "drag 512 0");
		Assert.Equal(-0.15f, Find("User_stick").localPosition.z, 0.0001f);
	}

	[Fact]
	public void TopViewPullFollowsThePointerAndASidePlaneCancelsIt()
	{
		// In top view the pull comes from the pointer's sideways move, here from x 90 to 50.
		Table table = Play(new Table(), "wait 2", "press 1000 30", "release 1000 30", "wait 1", "press 90 384", "drag 50 384");
		Assert.True(Find("User_stick").localPosition.z < -0.01f);
		Play(table, "drag 50 200");
		Assert.Equal(0, Find("User_stick").localPosition.z);
		Play(table, "release 50 200");
		// Releasing over the side plane gives no shot, so the cue ball stays kinematic.
		Assert.True(table.whiteball.rigidbody.isKinematic);
	}

	[Fact]
	public void SpinOffsetsTheStickTipsItUpAndSpinsTheCueBall()
	{
		Table table = Play(new Table(), "wait 2", "press 73 69", "drag 73 100");
		Transform stick = Find("User_stick");
		Assert.Equal(0, stick.localPosition.x, 0.0001f);
		// Expected height is 30.86 / 15000, about 0.00206. The sideways offset stays at 0 for a
		// purely vertical drag.
		Assert.Equal(30.86f / 15000, stick.localPosition.y, 0.00001f);
		Play(table, "wait 30");
		Assert.True(stick.localEulerAngles.x > 1);
		Play(table, "release 73 100", "press 512 200", "drag 512 50", "release 512 50");
		Assert.True(table.whiteball.rigidbody.angularVelocity.magnitude > 0.1f);
	}

	[Fact]
	public void SpinKeepsToTheUpperHalfWhenTheStickIsTilted25()
	{
		Table table = new Table();
		// With the cue ball at z -6.2 and aimed back at 180 degrees, the stick has to tilt at
		// least 25 degrees. The spin drags then check that only the upper half is allowed.
		table.whiteball.transform.position = new Vector3(0, 0, -6.2f);
		Play(table, Aim(180));
		Assert.True(Find("Stick_pivotcenter").eulerAngles.x >= 25);
		Play(table, "press 73 69", "drag 73 40");
		Assert.Equal(Vector3.zero, Find("User_stick").localPosition);
		Play(table, "drag 73 100");
		Assert.True(Find("User_stick").localPosition.y > 0);
	}

	[Fact]
	public void ShotOfflinePushesTheCueBallAndParksTheStick()
	{
		Table table = Play(new Table(), Shot);
		Near(Vector3.zero, table.whiteball.rigidbody.angularVelocity);
		Assert.Equal(new Vector3(-100, -100, -100), Find("Stick_pivotcenter").position);
		Assert.Equal(new Vector3(100, 100, 100), table.user.testBall.transform.position);
		Assert.Equal(new Vector3(100, 100, 100), table.user.line2.position);
		Assert.Null(GameObject.Find("TopToDown(Clone)"));
		Assert.Null(GameObject.Find("UnpausePanel"));
		Assert.True(table.user.control.ballhitflag);
		Assert.False(table.user.control.enabled);
		Assert.True(table.gamecontrol.counting);
		Assert.Equal(0, table.user.cameraposnumber);
		Play(table, "wait 1");
		// The expected speed is 7 × 1500 × 0.15 × 0.02 × 0.99 = 31.185 along z, one waited step
		// after the shot.
		Near(new Vector3(0, 0, 7 * 1500 * 0.15f * 0.02f * 0.99f), table.whiteball.rigidbody.velocity);
	}

	[Fact]
	public void ShotOnlineSendsTheSevenFloats()
	{
		Table table = Play(new Table(), "pref Network 1");
		table.senderreceiver.collisionTimes = 3;
		string printed = Printed(table, Shot);
		// The pattern needs seven comma-separated values after "Others": 0, 0, 1, then three
		// tokens of any value, then 1350.
		Assert.Matches(@"NetworkView.RPC ReceiveVelocityAngularVelocity Others 0, 0, 1, \S+, \S+, \S+, 1350\s", printed);
		Assert.Equal(0, table.senderreceiver.collisionTimes);
		Assert.False(table.gamecontrol.counting);
		Assert.True(table.user.control.enabled);
		Assert.NotNull(GameObject.Find("UnpausePanel"));
		Assert.Equal(0, table.user.cameraposnumber);
	}

	[Fact]
	public void SmallPullPutsTheStickBackWithoutAShot()
	{
		// A 5 px pull is below what fires a shot. The stick returns to 0 and the cue ball keeps
		// zero velocity.
		Table table = Play(new Table(), "wait 2", "press 512 200", "drag 512 195", "release 512 195", "wait 1");
		Assert.Equal(0, Find("User_stick").localPosition.z);
		Assert.True(table.user.controlflag);
		Assert.Equal(Vector3.zero, table.whiteball.rigidbody.velocity);
	}

	[Fact]
	public void ShotAtAFarCushionIsStrongerThanAtANearOne()
	{
		Table far = Play(new Table(), Aim(90));
		Play(far, "press 512 200", "drag 512 50", "release 512 50", "wait 1");
		// Aimed at 90 degrees along x, the expected speed is 7 × 1500 × 0.15 × 0.02 × 0.99 =
		// 31.185.
		Assert.Equal(7 * 1500 * 0.15f * 0.02f * 0.99f, far.whiteball.rigidbody.velocity.x, 0.01f);
		Table near = Play(new Table(), Aim(180));
		Play(near, "press 512 200", "drag 512 50", "release 512 50", "wait 1");
		// Aimed back toward the near cushion, the expected z speed is -10 × 600 × 0.15 × 0.02 ×
		// 0.99 = -17.82.
		Assert.Equal(-10 * 600 * 0.15f * 0.02f * 0.99f, near.whiteball.rigidbody.velocity.z, 0.01f);
		Assert.Equal(2, near.user.cameraposnumber);
	}

	[Fact]
	public void PreviewShowsWhereTheCueBallMeetsTheObjectBall()
	{
		Table table = Play(new Table(), "wait 2");
		// The expected z is -19 + 14 - √0.84 = -5 - 0.9165 ≈ -5.917.
		Vector3 ghost = new Vector3(0, 0, -19 + 14 - Mathf.Sqrt(1 - 0.16f));
		Near(ghost, table.user.testBall.transform.position);
		Near((table.balls[0].transform.position - ghost).normalized, table.user.line2.forward);
		Near(table.balls[0].transform.position, table.user.line2.position);
		Near(table.whiteball.transform.position, table.user.mainLine.position);
		Assert.Same(table.balls[0], table.user.targetObject);
	}

	[Fact]
	public void PreviewAtACushionMirrorsTheLine()
	{
		Table table = Play(new Table(), Aim(60));
		// Aimed 60 degrees off +z, the path moves √3 in x for each 1 in z. Reaching x 9.5
		// therefore takes 9.5 / √3 ≈ 5.485 in z, giving z ≈ -13.515.
		Near(new Vector3(9.5f, 0, -19 + 9.5f / Mathf.Sqrt(3)), table.user.testBall.transform.position);
		// The reflected direction keeps the z part 0.5 and flips the x part from +√3/2 to -√3/2.
		Near(new Vector3(-Mathf.Sqrt(3) / 2, 0, 0.5f), table.user.line.forward);
		Near(new Vector3(100, 100, 100), table.user.line2.position);
	}

	[Fact]
	public void PreviewWithTheCueBallAgainstACushionParksTheLines()
	{
		Table table = new Table();
		// With the cue ball at z -19.4 and aimed back, the preview ball stays on it. The lines are
		// parked at (100, 100, 100).
		table.whiteball.transform.position = new Vector3(0, 0, -19.4f);
		Play(table, Aim(180));
		Near(table.whiteball.transform.position, table.user.testBall.transform.position);
		Near(new Vector3(100, 100, 100), table.user.line.position);
		Near(new Vector3(100, 100, 100), table.user.mainLine.position);
	}

	[Fact]
	public void ContactSplitsTheSpeedAndMarksALegalFirstContact()
	{
		Table table = Play(new Table(), Shot);
		Play(table, "wait 35");
		Vector3 cue = table.whiteball.rigidbody.velocity, ball = table.balls[0].rigidbody.velocity;
		Assert.True(ball.magnitude > 1 && cue.magnitude > 1);
		// A zero dot product means the two balls leave at right angles.
		Assert.Equal(0, Vector3.Dot(cue, ball), 0.01f);
		Assert.True(table.gamecontrol.playertrueCollision && table.gamecontrol.anyBallTouched);
		Assert.False(table.senderreceiver.trueballCollision);

		// A full hit along the line of centres: the struck ball takes the whole speed.
		Table full = new Table();
		// Moving the object ball to (0, 0, -5) puts it on the shot's straight line, so the cue
		// ball should keep no speed.
		full.balls[0].transform.position = new Vector3(0, 0, -5);
		Play(full, Shot);
		Play(full, "wait 35");
		Assert.True(full.balls[0].rigidbody.velocity.z > 1);
		Assert.Equal(0, full.whiteball.rigidbody.velocity.magnitude, 0.01f);
	}

	[Fact]
	public void LegalFirstContactOnlineAndAtScore7()
	{
		Table online = Play(new Table(), "pref Network 1");
		Play(online, Shot);
		Play(online, "wait 35");
		Assert.True(online.senderreceiver.trueballCollision && online.senderreceiver.anyBallCollision);
		Assert.False(online.gamecontrol.playertrueCollision);

		Table seven = new Table();
		// At 7 points the contact still moves the ball, but it isn't marked as a legal first
		// contact.
		seven.gamecontrol.playerpoints = 7;
		Play(seven, Shot);
		Play(seven, "wait 35");
		Assert.True(seven.balls[0].rigidbody.velocity.magnitude > 1);
		Assert.False(seven.gamecontrol.playertrueCollision);
	}

	[Fact]
	public void ContactAtACushionSendsTheCueBallAlongTheMirroredLine()
	{
		Table table = Play(new Table(), Aim(180));
		// The sideways drag from (73, 69) to (80, 69) sets spin before the shot.
		Play(table, "press 73 69", "drag 80 69", "release 80 69", "press 512 200", "drag 512 50", "release 512 50", "wait 2");
		float speed = table.whiteball.rigidbody.velocity.magnitude;
		Assert.True(table.whiteball.rigidbody.angularVelocity.magnitude > 0);
		Play(table, "wait 2");
		Assert.True(table.whiteball.rigidbody.velocity.z > 0);
		// The magnitude is expected to drop by a factor of 0.99 twice across these two waited
		// steps, with the spin cleared at the cushion.
		Assert.Equal(speed * 0.99f * 0.99f, table.whiteball.rigidbody.velocity.magnitude, 0.01f);
		Assert.Equal(Vector3.zero, table.whiteball.rigidbody.angularVelocity);
	}

	[Fact]
	public void StickTiltsToClearWhatIsBehindTheCueBall()
	{
		Play(new Table(), "wait 2");
		// With nothing in the way the tilt is atan(0.25), about 14.04 degrees.
		Assert.Equal(Mathf.Atan(0.25f) * Mathf.Rad2Deg, Find("Stick_pivotcenter").eulerAngles.x, 0.01f);
		Table ball = Play(new Table(), Aim(180));
		// Aimed back at 180 degrees, the ball behind sets the tilt to atan(0.6 / distance between
		// the two balls).
		Assert.Equal(Mathf.Atan(0.6f / (ball.balls[0].transform.position - ball.whiteball.transform.position).magnitude) * Mathf.Rad2Deg, Find("Stick_pivotcenter").eulerAngles.x, 0.01f);
		Play(new Table(), Aim(175));
		// At 175 degrees the line behind the cue ball is clear, so there is no tilt.
		Assert.Equal(0, Find("Stick_pivotcenter").eulerAngles.x, 0.01f);
	}

	[Fact]
	public void GuideLineSettingsAtTheStart()
	{
		Table hidden = Play(new Table(), "pref GuideLines 1", "wait 1");
		Assert.False(hidden.user.testBall.renderer.enabled || hidden.user.line2.renderer.enabled || hidden.user.mainLine.renderer.enabled);
		Table online = Play(new Table(), "pref Network 1", "wait 1");
		Assert.True(online.user.testBall.renderer.enabled && online.user.line2.renderer.enabled && online.user.mainLine.renderer.enabled);
		Assert.False(online.user.line.renderer.enabled);
		Table shown = Play(new Table(), "pref GuideLines 2", "wait 1");
		Assert.True(shown.user.testBall.renderer.enabled);
		Assert.False(shown.user.line.renderer.enabled);
	}

	[Fact]
	public void TutorialHintsShowOnceAndTheShotTakesThemAway()
	{
		Table table = Play(new Table(), "wait 3");
		Assert.NotNull(GameObject.Find("RightToLeftHand(Clone)"));
		Play(table, "press 512 200");
		Assert.Null(GameObject.Find("RightToLeftHand(Clone)"));
		Assert.NotNull(GameObject.Find("TopToDown(Clone)"));
		// Pressing writes "Tutorial_Off" to the Tout pref, so the first hint doesn't come back.
		Assert.Equal("Tutorial_Off", PlayerPrefs.GetString("Tout"));
		Play(table, "drag 512 50", "release 512 50", "wait 2");
		Assert.Null(GameObject.Find("TopToDown(Clone)"));
		Assert.Null(GameObject.Find("RightToLeftHand(Clone)"));

		Play(new Table(), "pref Network 1", "wait 2", "press 512 200");
		Assert.Null(GameObject.Find("RightToLeftHand(Clone)"));
		Assert.Null(GameObject.Find("TopToDown(Clone)"));
	}

	[Fact]
	public void ComputerCueGlidesWobblesAndStrikes()
	{
		// Both flags are set after the "ai" line, and the assertions below expect them cleared
		// once the strike happens.
		Table table = Play(new Table(), "wait 1", "ai 0 1 600");
		table.ai.GotMinAngle = table.ai.doublecut = true;
		int frames = 0;
		// Steps one frame at a time until the strike, giving up after 300 frames so a stuck cue
		// can't hang the test.
		while (!table.aiStick.forceapply && frames < 300)
		{
			Play(table, "wait 1");
			frames++;
		}
		// The strike should land between frame 115 and 135.
		Assert.InRange(frames, 115, 135);
		Assert.Equal(new Vector3(0, 0, 50), table.whiteball.rigidbody.velocity);
		Assert.Equal(-100, table.aiStick.transform.position.z);
		Assert.True(table.gamecontrol.counting);
		Assert.Equal((int)Time.time, table.gamecontrol.time1);
		Assert.Null(GameObject.Find("UnpausePanel"));
		Assert.True(table.ai.AllBallStop && table.ai.cut && table.ai.reflactionShot);
		Assert.False(table.ai.GotMinAngle || table.ai.doublecut || table.aiStick.stickMove);
	}

	[Fact]
	public void ComputerForceIsCappedAt50()
	{
		Table table = Play(new Table(), "wait 1", "ai 0 1 30", "wait 150");
		// A force of 30 passes through unchanged, while 100 is cut to 50.
		Assert.Equal(30, table.whiteball.rigidbody.velocity.z);
		table = Play(new Table(), "wait 1", "ai 0 1 100", "wait 150");
		Assert.Equal(50, table.whiteball.rigidbody.velocity.z);
	}

	[Fact]
	public void BallsStoppedIsWatchedEachFrame()
	{
		Table table = new Table();
		table.ai.AllBallStop = false;
		Play(table, "wait 1");
		Assert.True(table.ai.AllBallStop);
		Play(table, Shot);
		Play(table, "wait 2");
		Assert.False(table.ai.AllBallStop);
	}

	[Fact]
	public void PocketLineIsDrawnTowardTheHole()
	{
		string printed = Printed(new Table(), "wait 1");
		// Only the start of the second point is checked, so its fractional digits can vary.
		Assert.Contains("Debug.DrawLine (-4.000, 0.000, 10.000) (-9.", printed);
	}

	[Fact]
	public void FrameRateIsSetTo60()
	{
		Play(new Table(), "wait 1");
		Assert.Equal(60, Application.targetFrameRate);
	}
}
