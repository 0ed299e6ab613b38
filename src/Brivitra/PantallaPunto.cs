using UnityEngine;

namespace Brivitra {
	/// <summary>
	/// P a n t a l l a  P u n t o.
	/// </summary>
	/// <remarks>
	/// Inspired by a tutorial on locking 2D sprites to a screen position.
	/// This class is based in: 
	/// * Screen ratio; PantallaPunto
	/// * Location in the camera; enum Posicion.
	/// * Position; the assigned camera.
	/// </remarks>
	[ExecuteInEditMode]
	public class PantallaPunto : MonoBehaviour {
		public Posicion posicion;
		public Camera camara;
		private float lateral;


		void Start () {
			UpdatePosicion ();
		}
		
		/// <summary>
		/// With ExecuteInEditMode this also runs in the editor, so the object moves while the scene
		/// is edited.
		/// </summary>
		void Update () {
			UpdatePosicion ();
		}
		
		/// <summary>
		/// Runs every frame so the pin follows resolution or size changes; camara must be assigned
		/// or this throws.
		/// </summary>
		void UpdatePosicion () {
			lateral = CalculaAncho ();
			
			switch (posicion) {
				case Posicion.ArribaIzquierda :
				// Values are in the parent's local space, so the edges line up only when the
				// parent sits at the camera's centre without scale.
				transform.localPosition = new Vector3 ( -lateral, camara.orthographicSize, transform.localPosition.z); // positions in the scene are created based on the world.
				break;
				case Posicion.ArribaCentro :
				transform.localPosition = new Vector3 ( 0, camara.orthographicSize, transform.localPosition.z);
				break;
				case Posicion.ArribaDerecha :
				transform.localPosition = new Vector3 ( lateral, camara.orthographicSize, transform.localPosition.z);
				break;
				case Posicion.MedioIzquierda :
				transform.localPosition = new Vector3 ( -lateral, 0, transform.localPosition.z);
				break;
				case Posicion.MedioCentro :
				transform.localPosition = new Vector3 ( 0, 0, transform.localPosition.z);
				break;
				case Posicion.MedioDerecha :
				transform.localPosition = new Vector3 ( lateral, 0, transform.localPosition.z);
				break;
				case Posicion.AbajoIzquierda :
				transform.localPosition = new Vector3 ( -lateral,  -camara.orthographicSize, transform.localPosition.z);
				break;
				case Posicion.AbajoCentro :
				transform.localPosition = new Vector3 ( 0,  -camara.orthographicSize, transform.localPosition.z);
				break;
				case Posicion.AbajoDerecha :
				transform.localPosition = new Vector3 ( lateral,  -camara.orthographicSize, transform.localPosition.z);
				break;
				default :
				break;
			}
		}
		
		private float CalculaAncho () {
			// Half the view width: orthographicSize is half the height, scaled by the aspect
			// ratio; 1920x1080 at size 5 gives about 8.89.
			return  camara.pixelWidth * (camara.orthographicSize / camara.pixelHeight);
		}
		
		/// <summary>
		/// P o s i c i o n.
		/// </summary>
		/// <remarks>
		/// Building the right position in the camera.
		/// </remarks>
		public enum Posicion { 
			/// <summary>
			/// The member order sets the stored values, so reordering changes the corner chosen on
			/// existing objects.
			/// </summary>
			ArribaIzquierda, 
			ArribaCentro, 
			ArribaDerecha, 
			MedioIzquierda, 
			MedioCentro, 
			MedioDerecha, 
			AbajoIzquierda, 
			AbajoCentro, 
			AbajoDerecha }
	}
}
