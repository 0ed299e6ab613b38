/*
 * Builds the visible meshes of a tile map chunk by chunk. Build picks the chunks whose tiles or
 * colors changed, or all of them when forced, clears their old mesh, and calls BuildForChunk
 * unless the layer skips mesh generation at run time. BuildForChunk walks the chunk's tiles in the
 * order set by the map's sort method, appends each sprite's vertices, uvs and colors, and files
 * its triangles into one index list per collection material. Only materials that received
 * triangles become submeshes, and the renderer's material array is built in that same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
    public static class RenderMeshBuilder
    {
        /// <summary>
        /// Build for chunk
        /// </summary>
        public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Color> colors = new List<Color>();
            List<Vector2> uvs = new List<Vector2>();

            int[] spriteIds = chunk.spriteIds;

            // Cache definitions and sizes

            Vector3 tileSize = tileMap.data.tileSize;

            int numDefinitions = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
            UnityEngine.Object[] tilePrefabs = tileMap.data.tilePrefabs;
            // Used for every vertex when per-tile colors are off: the color channel's clearColor,
            // or white.
            Color32 layerColor = (useColor && tileMap.ColorChannel != null) ? tileMap.ColorChannel.clearColor : Color.white;

            // If there is no color information, we can safely reinitialize the parameter
            // So we keep the rest of the algorithm sane
            if (colorChunk == null || colorChunk.colors.Length == 0)
                useColor = false;

            // Loop bounds and steps come from the sort method, so vertex and triangle order in the
            // mesh follows it. The loops test with != so either direction works.
            int xStart, xEnd, xDir; int yStart, yEnd, yDir;
            BuilderUtil.GetLoopOrder(
				tileMap.data.sortMethod,
				tileMap.partitionSizeX, tileMap.partitionSizeY,
                out xStart, out xEnd, out xDir, out yStart, out yEnd, out yDir);

            // Cache if the layout is actually staggered
            float tileOffsetX = 0, tileOffsetY = 0;
			tileMap.data.GetTileOffset(out tileOffsetX, out tileOffsetY);

            // One index list per material of the sprite collection; def.materialId selects the
            // list.
            List<int>[] subMeshIndices = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
            for (int i = 0; i < subMeshIndices.Length; ++i)
                subMeshIndices[i] = new List<int>();
            
            // Colors sit on tile corners, so each row of the color chunk has one more entry than
            // there are tiles. With partitionSizeX 32, tile (x,y) reads entries y*33+x and
            // y*33+x+1, and the same two in row y+1.
            int colorStride = tileMap.partitionSizeX + 1;
            for (int y = yStart; y != yEnd; y += yDir) 
            {
				// Same odd-row stagger as for colliders: rows where baseY + y is odd shift by
				// tileOffsetX tiles.
				float tileOffset = ((baseY + y) & 1) * tileOffsetX;
                for (int x = xStart; x != xEnd; x += xDir)
                {
                    int spriteId = spriteIds[y * tileMap.partitionSizeX + x];
                    Vector3 tilePos = new Vector3(tileSize.x * (x + tileOffset), tileSize.y * (y), 0);

                    // Spriteid out of bounds, skip
                    if (spriteId < 0 || spriteId >= numDefinitions)
                        continue;

                    // skip
                    if (skipPrefabs && tilePrefabs[spriteId])
                        continue;

                    // Build vertex buffer
                    tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[spriteId];

                    int currentVertCount = vertices.Count;
                    for (int i = 0; i < def.positions.Length; ++i)
                    {
                        if (useColor)
                        {
                            Color c00 = colorChunk.colors[y * colorStride + x];
                            Color c01 = colorChunk.colors[y * colorStride + x + 1];
                            Color c10 = colorChunk.colors[(y + 1) * colorStride + x];
                            Color c11 = colorChunk.colors[(y + 1) * colorStride + x + 1];

                            // Each vertex color is a bilinear blend of the tile's four corner
                            // colors, weighted by the vertex position measured from
                            // untrimmedBoundsData[0]. A vertex at that point gives ratios of 0.5
                            // and 0.5, the average of all four corners. The ratios are clamped, so
                            // vertices outside the tile take the edge colors.
                            Vector3 vert = def.positions[i] - def.untrimmedBoundsData[0]; // adjust for left-bottom boundsdatacenter
                            Vector3 u = (vert + tileMap.data.tileSize * 0.5f); // disregard side adjustments/anchors
                            float uRatio = Mathf.Clamp01(u.x / tileMap.data.tileSize.x);
                            float vRatio = Mathf.Clamp01(u.y / tileMap.data.tileSize.y);
                            Color c = Color.Lerp(Color.Lerp(c00, c01, uRatio), Color.Lerp(c10, c11, uRatio), vRatio);
                            colors.Add(c);
                        }
                        else
                        {
                            colors.Add(layerColor);
                        }

                        // Position, uv and color are appended in the same step, so all three lists
                        // stay the same length.
                        vertices.Add(tilePos + def.positions[i]);
                        uvs.Add(def.uvs[i]);
                    }

                    // Build index buffer
                    List<int> destSubMeshIndices = subMeshIndices[def.materialId];
                    // Sprite indices are offset by the vertex count before this tile, so they
                    // point at this tile's vertices.
                    for (int i = 0; i < def.indices.Length; ++i)
                        destSubMeshIndices.Add(currentVertCount + def.indices[i]);
                }
            }

            // Build actual meshdata
            if (chunk.mesh == null)            
                chunk.mesh = tileMap.GetOrCreateMesh();

            // Build clears the mesh first, so no old triangles point past the new vertex count.
            chunk.mesh.vertices = vertices.ToArray();
            chunk.mesh.uv = uvs.ToArray();
            chunk.mesh.colors = colors.ToArray();

            // Set submesh data
            List<Material> meshMaterials = new List<Material>();

            int idx = 0;
            int actualSubMeshCount = 0;
            // Counts materials that got triangles; materials with none are left out of both the
            // renderer and the mesh.
            foreach (List<int> listIndices in subMeshIndices)
            {
                if (listIndices.Count > 0)
                {
                    meshMaterials.Add(tileMap.SpriteCollectionInst.materials[idx]);
                    ++actualSubMeshCount;                    
                }
                ++idx;
            }            

            // With no triangles at all, subMeshCount and the renderer's materials are left as they
            // were.
            if (actualSubMeshCount > 0)
            {
                chunk.mesh.subMeshCount = actualSubMeshCount;
                chunk.gameObject.renderer.materials = meshMaterials.ToArray();

                int actualIdx = 0;
                foreach (var listIndices in subMeshIndices)
                {
                    if (listIndices.Count > 0)
                    {
                        // actualIdx advances only for non-empty lists, so submesh i matches
                        // meshMaterials[i].
                        chunk.mesh.SetTriangles(listIndices.ToArray(), actualIdx);
                        actualIdx++;
                    }
                }
            }

            chunk.mesh.RecalculateBounds();

            // When normal data is serialized, we can be sure it is up to date
            if (tileMap.serializeRenderData)
                chunk.mesh.RecalculateNormals();

            // Assign mesh to MeshFilter
            MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();			
			// The chunk object must already carry a MeshFilter; otherwise GetComponent returns
			// null and this assignment throws.
			meshFilter.sharedMesh = chunk.mesh;
        }
        
        /// <summary>
        /// Build mesh from the contained tile map data
        /// </summary>
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
        {
			// Outside edit mode, tiles replaced by prefabs are skipped, so only edit mode draws
			// them in the mesh.
			bool skipPrefabs = editMode ? false : true;
			bool canSkipLayer = !forceBuild;

            int numLayers = tileMap.data.NumLayers;
            for (int layerIdx = 0; layerIdx < numLayers; ++layerIdx)
            {
                // For all sublayers...
                Layer layer = tileMap.Layers[layerIdx];
                if (layer.IsEmpty)
                    continue;

                LayerInfo layerInfo = tileMap.data.Layers[layerIdx];
                // Per-tile colors need both a non-empty color channel and the layer's useColor
                // flag.
                bool useLayerColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layerIdx].useColor;

                for (int yChunk = 0; yChunk < layer.numRows; ++yChunk)
                {
                    int yOffset = yChunk * layer.divY;
                    for (int xChunk = 0; xChunk < layer.numColumns; ++xChunk)
                    {
                        int xOffset = xChunk * layer.divX;

                        // Generate geometry
                        SpriteChunk chunk = layer.GetChunk(xChunk, yChunk);

                        ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(xChunk, yChunk);
                        // Color and sprite chunks share coordinates, and a chunk is rebuilt when
                        // either one changed.
                        bool colorDirty = colorChunk != null && colorChunk.Dirty;

                        if (canSkipLayer && !colorDirty && !chunk.Dirty)
                            continue;

                        // Clearing before the empty check means a chunk whose tiles were all
                        // removed ends with an empty mesh instead of its old geometry.
                        if (chunk.mesh != null) {
                            chunk.mesh.Clear();
                        }

                        if (chunk.IsEmpty)
                        {
                            // nothing to do here
                            continue;
                        }

						// skipMeshGeneration applies only at run time; in edit mode the mesh is
						// always built.
						if (editMode || (!editMode && !layerInfo.skipMeshGeneration)) {
                        	BuildForChunk(tileMap, chunk, colorChunk, useLayerColor, skipPrefabs, xOffset, yOffset);
						}

                        if (chunk.mesh != null) {						
							tileMap.TouchMesh(chunk.mesh);
						}
                    }
                }
            }
        }
    }
}
