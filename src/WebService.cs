/*
 * Lazily creates one WebService component that runs each POST as a coroutine, so the caller
 * returns at once and its callback runs when the request finishes, with the trimmed body or a
 * fixed error answer.
 */
using UnityEngine;
using System.Collections;



public class WebService : MonoBehaviour {
	static private WebService instance;
	static private GameObject container;
	
	static public WebService Instance {
		get {
			if (!instance) {
				container = new GameObject();
				container.name = "Webservices";
				instance = container.AddComponent(typeof(WebService)) as WebService;
			}
			return instance;
		}
	}
	
	bool stripExtraD = true;
	
	/// <summary>
	/// Drops the first five characters and the last one, so a body {"d":{...}} becomes {...}; a
	/// body shorter than six characters makes Substring throw.
	/// </summary>
	string StripExtraD(string result) {
		result = result.Substring(5, result.Length-5);
		return result.Substring (0,result.Length-1);
	}
	
	
	public void PostRaw(string URL, byte[] data, Hashtable headers, WebPostCallback callback) {
		StartCoroutine(PostRawCoroutine (URL, data, headers, callback));
	}
		
	/// <summary>
	/// Yielding the WWW object suspends the coroutine until the request completes; only then is
	/// error checked and the callback called.
	/// </summary>
	IEnumerator PostRawCoroutine(string URL, byte[] data, Hashtable headers, WebPostCallback callback) {
		WWW hs_post = new WWW(URL, data, headers);
    	yield return hs_post;
		if(hs_post.error == null) {
			if (stripExtraD) {
				callback(StripExtraD (hs_post.text));
			}
			else {
				callback(hs_post.text);
			}
		} else {
			Debug.Log("Post error");
			// The service's own error answer, a player with PlayerId -1 and Status ERROR, which
			// each callback turns into its error event.
			callback("{\"PlayerId\":-1,\"AchievementsCompleted\":\"\",\"Status\":\"ERROR\"}");
		}
	}



}
