/*
 * Renders the assigned camera into the cubemap at start and again every frame.
 */
using UnityEngine;

public class relection : MonoBehaviour {
	public GameObject target;
	public Cubemap cubemap;
	public Camera go;
	void Start () {
		go.RenderToCubemap(cubemap);
		
	}
	
	void Update () {
		go.camera.RenderToCubemap(cubemap);
	}
}
