// Stand-in for Unity's Mesh, MeshFilter, MeshCollider and Material: only what the scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		// Reading gives every submesh's indices in order; setting leaves a single submesh.
		public int[] triangles
		{
			get { return subMeshes.SelectMany(t => t).ToArray(); }
			set { subMeshes = new List<int[]> { value ?? new int[0] }; }
		}
		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set
			{
				while (subMeshes.Count > value) subMeshes.RemoveAt(subMeshes.Count - 1);
				while (subMeshes.Count < value) subMeshes.Add(new int[0]);
			}
		}
		public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = triangles ?? new int[0]; }
		public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear()
		{
			vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0];
			for (int i = 0; i < subMeshes.Count; ++i) subMeshes[i] = new int[0];
		}
	}

	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class MeshCollider : Component { public Mesh sharedMesh; }
	public class Material : Object { }
}
