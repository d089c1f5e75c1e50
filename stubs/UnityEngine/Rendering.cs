// Stand-in for Unity's rendering types (renderers, meshes, materials, textures, lights, particles, gizmos, canvas): they keep values and draw nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4 }
	public enum TextureWrapMode { Clamp = 1 }
	public enum LightShadows { None = 0, Hard = 1 }

	public class Renderer : Component
	{
		public bool receiveShadows = true;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		private Material shared;
		private bool instanced;

		// Missing art: a renderer nobody gave a material shows a blank one.
		public Material sharedMaterial {
			// Unity gives null for a renderer without a material; this stub makes a blank one on
			// first read and keeps it.
			get { if (shared == null) shared = new Material((Shader)null) { name = "Default-Material" }; return shared; }
			set { shared = value; instanced = false; }
		}

		// Like Unity, reading material gives this renderer its own copy of the shared one.
		public Material material {
			// Unity names the copy after the original with " (Instance)" added; this copy keeps
			// the same name.
			get { if (!instanced) { shared = new Material(sharedMaterial); instanced = true; } return shared; }
			set { shared = value; instanced = true; }
		}

		// The mesh's box moved into the world, or an empty box at the object's position without a mesh.
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = f.sharedMesh.bounds;
				return Collider.WorldBox(transform, b.center, b.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		private readonly List<Vector3> points = new List<Vector3>();

		public int positionCount {
			get { return points.Count; }
			set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Count) points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class MeshFilter : Component
	{
		private Mesh shared;
		// Missing art: a filter nobody gave a mesh holds a blank one named after its object.
		public Mesh sharedMesh {
			// Unity gives null for a filter without a mesh; this stub makes a blank one on first
			// read.
			get { if (shared == null) shared = new Mesh { name = gameObject.name }; return shared; }
			set { shared = value; }
		}
		/// <summary>
		/// Unity's mesh getter hands this filter its own copy; here it returns the shared mesh, so
		/// edits reach every filter that shares it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { shared = value; } }
	}

	public class Mesh : Object
	{
		private Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public Vector3[] vertices { get { return verts; } set { verts = value ?? new Vector3[0]; RecalculateBounds(); } }
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(new Bounds(v, Vector3.zero));
			bounds = b;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for a shader name it cannot find; this stub returns a new shader for
		/// any name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// Properties live in dictionaries: color is "_Color", mainTexture is "_MainTex".
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetInt(string name, int value) { floats[name] = value; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public LightShadows shadows = LightShadows.None;
	}

	// Legacy (Unity 5) particle properties; Emit adds to particleCount, nothing else runs.
	public class ParticleSystem : Component
	{
		private bool playing;
		public int maxParticles = 1000;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public int particleCount { get; private set; }

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }

		public void Play(bool withChildren = true) { ForAll(withChildren, p => p.playing = true); }
		public void Stop(bool withChildren = true) { ForAll(withChildren, p => p.playing = false); }
		/// <summary>
		/// Particles never expire by startLifetime as in Unity, so the count only grows, up to
		/// maxParticles.
		/// </summary>
		public void Emit(int count) { particleCount = System.Math.Min(maxParticles, particleCount + count); }

		private void ForAll(bool withChildren, System.Action<ParticleSystem> pAction)
		{
			if (!withChildren) { pAction(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) pAction(p);
		}
	}

	public class Gradient { }

	public class RenderSettings : Object
	{
		public static AmbientMode ambientMode = AmbientMode.Skybox;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
		public static float ambientIntensity = 1f;
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
	}

	// Editor drawing: nothing is drawn, only the colour is kept.
	public class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}

	public class Canvas : Behaviour { }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Flat = 3 }
	public enum BlendMode { Zero = 0, One = 1, OneMinusSrcAlpha = 10 }
	public enum ShadowCastingMode { Off = 0, On = 1 }
}
