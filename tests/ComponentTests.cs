/*
 * Holds the shared helpers for component tests and the tests of components that move, turn, scale
 * or copy objects. ComponentTest adds object, camera and comparison helpers on top of EngineTest.
 * MotionComponentTests builds objects with those helpers, runs the engine for one frame or for
 * some seconds, and compares transforms within Near's tolerance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class ComponentTest : EngineTest
{
	/// <summary>
	/// This is π as a float, so rates of π a second reach a sine's peak after half a second: sin(π
	/// · 0.5) = 1.
	/// </summary>
	protected const float Pi = (float)System.Math.PI;

	protected static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// Unity's Object converts to false for null and destroyed objects, so a null parent leaves
		// the new object at the root.
		if (parent)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	protected static GameObject ShakingCamera()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<ShakeCamera>();
		// Height 5 is the rest position the shake tests compare against: a shake shows as 4, and
		// settling returns the camera to 5.
		camera.transform.position = new Vector3(0, 5, 0);
		return camera;
	}

	protected static float Alpha(GameObject go)
	{
		// This fails with a null reference when the object has no renderer, so callers give every
		// measured object a Renderer.
		return go.renderer.material.color.a;
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}
}

public class MotionComponentTests : ComponentTest
{
	[Fact]
	public void ConstrainObjectsWrapsChildrenIntoItsBounds()
	{
		GameObject box = Make("Box");
		box.AddComponent<Collider>().size = new Vector3(10, 10, 10);
		GameObject star = Make("Star", box);
		star.transform.position = new Vector3(7, 0, -6);
		box.AddComponent<ConstrainObjects>();
		Engine.Frame();
		// The 10-unit box spans −5 to 5, so x = 7 wraps to 7 − 10 = −3 and z = −6 wraps to −6 + 10
		// = 4.
		Near(new Vector3(-3, 0, 4), star.transform.position);
	}

	[Fact]
	public void ElevatorMovesItsBodyAroundTheStart()
	{
		GameObject lift = Make("Lift");
		lift.transform.position = new Vector3(2, 0, 0);
		lift.AddComponent<Rigidbody>().isKinematic = true;
		lift.AddComponent<Elevator>();
		Engine.Run(1);
		// x stays at its start of 2 while y follows 10 · cos(t), which is about 5.40 at one
		// second.
		Near(new Vector3(2, 10 * Mathf.Cos(1), 0), lift.transform.position);
	}

	[Fact]
	public void FollowTargetFollowsItsAxesAndAngles()
	{
		GameObject ship = Make("Ship");
		ship.transform.position = new Vector3(5, 3, 1);
		ship.transform.eulerAngles = new Vector3(0, 30, 0);
		GameObject eye = Make("Eye");
		eye.transform.position = new Vector3(0, 8, 0);
		FollowTarget follow = eye.AddComponent<FollowTarget>();
		follow.target = ship;
		follow.offset = Vector3.one;
		follow.alignToTarget = true;
		Engine.Frame();
		// Only x follows the target, 5 + offset 1 = 6, while y and z stay the eye's own. Alignment
		// copies the ship's 30° yaw.
		Near(new Vector3(6, 8, 0), eye.transform.position);
		Near(new Vector3(0, 30, 0), eye.transform.eulerAngles);
	}

	[Fact]
	public void LookAtTurnsAtItsTiming()
	{
		LookAt[] eyes = new LookAt[3];
		GameObject target = Make("Target");
		for (int i = 0; i < 3; i++)
		{
			eyes[i] = Make("Eye").AddComponent<LookAt>();
			eyes[i].timing = (LookAt.LookAtTiming)i;
			eyes[i].target = target.transform;
		}
		target.transform.position = new Vector3(10, 0, 0);
		target.AddComponent<MovementLoop>().velocity = new Vector3(0, 0, 50);
		// The target, made first, moves in its Update: FixedUpdate sees it before, Update and LateUpdate after.
		Engine.Frame();
		float[] angles = eyes.Select(eye => eye.transform.eulerAngles.y).ToArray();
		// 90° points straight along x, and 84.29° is atan(10 / 1), the heading once the target has
		// moved 1 unit along z.
		Assert.Equal(new[] { 90f, 84.29f, 84.29f }, angles.Select(a => (float)System.Math.Round(a, 2)));
	}

	[Fact]
	public void MoveToLerpsOrSmoothsToItsTarget()
	{
		MoveTo lerp = Make("Lerp").AddComponent<MoveTo>();
		MoveTo smooth = Make("Smooth").AddComponent<MoveTo>();
		lerp.targetPosition = smooth.targetPosition = new Vector3(10, 0, 0);
		lerp.rate = 5;
		smooth.rate = 0.2f;
		smooth.smooth = true;
		Engine.Frame();
		// The first frame moves the lerp a tenth of the way, 1 of 10, and the smoothed one only
		// about 0.17. After two seconds both have arrived.
		Near(new Vector3(1, 0, 0), lerp.transform.position);
		Near(new Vector3(0.17f, 0, 0), smooth.transform.position);
		Engine.Run(2);
		Near(lerp.targetPosition, lerp.transform.position);
		Near(lerp.targetPosition, smooth.transform.position);
	}

	[Fact]
	public void MovementLoopWrapsWithinItsRange()
	{
		MovementLoop loop = Make("Cloud").AddComponent<MovementLoop>();
		loop.velocity = new Vector3(5, 1, 0);
		loop.movementRange = new Vector3(2, 0, 0);
		Engine.Run(0.5f);
		// x runs 5 × 0.5 = 2.5 and wraps by the range of 2 to 0.5, while y, with a range of 0,
		// moves freely to 0.5.
		Near(new Vector3(0.5f, 0.5f, 0), loop.transform.position);
	}

	[Fact]
	public void OscillateSwingsAnglesAndScaleThenResets()
	{
		Oscillate swing = Make("Level").AddComponent<Oscillate>();
		swing.transform.localScale = new Vector3(2, 2, 2);
		// Without a random offset the phase starts at 0, so after half a second the sine's peak
		// gives the full 30° and the full extra scale.
		swing.randomizeOffset = false;
		swing.oscillationAmount = new Vector3(0, 0, 30);
		swing.oscillationRate = swing.scaleRate = Vector3.one * Pi;
		swing.scaleAmount = Vector3.one * 0.1f;
		Engine.Run(0.5f);
		Near(new Vector3(0, 0, 30), swing.transform.eulerAngles);
		Near(new Vector3(2.2f, 2.2f, 2.2f), swing.transform.localScale);
		// Reset restores the angles and the scale the object had before it oscillated.
		swing.Reset();
		Near(Vector3.zero, swing.transform.eulerAngles);
		Near(new Vector3(2, 2, 2), swing.transform.localScale);
	}

	[Fact]
	public void RotateTurnsAtItsRate()
	{
		Make("Wheel").AddComponent<Rotate>().rotationRate = new Vector3(0, 90, 0);
		Engine.Run(0.5f);
		// 90° a second for half a second gives 45°.
		Assert.Equal(45f, GameObject.Find("Wheel").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void ScaleInGrowsToItsScaleOverItsDuration()
	{
		GameObject puff = Make("Puff");
		puff.transform.localScale = new Vector3(2, 2, 2);
		puff.AddComponent<ScaleIn>();
		Engine.Run(0.5f);
		// At half a second the scale is 1, half of the object's own 2, and the full 2 is reached a
		// second later.
		Near(Vector3.one, puff.transform.localScale);
		Engine.Run(1);
		Near(new Vector3(2, 2, 2), puff.transform.localScale);
	}

	[Fact]
	public void WobbleSwingsItsAngles()
	{
		Wobble wobble = Make("Jelly").AddComponent<Wobble>();
		wobble.rotationMagnitude = new Vector3(0, 0, 20);
		wobble.rotationRate = new Vector3(0, 0, Pi);
		Engine.Run(0.5f);
		Near(new Vector3(0, 0, 20), wobble.transform.localEulerAngles);
	}

	[Fact]
	public void ShakeCameraShakesOnceAndSettles()
	{
		GameObject camera = ShakingCamera();
		Engine.Frame();
		camera.GetComponent<ShakeCamera>().DoCameraShake();
		// A second shake while the first one runs does not add to it, so the camera stays one unit
		// down, at 4.
		camera.GetComponent<ShakeCamera>().DoCameraShake();
		Assert.Equal(4f, camera.transform.position.y);
		Engine.Run(1);
		Assert.Equal(5f, camera.transform.position.y, 3);
	}

	[Fact]
	public void InfiniteLevelLoopCopiesTheBackgroundAroundIt()
	{
		Make("Terrain").AddComponent<Collider>().size = new Vector3(100, 1, 100);
		Make("Bare");
		// The first loop uses its default background, which finds Terrain. The second names Bare,
		// which has no collider and so only logs an error.
		Make("Loop").AddComponent<InfiniteLevelLoop>();
		Make("Loop").AddComponent<InfiniteLevelLoop>().backgroundObjectName = "Bare";
		Engine.Frame();
		// Eight copies sit at ±100 in x and z, one for each neighbouring cell, and the original
		// keeps the centre.
		Vector3[] expected = { new Vector3(-100, 0, -100), new Vector3(-100, 0, 0), new Vector3(-100, 0, 100), new Vector3(0, 0, -100),
			new Vector3(0, 0, 100), new Vector3(100, 0, -100), new Vector3(100, 0, 0), new Vector3(100, 0, 100) };
		Assert.Equal(expected, Object.FindObjectsOfType<Collider>().Where(c => c.name == "Terrain(Clone)").Select(c => c.transform.position));
		Assert.True(Logged("Error: InfiniteLevelLoop: no collider on background object - Bare"));
	}

	[Fact]
	public void InvertMeshTurnsItsMeshInsideOut()
	{
		Mesh mesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 }, normals = new[] { Vector3.up, Vector3.up, Vector3.up } };
		GameObject dome = Make("Dome");
		dome.AddComponent<MeshFilter>().sharedMesh = mesh;
		dome.AddComponent<InvertMesh>();
		Engine.Frame();
		Mesh inverted = dome.GetComponent<MeshFilter>().sharedMesh;
		// Reversing each triangle's winding and negating the normals turns the faces inward.
		Assert.Equal(new[] { 2, 1, 0 }, inverted.triangles);
		Assert.Equal(-Vector3.up, inverted.normals[1]);
	}

	[Fact]
	public void ParticleSystemAutoDestroyRemovesItsObjectAfterTheParticles()
	{
		GameObject puff = Make("Puff");
		ParticleSystem particles = puff.AddComponent<ParticleSystem>();
		particles.duration = 1;
		particles.startLifetime = 0.5f;
		puff.AddComponent<ParticleSystemAutoDestroy>();
		// The duration of 1 plus the particle lifetime of 0.5 gives 1.5, so the object still
		// exists at 1.5 seconds and is destroyed one short step later.
		Engine.Run(1.5f);
		Assert.True(puff);
		Engine.Run(0.04f);
		Assert.False(puff);
	}
}
