using UnityEngine;
/// <summary>
/// C o n s o l e
/// </summary>
/// <remarks>
/// Class to control the debug when needed.
/// </remarks>
/// <example>
/// Console.debug = true; // when we are in version control.
/// Console.debug = false; // when versión is on the air.
/// </example>
namespace Brivitra {
	/// <summary>
	/// Console.
	/// </summary>
	public static class Console
	{
		/// <summary>
		/// The debug.
		/// </summary>
		/// <temporario="only">
		/// Before making this version public, we come back to set debug to false.
		/// </temporario>
		public static bool debug = true; // si le ponemos false no se manda nada a la consola

		/// <summary>
		/// Logs the message.
		/// </summary>
		/// <param name="mensaje">The message.</param>
		/// Loads the wrote message in the consola. It must be activate before working by:
		/// 		<code>
		/// 		debug = true;
		/// 		</code>
		public static void Log(string mensaje)
		{
			// With debug false nothing is logged, whatever the platform.
			if (debug){
				// Web player builds never log, even with debug on.
				if (!Application.isWebPlayer) { // en el web player no se manda nada
					// The prefix lets these messages be picked out from other Unity log output.
					Debug.Log ( "Consola: " + mensaje);
				} 
			}
		}
	}

}
