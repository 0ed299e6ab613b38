/*
 * Builds per-chunk collision meshes for a tile map. Build walks each layer that has tiles and
 * collider generation on, and hands each chunk with tiles to BuildForChunk when it is dirty, or
 * every such chunk when forced. That gathers the box or mesh collider shapes of every tile into
 * one chunk-local mesh. When the mesh has at least three triangles, near-equal vertices are welded
 * and pairs of coincident faces dropped, so walls shared by neighbouring tiles vanish. The result
 * replaces the chunk's collider mesh, or the chunk's collider data is destroyed when no vertices
 * remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime.TileMap;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// Collider builder helpers
	/// </summary>
	public static class ColliderBuilder
	{
		/// <summary>
		/// Build the collider mesh
		/// </summary>
		public static void Build(tk2dTileMap tileMap, bool forceBuild)
		{
			bool canSkipLayer = !forceBuild;

			int numLayers = tileMap.Layers.Length;
			for (int layerId = 0; layerId < numLayers; ++layerId) 
			{
				Layer layer = tileMap.Layers[layerId];
				// Entries in tileMap.Layers and tileMap.data.Layers share the same index.
				if (layer.IsEmpty || tileMap.data.Layers[layerId].generateCollider == false)
					continue;

				for (int yChunk = 0; yChunk < layer.numRows; ++yChunk)
				{
					// Chunk offsets are counted in tiles: chunk (2,1) with divX and divY of 32
					// starts at tile (64,32).
					int yOffset = yChunk * layer.divY;
					for (int xChunk = 0; xChunk < layer.numColumns; ++xChunk)
					{
						int xOffset = xChunk * layer.divX;
						
						SpriteChunk chunk = layer.GetChunk(xChunk, yChunk);

						// Without forceBuild, a chunk whose tiles have not changed keeps its
						// existing collider.
						if (canSkipLayer && !chunk.Dirty)
							continue;

						if (chunk.IsEmpty) 
						{
							// nothing to do here
							continue;
						}

						BuildForChunk(tileMap, chunk, xOffset, yOffset);
					}
				}
			}
		}		
		
		/// <summary>
		/// Build the collider mesh for one chunk
		/// </summary>
		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, int baseX, int baseY)
		{
			Vector3[] vertices = new Vector3[0];
			int[] indices = new int[0];
			
			BuildLocalMeshForChunk(tileMap, chunk, baseX, baseY, ref vertices, ref indices);

		    // Optimize
		    // We're only doing this on collider, to leave other (rendermeshes) in tact
		    if (indices.Length > 6)
		    {
		        vertices = WeldVertices(vertices, ref indices);
		        indices = RemoveDuplicateFaces(indices);
		    }

		    if (vertices.Length > 0)
		    {
		        // Always rebuild colldiers
		        if(chunk.colliderMesh != null) {
		            GameObject.DestroyImmediate(chunk.colliderMesh);
		            chunk.colliderMesh = null;
		        }
				
		        // Build actual mesh, and associate it with the collider
		        if (chunk.meshCollider == null)
		        {
		            chunk.meshCollider = chunk.gameObject.GetComponent<MeshCollider>();

		            if (chunk.meshCollider == null)
		            {
		                chunk.meshCollider = chunk.gameObject.AddComponent<MeshCollider>();
		            }
		        }

		        // Create new collider mesh
		        chunk.colliderMesh = tileMap.GetOrCreateMesh();

		        // Assign data
		        chunk.colliderMesh.vertices = vertices;
		        chunk.colliderMesh.triangles = indices;
		        chunk.colliderMesh.RecalculateBounds();

		        // When normal data is serialized, we can be sure it is up to date
		        if (tileMap.serializeRenderData)
		            chunk.colliderMesh.RecalculateNormals();

		        // Assigned after vertices and triangles are set, so the collider takes the
		        // finished mesh.
		        chunk.meshCollider.sharedMesh = chunk.colliderMesh;
		    }
		    else
		    {
		        // No collider vertices, as when every tile lacks a collider shape or is a prefab,
		        // so the chunk's collider data is removed.
		        chunk.DestroyColliderData(tileMap);
		    }
		}
		
		// build a single mesh for this chunk, positioned in local space
		static void BuildLocalMeshForChunk(tk2dTileMap tileMap, SpriteChunk chunk, 
		                                   int baseX, int baseY, 
		                                   ref Vector3[] vertices, ref int[] indices)
		{
			// Vertices are in chunk-local space: tile (x,y) sits at tileSize scaled by its index
			// within the chunk. baseX plays no part in position, and baseY only picks the stagger
			// parity of each row.
			List<Vector3> meshVerts = new List<Vector3>();
			List<int> meshIndices = new List<int>();

			// Cache definitions and sizes
			int numDefinitions = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
			Vector3 tileSize = tileMap.data.tileSize;
			UnityEngine.Object[] tilePrefabs = tileMap.data.tilePrefabs;
			
			// Cache if the layout is actually staggered
			float tileOffsetX = 0, tileOffsetY = 0;
			tileMap.data.GetTileOffset(out tileOffsetX, out tileOffsetY);
			
			int[] spriteIds = chunk.spriteIds;
			for (int y = 0; y < tileMap.partitionSizeY; ++y) 
			{
				// Rows whose absolute index baseY + y is odd shift right by tileOffsetX tiles;
				// with tileOffsetX 0.5, row 3 moves half a tile while row 4 stays put.
				float tileOffset = ((baseY + y) & 1) * tileOffsetX;
				for (int x = 0; x < tileMap.partitionSizeX; ++x)
				{
					// spriteIds is row-major, with partitionSizeX entries per row.
					int spriteId = spriteIds[y * tileMap.partitionSizeX + x];
					Vector3 tilePos = new Vector3(tileSize.x * (x + tileOffset), tileSize.y * (y), 0);

					// Spriteid out of bounds, skip
					if (spriteId < 0 || spriteId >= numDefinitions)
						continue;

					// Skip tiles that are replaced by prefabs
					if (tilePrefabs[spriteId])
						continue;

					tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[spriteId];
					
					int currentCount = meshVerts.Count;
					// A box collider keeps its centre in colliderVertices[0] and its half extents
					// in [1]. Its eight corners get 24 indices, two triangles on each of the
					// min-y, max-y, max-x and min-x sides, with no faces at either z end.
					if (def.colliderType == tk2dSpriteDefinition.ColliderType.Box) {
						Vector3 c0 = def.colliderVertices[0] + tilePos;
						Vector3 e  = def.colliderVertices[1];
						Vector3 nvmin = c0 - e;
						Vector3 nvmax = c0 + e;
						
						meshVerts.Add( new Vector3(nvmin.x, nvmin.y, nvmin.z) );
						meshVerts.Add( new Vector3(nvmin.x, nvmin.y, nvmax.z) );
						meshVerts.Add( new Vector3(nvmax.x, nvmin.y, nvmin.z) );
						meshVerts.Add( new Vector3(nvmax.x, nvmin.y, nvmax.z) );

						meshVerts.Add( new Vector3(nvmin.x, nvmax.y, nvmin.z) );
						meshVerts.Add( new Vector3(nvmin.x, nvmax.y, nvmax.z) );
						meshVerts.Add( new Vector3(nvmax.x, nvmax.y, nvmin.z) );
						meshVerts.Add( new Vector3(nvmax.x, nvmax.y, nvmax.z) );
						
						int[] st = new int[] { 2, 1, 0, 3, 1, 2,
												4, 5, 6, 6, 5, 7,
												6, 7, 3, 6, 3, 2,
												1, 5, 4, 0, 1, 4 };
											
						// Indices are offset by the vertex count before this tile, so they address
						// this tile's own vertices.
						foreach (int i in st)
							meshIndices.Add(currentCount + i);
					}
					else if (def.colliderType == tk2dSpriteDefinition.ColliderType.Mesh) {
						// A mesh collider's own vertices and forward indices are copied, moved to
						// the tile's position.
						foreach (Vector3 v  in def.colliderVertices) {
							Vector3 vt = v + tilePos;
							meshVerts.Add (vt);
						}
						foreach (int i in def.colliderIndicesFwd)
							meshIndices.Add(currentCount + i);
					}
				}
			}
			
			vertices = meshVerts.ToArray();
			indices = meshIndices.ToArray();
		}

		// Orders vertices, treating those closer than a small tolerance as equal
		static int CompareWeldVertices(Vector3 a, Vector3 b)
		{
			// Orders by x, then y, then z, with components within 0.01 counted as equal:
			// (1.005,0,0) and (1,0,0) compare as 0, while (1.02,0,0) sorts after (1,0,0).
			float epsilon = 0.01f;

			float dx = a.x - b.x;
			if (Mathf.Abs(dx) > epsilon)
				return (int)Mathf.Sign(dx);

			float dy = a.y - b.y;
			if (Mathf.Abs(dy) > epsilon)
				return (int)Mathf.Sign(dy);

			float dz = a.z - b.z;
			if (Mathf.Abs(dz) > epsilon)
				return (int)Mathf.Sign(dz);

			return 0;
		}

		// Merges coincident vertices and remaps the indices accordingly
		static Vector3[] WeldVertices(Vector3[] vertices, ref int[] indices)
		{
			// Sorting vertex ids instead of vertices keeps the original positions needed to fill
			// remap. At least one vertex is needed, since the first sorted vertex is read
			// directly.
			int[] sortedVertexIds = new int[vertices.Length];
			for (int i = 0; i < vertices.Length; ++i)
				sortedVertexIds[i] = i;

			Array.Sort<int>(sortedVertexIds, (a, b) => CompareWeldVertices(vertices[a], vertices[b]));

			List<Vector3> weldedVerts = new List<Vector3>();
			int[] remap = new int[vertices.Length];

			Vector3 current = vertices[sortedVertexIds[0]];
			weldedVerts.Add(current);
			remap[sortedVertexIds[0]] = weldedVerts.Count - 1;

			for (int i = 1; i < sortedVertexIds.Length; ++i)
			{
				Vector3 v = vertices[sortedVertexIds[i]];
				// Each vertex is compared with the first vertex of the current run, not the
				// previous one, so a run only grows while within tolerance of its start. Vertices
				// (0,0,0), (1,0,0), (0.005,0,0) give two welded vertices and remap 0, 1, 0.
				if (CompareWeldVertices(v, current) != 0)
				{
					current = v;
					weldedVerts.Add(current);
				}
				remap[sortedVertexIds[i]] = weldedVerts.Count - 1;
			}

			// Indices are rewritten in place through the ref parameter, so the caller's array now
			// addresses the welded vertex array.
			for (int i = 0; i < indices.Length; ++i)
				indices[i] = remap[indices[i]];

			return weldedVerts.ToArray();
		}

		/// <summary>
		/// Compares the three indices of two faces in order and returns the first difference;
		/// callers pass indices already sorted within each face.
		/// </summary>
		static int CompareDuplicateFaces(int[] indices, int face0index, int face1index)
		{
			for (int i = 0; i < 3; ++i)
			{
				int diff = indices[face0index + i] - indices[face1index + i];
				if (diff != 0)
					return diff;
			}
			return 0;
		}

		// Removes both faces of every pair of faces sharing the same vertices
		static int[] RemoveDuplicateFaces(int[] indices)
		{
			// Vertex ids of each face in ascending order, so winding doesn't matter
			int[] sortedFaceIndices = new int[indices.Length];
			// Sorting a copy of each face's indices makes (2,1,0) and (0,1,2) equal, while the
			// output still takes the original winding from indices.
			for (int i = 0; i < indices.Length; i += 3)
			{
				int[] face = new int[] { indices[i], indices[i + 1], indices[i + 2] };
				Array.Sort<int>(face);
				sortedFaceIndices[i] = face[0];
				sortedFaceIndices[i + 1] = face[1];
				sortedFaceIndices[i + 2] = face[2];
			}

			int[] faceStarts = new int[indices.Length / 3];
			for (int i = 0; i < indices.Length; i += 3)
				faceStarts[i / 3] = i;

			// Face start offsets are sorted by their sorted triples, so equal faces end up next to
			// each other.
			Array.Sort<int>(faceStarts, (a, b) => CompareDuplicateFaces(sortedFaceIndices, a, b));

			List<int> result = new List<int>();
			for (int i = 0; i < faceStarts.Length; ++i)
			{
				// A face equal to the next one is dropped together with it, since ++i plus the
				// loop step skips both. With three equal faces, the first two go and the third
				// stays.
				if (i != faceStarts.Length - 1 && CompareDuplicateFaces(sortedFaceIndices, faceStarts[i], faceStarts[i + 1]) == 0)
				{
					++i;
				}
				else
				{
					for (int j = 0; j < 3; ++j)
						result.Add(indices[faceStarts[i] + j]);
				}
			}

			return result.ToArray();
		}
	}
}
