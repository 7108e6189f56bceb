/*
 * Launches a ball along the direction set by its flags, keeps its speed within a band while it
 * moves, and marks the level as failed when it enters a trigger tagged Killer.
 */
using UnityEngine;

public class MoveBall : MonoBehaviour {
	public bool Left;
    public bool Right;
    public bool Up;
    public bool Down;
    public  float speed = 3f;
    public float maxVelocity = 20.0f;
    public float minVelocity = 15.0f;

	/// <summary>
	/// Each accepted flag combination sets 18 or -18 on the matching x and y axes and always -18 on
	/// z; any other combination, such as none or Left with Right, leaves the velocity unchanged.
	/// </summary>
	void Awake () {
        if (Right == true && Left == false && Up == false && Down == false) {
            GetComponent<Rigidbody> ().velocity = new Vector3(18, 0, -18);
        }
		if (Right == false && Left == true && Up == false && Down == false){
            GetComponent<Rigidbody>().velocity = new Vector3(-18, 0, -18);
        }
        if (Right == false && Left == false && Up == true && Down == false){
            GetComponent<Rigidbody>().velocity = new Vector3(0, 18, -18);
        }
        if (Right == false && Left == false && Up == false && Down == true){
            GetComponent<Rigidbody>().velocity = new Vector3(0, -18, -18);
        }
        if (Right == true && Left == false && Up == true && Down == false){
            GetComponent<Rigidbody>().velocity = new Vector3(18, 18, -18);
        }
        if (Right == true && Left == false && Up == false && Down == true){
            GetComponent<Rigidbody>().velocity = new Vector3(18, -18, -18);
        }
        if (Right == false && Left == true && Up == true && Down == false){
            GetComponent<Rigidbody>().velocity = new Vector3(-18, 18, -18);
        }
        if (Right == false && Left == true && Up == false && Down == true){
            GetComponent<Rigidbody>().velocity = new Vector3(-18, -18, -18);
        }

    }

	void Update () {

        // Force the object to stay between the minimum and maximum speed

        float mag = Vector3.Magnitude(GetComponent<Rigidbody>().velocity);

        // Dividing by mag/limit rescales the vector to exactly the limit and keeps its direction.
        // The launch velocity (18, 0, -18) has magnitude about 25.5, so it is divided by about
        // 1.27 down to 20.
        if (mag > maxVelocity)
        {

            float normMag = mag / maxVelocity;
            GetComponent<Rigidbody>().velocity /= normMag;

        }
        else if (mag < minVelocity && mag > 0f)
        {

            float normMag = mag / minVelocity;
            GetComponent<Rigidbody>().velocity /= normMag;

        }

    }

    void OnTriggerEnter (Collider other){
		// Sets the shared failure flag before the ball is destroyed.
		if (other.tag == "Killer") {
			Globals.LevelFailed = true;
			Destroy(this.gameObject);
		}
	}
}
