// Stand-in for the Unity engine (not Unity itself): sound and animation that keep their state and
// print what they play, the camera ray and sphere picking, resources beside the program, web
// requests, and the page, log and preference calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float panLevel;
		public AudioRolloffMode rolloffMode;

		bool playing;
		double startedAt;

		/// <summary>True from Play until the clip's length has passed, unless looping, or until Stop.</summary>
		public bool isPlaying { get { return playing && (loop || Time.now < startedAt + clip.length); } }

		public void Play()
		{
			Console.WriteLine("[audio] play " + (clip ? clip.name : "(no clip)") + " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
			playing = clip;
			startedAt = Time.now;
		}

		public void Stop()
		{
			Console.WriteLine("[audio] stop " + (clip ? clip.name : "(no clip)"));
			playing = false;
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public int layer;
		public float speed = 1f;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		internal string shownSpeed = "1";

		internal float speed { get { return states.Count > 0 ? states[0].speed : 1f; } }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		/// <summary>
		/// The clip is not kept; only a state with the new name is added, unlike Unity, which
		/// stores the clip under that name.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }

		/// <summary>
		/// This does nothing in the stub, while Unity fades the named animation in.
		/// </summary>
		public void CrossFade(string animation) { }

		/// <summary>Makes the clip the playing one and prints it.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			// fadeLength and queue are ignored and the registered state is returned, where Unity
			// queues the clip and returns a new copy of its state.
			Console.WriteLine("[animation] " + name + ": " + animation);
			return this[animation];
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// This takes the first active object that has a Camera, with no tag or enabled check;
		/// Unity's main camera is the enabled one tagged MainCamera.
		/// </summary>
		public static Camera mainCamera {
			get {
				foreach (GameObject o in Engine.objects) {
					Camera c = o && o.activeSelf ? o.GetComponent<Camera>() : null;
					if (c) return c;
				}
				return null;
			}
		}

		/// <summary>A perspective ray from the camera through a pixel (bottom-left origin).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float nx = (2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
			float ny = (2f * position.y / Screen.height - 1f) * tan;
			return new Ray(transform.position, transform.forward + transform.right * nx + transform.up * ny);
		}
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest sphere collider that the ray hits.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject o in Engine.objects) {
				SphereCollider s = o && o.activeSelf ? o.GetComponent<SphereCollider>() : null;
				if (!s) continue;
				Vector3 scale = s.transform.lossyScale;
				float r = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
				Vector3 toCentre = s.transform.position - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				float miss = Vector3.Dot(toCentre, toCentre) - along * along;
				if (along < 0 || miss > r * r) continue;
				float d = along - (float)Math.Sqrt(r * r - miss);
				if (hitInfo.collider == null || d < hitInfo.distance) {
					hitInfo.collider = s;
					hitInfo.distance = d;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Resources
	{
		/// <summary>Resources/path.* beside the program: .wav gives an AudioClip, .png a Texture2D.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0) return null;
			byte[] b = File.ReadAllBytes(files[0]);
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(files[0]).ToLowerInvariant()) {
				case ".wav": return new AudioClip { name = name, length = WavLength(b) };
				case ".png": return new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) { name = name };
			}
			return null;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int pos = 12; pos + 8 <= b.Length;) {
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, pos + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				pos += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	/// <summary>The request is made in the constructor: http(s) on the network, other URLs from disk.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public readonly string error;
		public readonly string text;
		public string data { get { return text; } }
		/// <summary>
		/// This is always true because the constructor waits for the whole answer; Unity's WWW
		/// loads in the background and reports false until it is done.
		/// </summary>
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			try {
				byte[] body;
				if (url.StartsWith("http://") || url.StartsWith("https://")) {
					HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) request.Content = new ByteArrayContent(postData);
					if (headers != null) {
						foreach (DictionaryEntry h in headers) {
							if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && request.Content != null) {
								request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
							}
						}
					}
					using (HttpResponseMessage response = client.Send(request)) {
						MemoryStream ms = new MemoryStream();
						response.Content.ReadAsStream().CopyTo(ms);
						body = ms.ToArray();
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} else {
					body = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : Path.Combine(AppContext.BaseDirectory, url));
				}
				text = Encoding.UTF8.GetString(body);
			} catch (Exception e) when (e is IOException || e is HttpRequestException || e is UnauthorizedAccessException || e is OperationCanceledException || e is UriFormatException) {
				error = e.Message;
			}
		}
	}

	public class WWWForm
	{
		/// <summary>
		/// This gives an empty table on every call, unlike Unity, whose form headers carry the
		/// form's Content-Type.
		/// </summary>
		public Hashtable headers { get { return new Hashtable(); } }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		/// <summary>Prints the call that the hosting web page would get.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("[page] " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>
		/// Values live only in memory for this run, while Unity stores them on disk.
		/// </summary>
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
