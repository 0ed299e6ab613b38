// Stand-in for 2D Toolkit's tile map types: only what the scripts (and the demo) call.
using System;
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMap
{
	public Layer[] Layers;
	public tk2dTileMapData data;
	public tk2dSpriteCollectionData SpriteCollectionInst;
	public int partitionSizeX = 32, partitionSizeY = 32;
	public ColorChannel ColorChannel;
	public bool serializeRenderData;

	public Mesh GetOrCreateMesh() { return new Mesh(); }
	public void TouchMesh(Mesh mesh) { }
}

public class tk2dTileMapData
{
	public enum SortMethod { BottomLeft }

	public Vector3 tileSize = new Vector3(1, 1, 1);
	public UnityEngine.Object[] tilePrefabs = new UnityEngine.Object[0];
	public LayerInfo[] Layers = new LayerInfo[0];
	public SortMethod sortMethod = SortMethod.BottomLeft;
	public int NumLayers { get { return Layers.Length; } }

	// A plain rectangular layout: no row is shifted
	public void GetTileOffset(out float x, out float y)
	{
		x = 0;
		y = 0;
	}
}

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = new Material[0];
}

public class tk2dSpriteDefinition
{
	public enum ColliderType { Unset, Box, Mesh }

	public Vector3[] positions;
	public Vector2[] uvs;
	public int[] indices;
	public int materialId;
	// [0] is the centre of the untrimmed bounds, [1] their size.
	public Vector3[] untrimmedBoundsData = { new Vector3(0, 0, 0), new Vector3(0, 0, 0) };
	public ColliderType colliderType = ColliderType.Unset;
	// Box: [0] centre, [1] half extents. Mesh: the collider's vertices.
	public Vector3[] colliderVertices;
	public int[] colliderIndicesFwd;
}

namespace tk2dRuntime.TileMap
{
	public class SpriteChunk
	{
		public bool Dirty;
		public int[] spriteIds;
		public Mesh mesh, colliderMesh;
		public MeshCollider meshCollider;
		public GameObject gameObject;

		public SpriteChunk(int sizeX, int sizeY)
		{
			spriteIds = new int[sizeX * sizeY];
			for (int i = 0; i < spriteIds.Length; ++i) spriteIds[i] = -1;
		}
		public bool IsEmpty { get { return Array.TrueForAll(spriteIds, id => id < 0); } }

		public void DestroyColliderData(tk2dTileMap tileMap)
		{
			if (colliderMesh != null) UnityEngine.Object.DestroyImmediate(colliderMesh);
			if (meshCollider != null) UnityEngine.Object.DestroyImmediate(meshCollider);
			colliderMesh = null; meshCollider = null;
		}
	}

	public class Layer
	{
		public int hash, width, height, divX, divY, numColumns, numRows;
		SpriteChunk[] chunks;

		public Layer(int hash, int width, int height, int divX, int divY)
		{
			this.hash = hash; this.width = width; this.height = height; this.divX = divX; this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new SpriteChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; ++i) chunks[i] = new SpriteChunk(divX, divY);
		}
		public bool IsEmpty { get { return Array.TrueForAll(chunks, c => c.IsEmpty); } }
		public SpriteChunk GetChunk(int x, int y) { return chunks[y * numColumns + x]; }

		public void SetTile(int x, int y, int tile)
		{
			SpriteChunk chunk = GetChunk(x / divX, y / divY);
			chunk.spriteIds[(y % divY) * divX + x % divX] = tile;
			chunk.Dirty = true;
		}
	}

	public class ColorChunk
	{
		public Color32[] colors = new Color32[0];
		public bool Dirty;
	}

	// Colours sit on tile corners: a chunk of divX * divY tiles holds (divX + 1) * (divY + 1),
	// so corners on a chunk border are stored in both chunks.
	public class ColorChannel
	{
		public Color clearColor = Color.white;
		int divX, divY, numColumns, numRows;
		ColorChunk[] chunks;

		public ColorChannel(int width, int height, int divX, int divY)
		{
			this.divX = divX; this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new ColorChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; ++i) chunks[i] = new ColorChunk();
		}
		public bool IsEmpty { get { return Array.TrueForAll(chunks, c => c.colors.Length == 0); } }
		public ColorChunk GetChunk(int x, int y)
		{
			return (x < 0 || y < 0 || x >= numColumns || y >= numRows) ? null : chunks[y * numColumns + x];
		}

		public void SetColor(int x, int y, Color color)
		{
			for (int cy = 0; cy < numRows; ++cy)
				for (int cx = 0; cx < numColumns; ++cx)
				{
					int lx = x - cx * divX, ly = y - cy * divY;
					if (lx < 0 || ly < 0 || lx > divX || ly > divY) continue;
					ColorChunk chunk = chunks[cy * numColumns + cx];
					if (chunk.colors.Length == 0)
					{
						chunk.colors = new Color32[(divX + 1) * (divY + 1)];
						Array.Fill(chunk.colors, (Color32)clearColor);
					}
					chunk.colors[ly * (divX + 1) + lx] = color;
					chunk.Dirty = true;
				}
		}
	}

	public static class BuilderUtil
	{
		// The only sort method: rows from the bottom, tiles from the left
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int sizeX, int sizeY,
			out int xStart, out int xEnd, out int xDir, out int yStart, out int yEnd, out int yDir)
		{
			xStart = 0; xEnd = sizeX; xDir = 1;
			yStart = 0; yEnd = sizeY; yDir = 1;
		}
	}
}
