/*
 * Builds small tile maps and checks the render meshes and collider meshes that RenderMeshBuilder
 * and ColliderBuilder put on each chunk. Mapa.Crea gives a shared two-layer map, and Mapa.Nuevo
 * with Mapa.Baldosa sprite definitions builds one-off maps for a single rule. Each test calls
 * SetTile, sometimes ColorChannel.SetColor, then Build, then reads the chunk through
 * Layers[layer].GetChunk(x, y). Triangle counts are checked as index counts, three per triangle.
 */
using System.Linq;
using UnityEngine;
using tk2dRuntime.TileMap;
using Xunit;

public class MapaTests
{
	/// <summary>
	/// Compares only red, green and blue, to two decimal places; alpha is never checked.
	/// </summary>
	static void Igual(float r, float g, float b, Color c)
	{
		Assert.Equal(r, c.r, 2); Assert.Equal(g, c.g, 2); Assert.Equal(b, c.b, 2);
	}

	[Fact]
	public void RenderMeshBuilder_HaceUnaMallaPorTrozo()
	{
		tk2dTileMap mapa = Mapa.Crea();
		// With skipMeshGeneration set on layer 1, a build whose second argument is false leaves
		// that layer's chunk without a mesh. The later rebuild with true gives it four vertices
		// and gives chunk (1, 0) twelve vertices instead of eight.
		mapa.data.Layers[1].skipMeshGeneration = true;
		RenderMeshBuilder.Build(mapa, false, true);
		Mesh m = mapa.Layers[0].GetChunk(0, 0).mesh;
		Assert.Same(m, mapa.Layers[0].GetChunk(0, 0).gameObject.GetComponent<MeshFilter>().sharedMesh);
		// Twelve vertices are three four-vertex tile quads: the first two share submesh 0 and the
		// third is submesh 1. Each quad is the triangles (0, 2, 1) and (2, 3, 1), offset by the
		// quad's first vertex.
		Assert.Equal(12, m.vertices.Length);
		Assert.Equal(0.5f, m.vertices[4].x);
		Assert.Equal(2, m.subMeshCount);
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, m.GetTriangles(0));
		Assert.Equal(new[] { 8, 10, 9, 10, 11, 9 }, m.GetTriangles(1));
		Assert.Equal(new[] { "Ladrillo", "Cesped" }, mapa.Layers[0].GetChunk(0, 0).gameObject.renderer.materials.Select(x => x.name));
		Igual(1, 1, 1, m.colors[0]);
		Igual(1, 0, 0, m.colors[3]);
		Assert.Equal(8, mapa.Layers[0].GetChunk(1, 0).mesh.vertices.Length);
		Assert.Null(mapa.Layers[1].GetChunk(0, 0).mesh);
		RenderMeshBuilder.Build(mapa, true, true);
		Assert.Equal(12, mapa.Layers[0].GetChunk(1, 0).mesh.vertices.Length);
		Assert.Equal(4, mapa.Layers[1].GetChunk(0, 0).mesh.vertices.Length);
	}

	[Fact]
	public void ColliderBuilder_HaceUnColisorPorTrozo()
	{
		tk2dTileMap mapa = Mapa.Crea();
		ColliderBuilder.Build(mapa, true);
		SpriteChunk a = mapa.Layers[0].GetChunk(0, 0), b = mapa.Layers[0].GetChunk(1, 0);
		Assert.Same(a.colliderMesh, a.meshCollider.sharedMesh);
		Assert.Equal(15, a.colliderMesh.vertices.Length);
		Assert.Equal(13 * 3, a.colliderMesh.triangles.Length);
		Assert.Equal(11, b.colliderMesh.vertices.Length);
		Assert.Equal(9 * 3, b.colliderMesh.triangles.Length);
		Assert.Contains(b.colliderMesh.vertices, v => v.x == 1.5f && v.y == -0.5f && v.z == 0);
		Assert.Null(mapa.Layers[1].GetChunk(0, 0).colliderMesh);
	}

	[Fact]
	public void ColliderBuilder_SueldaVerticesAMenosDe001()
	{
		var d = Mapa.Baldosa(0, tk2dSpriteDefinition.ColliderType.Mesh);
		// The right edge is uneven. With the second tile one unit to the right, its left corners
		// are 0.004 and 0.02 from these, so only the bottom pair welds. The 8 vertices drop to 7,
		// and every index stays in 0..6.
		d.colliderVertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.504f, -0.5f, 0), new Vector3(0.52f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		d.colliderIndicesFwd = new[] { 0, 2, 1, 0, 3, 2 };
		tk2dTileMap mapa = Mapa.Nuevo(2, 1, 2, 1, new[] { d }, "A");
		mapa.Layers[0].SetTile(0, 0, 0); mapa.Layers[0].SetTile(1, 0, 0);
		ColliderBuilder.Build(mapa, true);
		Mesh m = mapa.Layers[0].GetChunk(0, 0).colliderMesh;
		Assert.Equal(7, m.vertices.Length);
		Assert.Equal(12, m.triangles.Length);
		Assert.All(m.triangles, i => Assert.InRange(i, 0, 6));
	}

	[Fact]
	public void ColliderBuilder_QuitaLasCarasEntreCajasVecinas()
	{
		// Two side-by-side boxes give 12 vertices and 12 triangles once the faces where they touch
		// are removed. The loop fails if any triangle lies wholly in the plane x = 0.5 between
		// them.
		tk2dTileMap mapa = Mapa.Nuevo(2, 1, 2, 1, new[] { Mapa.Baldosa(0, tk2dSpriteDefinition.ColliderType.Box) }, "A");
		mapa.Layers[0].SetTile(0, 0, 0); mapa.Layers[0].SetTile(1, 0, 0);
		ColliderBuilder.Build(mapa, true);
		Mesh m = mapa.Layers[0].GetChunk(0, 0).colliderMesh;
		Assert.Equal(12, m.vertices.Length);
		Assert.Equal(12 * 3, m.triangles.Length);
		for (int i = 0; i < m.triangles.Length; i += 3)
			Assert.False(Enumerable.Range(i, 3).All(j => m.vertices[m.triangles[j]].x == 0.5f));
	}

	[Fact]
	public void RenderMeshBuilder_SoloSubmallasDeMaterialesUsados()
	{
		var L = tk2dSpriteDefinition.ColliderType.Unset;
		// Sprite 0 uses material A and sprite 1 uses C, placed in the opposite tile order. So
		// submesh 0 (A) holds the second tile's vertices 4..7 and submesh 1 (C) the first tile's
		// 0..3. No tile uses B, so it gets no submesh.
		tk2dTileMap mapa = Mapa.Nuevo(2, 1, 2, 1, new[] { Mapa.Baldosa(0, L), Mapa.Baldosa(2, L) }, "A", "B", "C");
		mapa.Layers[0].SetTile(0, 0, 1); mapa.Layers[0].SetTile(1, 0, 0);
		RenderMeshBuilder.Build(mapa, false, true);
		SpriteChunk t = mapa.Layers[0].GetChunk(0, 0);
		Assert.Equal(2, t.mesh.subMeshCount);
		Assert.Equal(new[] { "A", "C" }, t.gameObject.renderer.materials.Select(x => x.name));
		Assert.Equal(new[] { 4, 6, 5, 6, 7, 5 }, t.mesh.GetTriangles(0));
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1 }, t.mesh.GetTriangles(1));
	}

	[Fact]
	public void RenderMeshBuilder_MezclaLasCuatroEsquinas()
	{
		var d = Mapa.Baldosa(0, tk2dSpriteDefinition.ColliderType.Unset);
		// Positions are read against untrimmed bounds centred at (0.2, 0) with size 1, so x runs
		// -0.3..0.7 and y -0.5..0.5. Each vertex color mixes the four corner colors by where the
		// vertex falls.
		d.positions = new[] { new Vector3(-0.3f, -0.5f, 0), new Vector3(0.7f, 0.5f, 0), new Vector3(0.2f, 0, 0), new Vector3(0.45f, -0.5f, 0), new Vector3(1.2f, 1.5f, 0) };
		d.uvs = new Vector2[5];
		d.untrimmedBoundsData = new[] { new Vector3(0.2f, 0, 0), new Vector3(1, 1, 0) };
		tk2dTileMap mapa = Mapa.Nuevo(1, 1, 1, 1, new[] { d }, "A");
		mapa.Layers[0].SetTile(0, 0, 0);
		mapa.ColorChannel.SetColor(0, 0, new Color(1, 0, 0, 1));
		mapa.ColorChannel.SetColor(1, 0, new Color(0, 1, 0, 1));
		mapa.ColorChannel.SetColor(0, 1, new Color(0, 0, 1, 1));
		RenderMeshBuilder.Build(mapa, false, true);
		Color[] c = mapa.Layers[0].GetChunk(0, 0).mesh.colors;
		// Vertex 0 is bottom-left (red). Vertex 1 is top-right, whose cell has no color and reads
		// white. Vertex 2 at the centre averages red, green, blue and white to 0.5 each. Vertex 3,
		// three quarters along the bottom, is 0.25 red plus 0.75 green. Vertex 4 lies outside the
		// bounds and clamps to white.
		Igual(1, 0, 0, c[0]);
		Igual(1, 1, 1, c[1]);
		Igual(0.5f, 0.5f, 0.5f, c[2]);
		Igual(0.25f, 0.75f, 0, c[3]);
		Igual(1, 1, 1, c[4]);
	}
}
