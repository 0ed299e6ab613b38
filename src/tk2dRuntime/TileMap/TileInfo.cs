using System;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// Tile info
	/// </summary>
	[Serializable]
	public class TileInfo
	{
		/// <summary>
		/// Fields start at zero or a non-null string, so an unset tile holds defaults.
		/// </summary>
		public int intVal = 0;
		public float floatVal = 0;
		public string stringVal = "";
	}
}
