/*
 * Holds a ball kinematic until the player has drawn at least one shape, then releases it when the
 * mouse button comes up. It ends the level when it touches another object that carries this
 * component and then spawns a large effect circle.
 */
using UnityEngine;
using System.Collections;

public class WaitToDrop : MonoBehaviour {

    private int CountShapesInLevel = 0;
    public GameObject LargeCircleBlue;
    public GameObject LargeCircleOrange;

    public bool BlueBall = true;

    private int Win = 0;

    void Update()
    {
        CountShapesInLevel = GameObject.FindGameObjectsWithTag("DynamicScribble").Length;

        // Checked every frame, so the ball is released on the first button-up after a
        // DynamicScribble object exists.
        if (Input.GetMouseButtonUp(0) && CountShapesInLevel >= 1)
        { 
            GetComponent<Rigidbody>().isKinematic = false;
        }


        // Win latches so the effect spawns only once; the orange ball's circle appears 0.3 seconds
        // after the blue ball's.
        if (Globals.LevelCompleted == true && Win == 0)
        {
            Win = 1;

            // Explosion
            if (BlueBall)
            {
                Instantiate(LargeCircleBlue, gameObject.transform.position, gameObject.transform.rotation);
            }
            if (!BlueBall)
            {
                StartCoroutine(PauseABit());
            }
        }
    }

    IEnumerator PauseABit(){
        yield return new WaitForSeconds(0.3f);
        Instantiate(LargeCircleOrange, gameObject.transform.position, gameObject.transform.rotation);
    }

    void OnCollisionEnter(Collision other){
        // The level is complete when the two balls meet.
        if (other.gameObject.GetComponent<WaitToDrop>() != null)
        {
            Globals.LevelCompleted = true;
        }
    }

} // Class Ends
