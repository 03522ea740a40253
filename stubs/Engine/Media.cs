// Stand-in for the engine (not the engine itself): cameras and picking, pictures, materials and
// sound. Nothing is rendered: a picture is an array of colours, and the screen is EngineHost's.
using System;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera mainCamera
		{
			get
			{
				return EngineHost.objects.Where(o => !o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float aspect = Screen.width / (float)Screen.height;
			var direction = new Vector3((position.x / Screen.width * 2f - 1f) * tan * aspect, (position.y / Screen.height * 2f - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public struct LayerMask
	{
		public int value;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		/// <summary>The nearest active sphere collider of a layer in the mask along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			// Only objects with a SphereCollider can be hit in this stub, whereas Unity's
			// Physics.Raycast tests every collider type.
			foreach (GameObject o in EngineHost.objects.Where(o => !o.destroyed && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
			{
				var sphere = o.GetComponent<SphereCollider>();
				if (sphere == null)
					continue;
				Vector3 scale = o.transform.lossyScale;
				float r = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
				Vector3 toOrigin = ray.origin - o.transform.position;
				float b = Vector3.Dot(toOrigin, ray.direction), c = toOrigin.sqrMagnitude - r * r;
				float disc = b * b - c;
				if (disc < 0f)
					continue;
				float t = -b - (float)Math.Sqrt(disc);
				// A ray that starts inside a sphere hits its far side here, while Unity reports no
				// hit for a collider that contains the ray's origin.
				if (t < 0f)
					t = -b + (float)Math.Sqrt(disc);
				if (t >= 0f && t <= best)
				{
					best = t;
					hitInfo.transform = o.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }

		/// <summary>
		/// The format and mipmap arguments are ignored, and EncodeToPNG always writes three RGB
		/// channels; in Unity, a texture with an alpha format keeps its alpha in the PNG.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		/// <summary>
		/// Apply does nothing in this stub, while Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>Copies the screen's pixels (EngineHost.screenPixels, black when unset) from the rectangle.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color[] screen = EngineHost.screenPixels;
					pixels[(destY + y) * width + destX + x] = screen == null ? Color.black : screen[sy * Screen.width + sx];
				}
		}

		/// <summary>A real PNG, its first row the texture's top one.</summary>
		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 3;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
				}
			using (var stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlue, stream);
				return stream.ToArray();
			}
		}

		private static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	/// <summary>The phone's camera feed; the phone has one camera, and nothing reaches the texture here.</summary>
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera 0" } }; } }

		public readonly string deviceName;
		public readonly int requestedWidth, requestedHeight, requestedFPS;
		public bool isPlaying { get; private set; }

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
			this.requestedFPS = requestedFPS;
		}

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>What played, in order, for the host to read.</summary>
		public readonly System.Collections.Generic.List<AudioClip> played = new System.Collections.Generic.List<AudioClip>();

		public void Play() { played.Add(clip); }

		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
	}
}
