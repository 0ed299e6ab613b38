/*
 * Builds a two-layer tile map in code and prints, chunk by chunk, what tk2d's render and collider
 * builders make of it. Baldosa makes the sprite definitions, Nuevo wraps them in an empty map
 * whose chunks already have game objects, and Crea fills in tiles, a prefab, layer names and
 * colours. Ejecuta runs RenderMeshBuilder before ColliderBuilder and then reads back each chunk's
 * mesh and colliderMesh.
 */
using System;
using System.Linq;
using UnityEngine;
using tk2dRuntime.TileMap;

// Demo: a small tk2d tile map built in code, its render and collider meshes printed per chunk.
public static class Mapa
{
	// A unit quad centred on its tile, with a box collider or a one-triangle mesh collider.
	public static tk2dSpriteDefinition Baldosa(int material, tk2dSpriteDefinition.ColliderType colisor)
	{
		// Corners are numbered 0 bottom-left, 1 bottom-right, 2 top-left and 3 top-right, so
		// triangles 0-2-1 and 2-3-1 split the quad along the diagonal from corner 1 to corner 2.
		var d = new tk2dSpriteDefinition
		{
			positions = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) },
			uvs = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			indices = new[] { 0, 2, 1, 2, 3, 1 }, materialId = material, colliderType = colisor };
		// The two box vertices, (0,0,0) and (0.5,0.5,0.5), are read as a centre and a half-size,
		// so the box spans the same unit square as the quad.
		if (colisor == tk2dSpriteDefinition.ColliderType.Box)
			d.colliderVertices = new[] { new Vector3(0, 0, 0), new Vector3(0.5f, 0.5f, 0.5f) };
		else if (colisor == tk2dSpriteDefinition.ColliderType.Mesh)
		{
			// The mesh collider is only the bottom-left triangle of the quad, so this sprite's
			// collider output differs from its render output.
			d.colliderVertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
			d.colliderIndicesFwd = new[] { 0, 2, 1 };
		}
		return d;
	}

	// An empty map of square chunks, each chunk with its own game object and MeshFilter.
	public static tk2dTileMap Nuevo(int ancho, int alto, int particion, int capas, tk2dSpriteDefinition[] sprites, params string[] materiales)
	{
		var mapa = new tk2dTileMap
		{
			partitionSizeX = particion, partitionSizeY = particion, Layers = new Layer[capas],
			data = new tk2dTileMapData { tileSize = new Vector3(1, 1, 0), tilePrefabs = new UnityEngine.Object[sprites.Length], Layers = new LayerInfo[capas] },
			SpriteCollectionInst = new tk2dSpriteCollectionData { spriteDefinitions = sprites, materials = materiales.Select(n => new Material { name = n }).ToArray() },
			ColorChannel = new ColorChannel(ancho, alto, particion, particion) };
		for (int i = 0; i < capas; ++i)
		{
			mapa.data.Layers[i] = new LayerInfo { name = "Capa" + i };
			Layer capa = mapa.Layers[i] = new Layer(i, ancho, alto, particion, particion);
			for (int y = 0; y < capa.numRows; ++y)
				for (int x = 0; x < capa.numColumns; ++x)
					(capa.GetChunk(x, y).gameObject = new GameObject($"Capa{i} trozo {x},{y}")).AddComponent<MeshFilter>();
		}
		return mapa;
	}

	// 4x2 tiles in 2x2 chunks. Sprites: 0 box (Ladrillo), 1 mesh collider (Cesped), 2 box replaced by a prefab.
	public static tk2dTileMap Crea()
	{
		var B = tk2dSpriteDefinition.ColliderType.Box;
		var mapa = Nuevo(4, 2, 2, 2, new[] { Baldosa(0, B), Baldosa(1, tk2dSpriteDefinition.ColliderType.Mesh), Baldosa(0, B) }, "Ladrillo", "Cesped");
		mapa.data.tilePrefabs[2] = new GameObject("Canasta");
		mapa.data.Layers[0].name = "Suelo";
		mapa.data.Layers[1].name = "Adorno";
		mapa.data.Layers[1].generateCollider = false;
		// Both arrays are indexed [y, x], so row 0 of suelo is y = 0 with sprites 0, 0, 2, 1 from
		// x = 0 to 3; the -1 cells are left without a tile.
		int[,] suelo = { { 0, 0, 2, 1 }, { 1, -1, -1, 0 } }, adorno = { { -1, -1, -1, -1 }, { -1, 1, 1, -1 } };
		for (int y = 0; y < 2; ++y)
			for (int x = 0; x < 4; ++x)
			{
				mapa.Layers[0].SetTile(x, y, suelo[y, x]);
				mapa.Layers[1].SetTile(x, y, adorno[y, x]);
			}
		// Tile indices run 0..3 and 0..1, so (4, 2) is one past the last tile on both axes, the
		// far corner of the grid.
		mapa.ColorChannel.SetColor(1, 1, new Color(1, 0, 0, 1));
		mapa.ColorChannel.SetColor(4, 2, new Color(0, 0, 1, 1));
		return mapa;
	}

	public static void Ejecuta()
	{
		tk2dTileMap mapa = Crea();
		RenderMeshBuilder.Build(mapa, false, true);
		ColliderBuilder.Build(mapa, true);
		for (int i = 0; i < mapa.Layers.Length; ++i)
		{
			Layer capa = mapa.Layers[i];
			for (int y = 0; y < capa.numRows; ++y)
				for (int x = 0; x < capa.numColumns; ++x)
				{
					SpriteChunk t = capa.GetChunk(x, y);
					Console.WriteLine($"{mapa.data.Layers[i].name}, trozo {x},{y}:");
					if (t.mesh == null) { Console.WriteLine("  vacío"); continue; }
					Console.WriteLine("  vértices: " + Lista(t.mesh.vertices));
					for (int s = 0; s < t.mesh.subMeshCount; ++s)
						Console.WriteLine($"  submalla {s} ({t.gameObject.renderer.materials[s].name}): {string.Join(" ", t.mesh.GetTriangles(s))}");
					if (t.colliderMesh == null) { Console.WriteLine("  sin colisor"); continue; }
					Console.WriteLine("  colisor, vértices: " + Lista(t.colliderMesh.vertices));
					Console.WriteLine("  colisor, triángulos: " + string.Join(" ", t.colliderMesh.triangles));
				}
		}
	}

	static string Lista(Vector3[] v)
	{
		// Invariant formatting with up to two decimals, e.g. (-0.5,0.5,0), independent of the
		// culture that Main sets.
		return string.Join(" ", v.Select(p => FormattableString.Invariant($"({p.x:0.##},{p.y:0.##},{p.z:0.##})")));
	}
}
