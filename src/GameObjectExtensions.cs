using UnityEngine;

/// <summary>
/// Extension methods to extend core Unity GameObject functionality.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Returns whether the <see cref="GameObject"/> is active in the scene, inclusive of any inactive 
	/// parent <see cref="Transform"/> in the scene graph.
	/// 
	/// This method is shorthand for:
	///		gameObject.activeInHierarchy
	/// </summary>
	/// <param name="target">Game object to retrieve value for.</param>
	/// <returns>True if this GameObject is active in the scene.</returns>
	public static bool GetActive(this GameObject target)
	{
		// This is false if this object or any of its ancestors is inactive, even when its own
		// active flag is on.
		return target.activeInHierarchy;
	}
}
