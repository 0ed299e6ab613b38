using UnityEngine;



/// <summary>
/// C a l c u l a .
/// Cálculos matemáticos que se han ido usando en mis proyectos.
/// </summary>
/// 
namespace Brivitra
{
	public static class Calcula {

		/// <summary>
		/// Distancia entre el carácter de un GameObject (el item o invasor) y una posición.
		/// </summary>
		/// <returns>Una distancia en unidades del mundo.</returns>
		/// <param name="go1">Go1.</param>
		/// <param name="go2">Go2.</param>
		public static float Distancia (GameObject go1, GameObject go2) {
			// Only x and y count; z is ignored, so this is the 2D distance.
			float distance= Mathf.Sqrt ( Mathf.Pow(go1.transform.position.x - go2.transform.position.x, 2) + Mathf.Pow(go1.transform.position.y - go2.transform.position.y,2) );
			return distance;
		}
		public static float Distancia (GameObject go1, Vector2 coords2) {
			float distance= Mathf.Sqrt ( Mathf.Pow(go1.transform.position.x - coords2.x, 2) + Mathf.Pow(go1.transform.position.y - coords2.y,2) );
			return distance;
		}

		/// <summary>
		/// Distancia vectorial entre dos puntos.
		/// </summary>
		/// <returns>The v ectorial.</returns>
		/// <param name="go1">Pasien</param>
		/// <param name="go2">Paquete</param>
		public static Vector2 DistanciaV (GameObject go1, GameObject go2) {
			// The result points from go2 towards go1 (go1 minus go2), not the other way round.
			float distanceX= go1.transform.position.x - go2.transform.position.x;
			float distanceY= go1.transform.position.y - go2.transform.position.y;
			return new Vector2( distanceX, distanceY);
		}
		public static Vector2 DistanciaV (GameObject go1, Vector2 coords2) {
			float distanceX= go1.transform.position.x - coords2.x ;
			float distanceY= go1.transform.position.y - coords2.y ;
			return new Vector2( distanceX, distanceY);
		}

		/// <summary>
		/// Normaliza el vector recibido de DistanciaV. 
		/// </summary>
		/// <returns>The vector.</returns>
		/// <param name="v_original">V_original.</param>
		public static Vector2 NormalizaV (Vector2 v_original) {
			Vector2 v_new = new Vector2 (0, 0);

			// nuestra norma es el eje con más velocidad.
			if (Mathf.Abs (v_original.x) > Mathf.Abs (v_original.y)) {
				// el eje X es más fuerte.
				v_new.x = Mathf.Abs (v_original.x) / v_original.x;
				// Each component is divided by |x|, so x becomes exactly +1 or -1 and y keeps its
				// sign and ratio; (4, -2) gives (1, -0.5). A zero vector falls to the else branch
				// and divides by zero.
				v_new.y = v_original.y / Mathf.Abs (v_original.x);
			} else {
				// el eje Y es más fuerte.
				v_new.x = v_original.x / Mathf.Abs (v_original.y);
				v_new.y = Mathf.Abs (v_original.y) / v_original.y;
			}

			return v_new;
		}
	
		/// <summary>
		/// Returns the zone colour of the court image under a world position.
		/// </summary>
		public static Color Posicion (Vector2 coordenadas) {

			// The texture is loaded again on every call, and GetPixel needs it imported as
			// readable.
			Texture2D mapa = (Texture2D)Resources.Load ("campo_baloncesto_zonas");
			Color colorZonificado;
			// World units map to texture pixels at 8 units per pixel after shifting by 3200 and
			// 1068; x = -3200 gives pixel 0, x = -3192 gives pixel 1.
			int posicion_x = Mathf.FloorToInt ( 	(coordenadas.x + 3200) / 8 );
			int posicion_y = Mathf.FloorToInt ( 	(coordenadas.y + 1068) / 8 );

			colorZonificado = mapa.GetPixel(posicion_x, posicion_y);

			return colorZonificado;

		}
		
	}

}
