// Stand-in for the Unity engine, not Unity itself: the web requests, saved preferences, input,
// textures, sound and animation that the scripts in src/ use, with only the members that they call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	// Makes the real HTTP request when created; a coroutine that yields it resumes on the next frame.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		public string text = string.Empty;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
					request.Content = new FormUrlEncodedContent(form.fields);
				// The constructor blocks until the reply is read; Unity's WWW loads in the
				// background and is ready only once isDone is true.
				using (HttpResponseMessage response = client.Send(request))
				{
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					text = Encoding.UTF8.GetString(bytes);
					if ((int)response.StatusCode >= 400)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (HttpRequestException e) when (e.InnerException is SocketException s && (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain))
			{
				error = "Could not resolve host: " + new Uri(url).Host;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(0, 0);
				t.LoadImage(bytes);
				return t;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int value)
		{
			AddField(fieldName, value.ToString());
		}
	}

	// Kept in one file (Host.PlayerPrefsFile) across starts.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Load()
		{
			values = File.Exists(Host.PlayerPrefsFile)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PlayerPrefsFile))
				: new Dictionary<string, string>();
		}

		static void Save()
		{
			File.WriteAllText(Host.PlayerPrefsFile, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out string value) ? value : string.Empty;
		}

		public static int GetInt(string key)
		{
			return int.TryParse(GetString(key), out int value) ? value : 0;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			// Each change is written to the file at once; Unity writes on PlayerPrefs.Save or on
			// quit.
			Save();
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}
	}

	// No browser runs here: what would open or quit is printed.
	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.HasQuit = true;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static bool escapeDown;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escapeDown;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
		{
		}

		// Takes the size from a PNG header: the width and height of its IHDR chunk.
		public bool LoadImage(byte[] data)
		{
			// Only the size is read, and anything but a PNG gives false with the size unchanged;
			// Unity decodes the pixels and accepts JPG as well.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The rect, pivot and pixelsPerUnit are ignored; the sprite keeps only the texture.
			return new Sprite { texture = texture };
		}
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	// No sound device here: playing does nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class AnimationState
	{
		public float length;
	}

	// Clips are only lengths here: nothing is drawn.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clipName]
		{
			get { return states[clipName]; }
			set { states[clipName] = value; }
		}

		public void Play()
		{
		}
	}
}
