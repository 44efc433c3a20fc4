// Stand-in for Unity's state-only components and assets: renderers, materials, textures, texts,
// GUI elements, the camera, audio, the animator, meshes, fonts, text assets, terrain and forces.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material()
		{
			name = "Default-Material";
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			mainTexture = source.mainTexture;
		}

		public Texture mainTexture { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || propertyName == "_MainTex";
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : Color.black;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			offsets.TryGetValue(propertyName, out value);
			return value;
		}
	}

	/// <summary>Copies share the material until one asks for renderer.material, which makes its
	/// own, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared = new Material();
		[System.NonSerialized] Material own;

		public Material material
		{
			get
			{
				if (own == null)
				{
					own = new Material(shared);
					shared = own;
				}
				return own;
			}
			set { own = shared = value; }
		}

		public Material[] materials { get { return new Material[] { material }; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public Material material = new Material();
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public TransparencySortMode transparencySortMode;

		public bool isOrthoGraphic
		{
			get { return orthographic; }
			set { orthographic = value; }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.ActiveObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.tag == "MainCamera") { return c; }
				}
				return null;
			}
		}

		// The camera-space point of a screen point at the given depth.
		Vector3 ScreenToLocal(Vector3 screen, float depth, out Vector3 direction)
		{
			float nx = 2 * screen.x / Screen.width - 1, ny = 2 * screen.y / Screen.height - 1;
			if (orthographic)
			{
				direction = Vector3.forward;
				return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, depth);
			}
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			direction = new Vector3(nx * tan * aspect, ny * tan, 1);
			return direction * depth;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 direction;
			Vector3 local = ScreenToLocal(position, 0, out direction);
			return new Ray(transform.position + transform.rotation * local, transform.rotation * direction);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 direction;
			return transform.position + transform.rotation * ScreenToLocal(position, position.z, out direction);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
				nx = local.x / (local.z * tan * aspect);
				ny = local.y / (local.z * tan);
			}
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		/// <summary>As in Unity: a "One shot audio" object plays the clip and goes when it ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip ? clip.length : 0);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1;

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}
	}

	public class Mesh : Object
	{
		int[] triangleArray = new int[0];
		Vector3[] normalArray = new Vector3[0];
		public Vector3[] vertices = new Vector3[0];

		// As in Unity, these hand out and take copies: changing the array read leaves the mesh as it was.
		public int[] triangles
		{
			get { return (int[])triangleArray.Clone(); }
			set { triangleArray = (int[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])normalArray.Clone(); }
			set { normalArray = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Bounds bounds { get; private set; }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(new Bounds(v, Vector3.zero));
			}
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Terrain : Component
	{
		/// <summary>The terrain is flat: its height is 0 above its own position everywhere.</summary>
		public float SampleHeight(Vector3 worldPosition) { return 0; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}
}
