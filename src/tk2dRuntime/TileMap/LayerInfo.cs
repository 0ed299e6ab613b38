using System;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// Layer info
	/// </summary>
	[Serializable]
	public class LayerInfo
	{
		public string name;
		public int hash;
		public bool useColor = true;
		/// <summary>
		/// Read by ColliderBuilder.Build; false skips collider generation for the whole layer.
		/// </summary>
		public bool generateCollider = true;
		
		// Unity layer for colliders in this layer
		public int unityLayer = 0;
	
		// Layer depth
		public float z = 0.1f;
		
		// Skip mesh from being generated
		public bool skipMeshGeneration = false;
	}
}
