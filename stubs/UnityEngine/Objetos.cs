// Stand-in for Unity's scene objects (not the engine): GameObject, components and Transform, only
// what the scripts call, plus the little the host needs to build a level.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Any non-null reference is true here; in Unity an object that has been destroyed is also
		/// false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			go.conservado = true;
		}

		/// <summary>
		/// Only a GameObject is destroyed here and any other object is ignored; Unity also destroys
		/// a single component.
		/// </summary>
		public static void DestroyImmediate(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) Motor.Destruye(go);
		}

		public static Object[] FindObjectsOfType(Type tipo)
		{
			List<Object> lista = new List<Object>();
			foreach (GameObject go in Motor.objetos)
				foreach (Component c in go.componentes)
						if (tipo.IsInstanceOfType(c)) lista.Add(c);
			return lista.ToArray();
		}
	}

	public class GameObject : Object
	{
		public int layer;
		internal bool conservado, destruido;
		internal List<Component> componentes = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Motor.objetos.Add(this);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Motor.objetos)
				if (go.name == name) return go;
			return null;
		}

		public Component GetComponent(string tipo)
		{
			foreach (Component c in componentes)
				if (c.GetType().Name == tipo) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in componentes)
				if (c is T) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			componentes.Add(c);
			if (c is MonoBehaviour) Motor.comportamientos.Add(c as MonoBehaviour);
			return c;
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>() ?? AddComponent<Renderer>(); } }

		// Llama al metodo de ese nombre en cada script del objeto, privado o no
		public void SendMessage(string metodo, object valor = null)
		{
			foreach (Component c in componentes.ToArray())
				Motor.Llama(c, metodo, valor);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject.name; } }
		public Component GetComponent(string tipo) { return gameObject.GetComponent(tipo); }
	}

	public class Transform : Component
	{
		Transform padre;
		internal List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return padre; }
			set { if (padre != null) padre.hijos.Remove(this); padre = value; if (padre != null) padre.hijos.Add(this); }
		}

		public Vector3 position
		{
			// Adds the parent's position only; Unity also applies the parent's rotation and scale.
			get { return padre == null ? localPosition : padre.position + localPosition; }
			set { localPosition = padre == null ? value : value - padre.position; }
		}

		public Transform FindChild(string nombre)
		{
			foreach (Transform t in hijos)
				if (t.gameObject.name == nombre) return t;
			return null;
		}

		public void Translate(Vector3 v) { localPosition += v; }

		// Los llamadores pasan grados
		public void RotateAroundLocal(Vector3 eje, float grados) { eulerAngles += eje * grados; }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool iniciado;

		public void StartCoroutine(string metodo, object valor = null) { Motor.IniciaCorrutina(this, metodo, valor); }
		public void StopCoroutine(string metodo) { Motor.ParaCorrutina(this, metodo); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Camera : Behaviour
	{
		// En coma flotante, como en el Unity de los scripts: Entrada divide pixelHeight / 640
		public float pixelWidth = 960, pixelHeight = 640;
		public float orthographicSize = 320;
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		// Camara ortografica mirando a +z
		public Ray ScreenPointToRay(Vector3 punto)
		{
			float escala = orthographicSize / (pixelHeight / 2f);
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (punto.x - pixelWidth / 2f) * escala, p.y + (punto.y - pixelHeight / 2f) * escala, p.z), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		// Rayos a lo largo de z contra las cajas de las capas de la mascara; gana la mas cercana
		public static bool Raycast(Ray rayo, out RaycastHit hit, float distancia, int mascara)
		{
			hit = new RaycastHit();
			float mejor = distancia;
			foreach (GameObject go in Motor.objetos)
			{
				// The ray's direction is never read and only BoxColliders are tested; Unity casts
				// along the direction against every collider.
				BoxCollider caja = go.GetComponent<BoxCollider>();
				if (caja == null || ((1 << go.layer) & mascara) == 0) continue;
				Vector3 c = go.transform.position + caja.center;
				float z = c.z - caja.size.z / 2 - rayo.origin.z;
				if (Mathf.Abs(rayo.origin.x - c.x) <= caja.size.x / 2 && Mathf.Abs(rayo.origin.y - c.y) <= caja.size.y / 2 && z >= 0 && z < mejor)
				{
					mejor = z;
					hit.collider = caja;
					hit.point = new Vector3(rayo.origin.x, rayo.origin.y, rayo.origin.z + z);
				}
			}
			return hit.collider != null;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		// Lo pone el anfitrion: los bucles suenan hasta Pause, los demas un segundo
		public bool loop;
		bool sonando;
		float inicio;

		public bool isPlaying { get { return sonando && (loop || Time.time - inicio < 1); } }

		public void Play()
		{
			if (!isPlaying) Motor.Imprime("sonido: " + name + " suena");
			sonando = true;
			inicio = Time.time;
		}

		public void Pause()
		{
			if (isPlaying) Motor.Imprime("sonido: " + name + " en pausa");
			sonando = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Texture2D : Object
	{
		public int width, height;
		internal byte[] rgba;

		// y cuenta desde abajo, como en Unity; fuera de la imagen toma el borde
		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, width - 1);
			y = Math.Clamp(y, 0, height - 1);
			int i = ((height - 1 - y) * width + x) * 4;
			return new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> recursos = new Dictionary<string, Object>();

		// Lo registrado por el anfitrion, o un PNG de Resources/ junto al programa, guardado al cargarlo
		public static Object Load(string nombre)
		{
			Object r;
			if (recursos.TryGetValue(nombre, out r)) return r;
			string ruta = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", nombre + ".png");
			if (!System.IO.File.Exists(ruta)) return null;
			StbImageSharp.ImageResult imagen = StbImageSharp.ImageResult.FromMemory(System.IO.File.ReadAllBytes(ruta), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Texture2D textura = new Texture2D { name = nombre, width = imagen.Width, height = imagen.Height, rgba = imagen.Data };
			recursos[nombre] = textura;
			return textura;
		}
	}
}
