// Replacement for the engine's standard-assets mesh combiner: joins submeshes of several meshes
// into one mesh, each moved by its instance's transform.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance c in combines)
		{
			if (c.mesh == null) continue;
			int offset = vertices.Count;
			foreach (Vector3 v in c.mesh.vertices) vertices.Add(c.transform.MultiplyPoint3x4(v));
			foreach (int i in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(i + offset);
		}
		Mesh combined = new Mesh();
		combined.name = "Combined Mesh";
		combined.vertices = vertices.ToArray();
		combined.SetTriangles(triangles.ToArray(), 0);
		return combined;
	}
}
