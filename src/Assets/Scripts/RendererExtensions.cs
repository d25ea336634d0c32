/*
 * Extension method reporting whether a renderer's bounding box intersects a camera's view frustum.
 */
using UnityEngine;

public static class RendererExtensions 
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(frustumPlanes, renderer.bounds);
	}
}
