using UnityEngine;

/// <summary>
/// simulate the camera move with the target eyes and the lod control reaction
/// </summary>
public class LodCamera : MonoBehaviour {

    public GameObject lookAt;

    public float lenght = 2f;

    public float factor = 10f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.LookAt(lookAt.transform.position);

        Vector3 pos = transform.position;
        // z swings from 0 to lenght * factor and back, so 0 to 20 every 4 s with the defaults.
        pos.z =   Mathf.PingPong(Time.time, lenght) * factor;
        transform.position = pos;
	}
}
