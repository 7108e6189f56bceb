// Stand-in for Android's runtime as Unity reaches it: each object keeps the intent calls made on it,
// and UnityPlayer's currentActivity keeps each intent passed to startActivity.
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		public static readonly AndroidJavaObject CurrentActivity = new AndroidJavaObject("android.app.Activity");
		static readonly Dictionary<string, object> statics = new Dictionary<string, object> {
			["android.content.Intent.ACTION_SEND"] = "android.intent.action.SEND",
			["android.content.Intent.EXTRA_TEXT"] = "android.intent.extra.TEXT",
			["com.unity3d.player.UnityPlayer.currentActivity"] = CurrentActivity,
		};
		readonly string className;
		public string action, type;
		public readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		public readonly List<AndroidJavaObject> started = new List<AndroidJavaObject>();

		public AndroidJavaObject(string className) => this.className = className;
		public T GetStatic<T>(string field) => (T)statics[className + "." + field];
		/// <summary>
		/// In this stub Call&lt;T&gt; returns the object itself, not the Java method's result. For
		/// Intent's setters, which return the intent, the two agree.
		/// </summary>
		public T Call<T>(string method, params object[] args) { Call(method, args); return (T)(object)this; }
		public void Call(string method, params object[] args) {
			if (method == "setAction") action = (string)args[0];
			if (method == "setType") type = (string)args[0];
			if (method == "putExtra") extras[(string)args[0]] = args[1];
			if (method == "startActivity") started.Add((AndroidJavaObject)args[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
