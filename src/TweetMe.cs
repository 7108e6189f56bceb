/*
 * Opens a tweet composition URL with an escaped promotional message and the language set to
 * English.
 */
using UnityEngine;

public class TweetMe : MonoBehaviour
{
	private const string Address  = "http://twitter.com/intent/tweet";
    
	public void Sharetweet()
    {
       Application.OpenURL(Address + "?text=" + WWW.EscapeURL("Come check out 'Brain Ball Physics' on Google Playhttps://play.google.com/store/apps/details?id=com.fenririo.brainballphysics") + "&amp;url=" + WWW.EscapeURL("\t") + "&amp;related=" + WWW.EscapeURL("\t") + "&amp;lang=" + WWW.EscapeURL("en"));
    }
}
