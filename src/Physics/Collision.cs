/*
 * Declares the three collision resolve modes as a plain enum.
 */
namespace LazerValkyriez.Physics
{
	public enum CollisionResolveMode
	{
		/// <summary>
		/// Both is zero, so an unassigned mode defaults to Both.
		/// </summary>
		Both, OnlyA, OnlyB
	}
}
