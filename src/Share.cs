/*
 * Shares a fixed text message through an Android send intent. The share starts either from a touch
 * on the attached GUITexture or from the ShareButton handler. The isProcessing flag keeps a second
 * share from starting while one is running.
 */
using UnityEngine;
using System.Collections;

public class Share : MonoBehaviour {

    private bool isProcessing = false;


    void Update()
    {
        // Detect if the Image is clicked
        if (Input.touches.Length > 0)
        {
            // Only the first touch is tested against the texture's screen area.
            if (GetComponent<GUITexture>().HitTest(Input.touches[0].position))
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                { // If touch composed 
                    // Hides the texture as soon as the touch begins.
                    GetComponent<GUITexture>().enabled = false;
                }

                if (Input.touches[0].phase == TouchPhase.Ended && isProcessing == false)
                {
                    StartCoroutine(ShareScreenshot());
                }// Touch Ended

            }// if hit Ends

        } // if touch Ends
    } // Update ends

    public void ShareButton()
    {
        if (isProcessing == false)
        {
            StartCoroutine(ShareScreenshot());
        }   
    }
    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        // Waits until the frame has finished rendering before the intent is built.
        yield return new WaitForEndOfFrame();

       

        // Android Java classes are not available in the editor, so there the coroutine only clears
        // the flag.
        if (!Application.isEditor)
        {
            // create the intent object 
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            // set the action 
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // set message 
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "You should try 'Brain Ball Physics' on Google Play https://play.google.com/store/apps/details?id=com.fenririo.brainballphysics");

            // set the type of file
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            // The intent is started from the current activity, which is read from the UnityPlayer
            // class.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // Start Activity
            currentActivity.Call("startActivity", intentObject);
        }
        isProcessing = false;
    }

} // Class Ends
