/*
 * Static helpers used across the scripts. These cover logging asserts, prefab instantiation,
 * screen and camera sizes, wrapping objects around the edges of the camera's view, turning an
 * angle toward a target at a limited rate, and starting or stopping audio sources. Wrapping works
 * in viewport space through Camera.main, so a camera tagged MainCamera must exist.
 */
using UnityEngine;

// Small helpers shared by the game's scripts
public static class Helpers
{
	public static void assert(bool condition)
	{
		assert(condition, "Assertion failed");
	}

	// a failed assert is reported and the game goes on
	public static void assert(bool condition, string message)
	{
		if(!condition)
		{
			Debug.LogError("ASSERT: " + message);
		}
	}

	// for cases that aren't implemented: always fails
	public static void assert(string message)
	{
		assert(false, message);
	}

	public static void disableScreenDimming()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public static GameObject instantiatePrefab(GameObject prefab)
	{
		return Object.Instantiate(prefab);
	}

	public static T instantiatePrefab<T>(GameObject prefab)
	{
		// Returns the first T on the new instance; with none, the result is whatever GetComponent
		// gives.
		return instantiatePrefab(prefab).GetComponent<T>();
	}

	public static int fractionOfScreenHeightAsInt(float fraction)
	{
		// Truncated toward zero, for example 0.1 of 1080 gives 108.
		return (int)(Screen.height * fraction);
	}

	public static float calcScreenHalfHeightInWorldSpace()
	{
		// For an orthographic camera the half height in world units equals orthographicSize, for
		// example 100.
		return Camera.main.orthographicSize;
	}

	// past an edge of the camera's view -> onto the opposite edge
	public static void doWrapAround(GameObject obj)
	{
		wrapAround(obj, true);
	}

	/// <summary>
	/// Wraps only top and bottom; the x position is left as it is.
	/// </summary>
	public static void doVerticalWrapAround(GameObject obj)
	{
		wrapAround(obj, false);
	}

	static void wrapAround(GameObject obj, bool horizontalToo)
	{
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(obj.transform.position);
		Vector3 wrappedPos = viewportPos;
		if(horizontalToo)
		{
			wrappedPos.x = wrapViewportCoordinate(viewportPos.x);
		}
		wrappedPos.y = wrapViewportCoordinate(viewportPos.y);

		// The position is written only when a coordinate changed, so objects inside the view keep
		// their exact world position.
		if(wrappedPos.x != viewportPos.x || wrappedPos.y != viewportPos.y)
		{
			obj.transform.position = Camera.main.ViewportToWorldPoint(wrappedPos);
		}
	}

	/// <summary>
	/// An object past an edge is placed exactly on the opposite edge, not offset by how far it went
	/// over; for example, 1.02 gives 0 and -0.01 gives 1.
	/// </summary>
	static float wrapViewportCoordinate(float coordinate)
	{
		if(coordinate < 0.0f)
		{
			return 1.0f;
		}
		if(coordinate > 1.0f)
		{
			return 0.0f;
		}
		return coordinate;
	}

	// turns angle towards target the short way round, never past it
	public static void interpolateAngle(ref float angle, float target, float degreesPerSecond, float deltaTime)
	{
		// DeltaAngle gives the signed shortest difference, between -180 and 180.
		float difference = Mathf.DeltaAngle(angle, target);
		// For example, with an angle of 350, a target of 10, 360 degrees per second and a
		// deltaTime of 0.02, the difference is 20 and the step is 7.2, so the angle becomes 357.2;
		// the result is not normalised to 0–360.
		float maxStep = degreesPerSecond * deltaTime;
		if(Mathf.Abs(difference) <= maxStep)
		{
			angle = target;
		}else
		{
			angle += (difference > 0 ? maxStep : -maxStep);
		}
	}

	public static void startAudioPlayingIfNotAlready(AudioSource audioSource)
	{
		if(!audioSource.isPlaying)
		{
			// The source is enabled first, because a disabled source doesn't play.
			audioSource.enabled = true;
			audioSource.Play();
		}
	}

	public static void stopAudioIfPlaying(AudioSource audioSource)
	{
		if(audioSource.isPlaying)
		{
			audioSource.Stop();
		}
	}
}
