using UnityEngine;

[ExecuteInEditMode]
public class EditorGrid : MonoBehaviour {
	private float x;
	private float y;
	private float z;
	public float cell_size = 1;
	// Use this for initialization
	void Start () {
		x = 0;
		y = 0;
		z = 0;
	}
	
	// Update is called once per frame
	void Update () {
		x = Mathf.Round (transform.position.x / cell_size) * cell_size;
		y = Mathf.Round (transform.position.y / cell_size) * cell_size;
		z = transform.position.z;
		transform.position = new Vector3 (x, y, z);
	}
}
