/*
 * Stand-in for the Unity engine: what draws and sounds. There is no display and no sound device,
 * so these only keep state: renderers, sprites and textures, GUIText, animations with named states
 * (their clips and lengths come from the scene), audio sources and clips, the camera and screen,
 * and WWW for file:// addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material ownMaterial;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Bounds bounds { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Vector3 size = new Vector3(rect.width, rect.height, 0f) / pixelsPerUnit;
			return new Sprite
			{
				texture = texture,
				rect = rect,
				name = texture.name,
				bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size)
			};
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float normalizedTime;
		public float weight;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;
		public bool enabled;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip, name = newName };
		}

		internal override void CopyTo(Component copy, Func<object, object> remap)
		{
			Animation animation = (Animation)copy;
			animation.enabled = enabled;
			foreach (AnimationState state in states.Values) animation.AddClip(state.clip, state.name);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		float level = 1f;

		public float volume
		{
			get { return level; }
			set { level = Math.Clamp(value, 0f, 1f); }
		}

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only isPlaying changes: time never advances and the source never stops at the clip's
		/// end, unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}
	}

	public class Camera
	{
		public static readonly Camera main = new Camera();
		public float orthographicSize = 5f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float unitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel, (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x / unitsPerPixel + pixelWidth / 2f, position.y / unitsPerPixel + pixelHeight / 2f, position.z);
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, while Unity reports the actual window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	// Loads a local file at once; error is set when it cannot be read.
	public class WWW
	{
		readonly string path;

		public WWW(string url)
		{
			path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			if (!File.Exists(path)) error = "Couldn't open file " + path;
		}

		/// <summary>
		/// Always true, because the file is checked at once in the constructor, while Unity's WWW
		/// loads in the background.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }

		public AudioClip GetAudioClip(bool threeD)
		{
			// The file is not decoded and threeD is ignored, so the clip has zero samples and a
			// length of 0, unlike the decoded clip Unity returns.
			return AudioClip.Create(Path.GetFileNameWithoutExtension(path), 0, 2, 44100, false);
		}

		public Texture2D texture
		{
			get
			{
				using (FileStream stream = File.OpenRead(path))
				{
					ImageInfo? info = ImageInfo.FromStream(stream);
					Texture2D texture = info == null ? new Texture2D(8, 8) : new Texture2D(info.Value.Width, info.Value.Height);
					texture.name = Path.GetFileNameWithoutExtension(path);
					return texture;
				}
			}
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing, unlike Unity, which frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
