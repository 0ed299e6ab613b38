/*
 * Each frame, moves the camera a tenth of the way toward Balon.seguimiento, with the target
 * clamped inside fixed limits. The camera can also be mirrored horizontally through its projection
 * matrix.
 */
using UnityEngine;

public class Camara : MonoBehaviour {

	private Balon balon;
	
	public bool invertido;
	
	
	private float limite_x;
	private float limite_y;
	private float destino_x;
	private float destino_y;
	
	
	private Camera camara;
	
	void Start () {
		
		camara = (Camera)GetComponent("Camera");
		
		// The visible width in world units is pixelWidth·orthographicSize/pixelHeight·2, less a
		// 20-unit margin; at 1024×768 with size 384, that gives 1004.
		limite_x = (camara.pixelWidth*(camara.orthographicSize/camara.pixelHeight)*2)-20;
		limite_y = 420;
		
		balon = (Balon)GameObject.Find("Balon").GetComponent("Balon");
		if(invertido) Invierte();
		
	}
	
	void Update () {
		
		destino_x = balon.seguimiento.x;
		destino_y = balon.seguimiento.y;
		
		
		if(destino_x > limite_x) destino_x = limite_x;
		if(destino_x < limite_x * -1) destino_x = limite_x * -1;
		
		if(destino_y > limite_y) destino_y = limite_y;
		if(destino_y < limite_y * -1) destino_y = limite_y * -1;
		
		
		float size_x = destino_x - this.transform.position.x;
		float size_y = destino_y - this.transform.position.y;
		
		// Easing per frame rather than per second, so the follow speed depends on the frame rate.
		transform.position = transform.position + new Vector3(size_x/10, size_y/10, 0);
		
		
		// Snaps to the target once the gap is under 0.01, so the easing does not creep forever.
		if(Mathf.Abs(size_x) < 0.01) transform.position = new Vector3(destino_x, transform.position.y, transform.position.z);
		if(Mathf.Abs(size_y) < 0.01) transform.position = new Vector3(transform.position.x, destino_y, transform.position.z);
		
	}
	
	public void Invierte() {
		
		Brivitra.Console.Log("invertimos!");
        //matriz de la cámara
		Matrix4x4 m = camara.projectionMatrix;
		//escalado a -1 en el eje que queramos inv.
		m *= Matrix4x4.Scale(new Vector3(-1, 1, 1)); //<-- ahora está invertida
		//aplicamos la matriz a la cámara!
		camara.projectionMatrix = m;
		
	}
	
}
