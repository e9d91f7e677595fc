/*
 * Spins four assigned Transforms every frame by fixed Euler angles. The amount is per frame, not
 * per second, so the visible speed follows the frame rate.
 */
using UnityEngine;

public class rotate : MonoBehaviour {
    public Transform cube;
    public int r_speed;
    public Transform transform00;
    public int speed00;
    public Transform transform01;
    public int speed01;
    public Transform transform02;
    public float speed02;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // r_speed is an int, so r_speed / 2 truncates: 5 gives 2.
        cube.transform.Rotate(r_speed, r_speed / 2, r_speed);
        transform00.transform.Rotate(0, 0, speed00);
        transform01.transform.Rotate(0, 0, speed01);
        transform02.transform.Rotate(0, speed02, 0 );
    }
}
