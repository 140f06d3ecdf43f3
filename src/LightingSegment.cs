using UnityEngine;

/// <summary>
/// Direction helpers in degrees, counted from +x towards +y as Mathf.Atan2 gives them, so
/// SetAngle(dir, GetAngle(dir)) returns dir.
/// </summary>
public static class LightingSegment
{
	public static float GetAngle(Vector3 dir)
	{
		return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Keeps the length of dir in the plane and turns it to the absolute angle.
	/// </summary>
	public static Vector3 SetAngle(Vector3 dir, float angle)
	{
		float length = ((Vector2)dir).magnitude;
		float rad = angle * Mathf.PI / 180;
		return new Vector3(Mathf.Cos(rad) * length, Mathf.Sin(rad) * length, 0);
	}
}
