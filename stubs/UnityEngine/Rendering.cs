/*
 * Stand-in for Unity's camera, rendering, animation, audio and UI types. Nothing is drawn or
 * played: each keeps the values the game's scripts set and read back (materials, meshes, line
 * points, triggers, volumes, texts), and the camera turns screen points into rays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}
		float aspect { get { return (float)Screen.width / Screen.height; } }
		float tanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 local = new Vector3((2f * p.x / Screen.width - 1f) * tanHalf * aspect, (2f * p.y / Screen.height - 1f) * tanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (local.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width, (local.y / (local.z * tanHalf) + 1f) * 0.5f * Screen.height, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, never null; Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
	}
	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored here; Unity uses it for the bit count of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public class Sprite : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public int renderQueue = 2000;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; values["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue;
			values = new Dictionary<string, object>(source.values);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string property) { return values.ContainsKey(property); }
		public void SetColor(string property, Color c) { values[property] = c; }
		public Color GetColor(string property) { return values.ContainsKey(property) ? (Color)values[property] : Color.white; }
		public void SetFloat(string property, float f) { values[property] = f; }
		public float GetFloat(string property) { return values.ContainsKey(property) ? (float)values[property] : 0f; }
		public void SetTextureOffset(string property, Vector2 offset) { values[property + "_ST"] = offset; }
		public Vector2 GetTextureOffset(string property) { return values.ContainsKey(property + "_ST") ? (Vector2)values[property + "_ST"] : Vector2.zero; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] triangles { get { return subMeshes.SelectMany(s => s).ToArray(); } set { subMeshes = new List<int[]> { value }; } }
		public int[] GetTriangles(int subMesh) { return subMeshes[subMesh]; }
		public void SetTriangles(int[] tris, int subMesh)
		{
			while (subMeshes.Count <= subMesh) subMeshes.Add(new int[0]);
			subMeshes[subMesh] = tris;
		}
		public Bounds bounds {
			get {
				if (vertices.Length == 0) return new Bounds();
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
		// A box's eight corners and twelve triangles, for CreatePrimitive.
		internal static Mesh Box(Vector3 center, Vector3 size)
		{
			Mesh m = new Mesh();
			m.vertices = Enumerable.Range(0, 8).Select(i => center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))).ToArray();
			m.normals = m.vertices.Select(v => (v - center).normalized).ToArray();
			m.uv = m.vertices.Select(v => new Vector2(v.x, v.y)).ToArray();
			m.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			return m;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool ownMaterials;
		internal override void OnCloned() { ownMaterials = false; }

		public Material sharedMaterial {
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; }
		}
		// The first read gives the renderer its own copies, as in Unity.
		public Material[] materials {
			get {
				if (!ownMaterials) {
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
					ownMaterials = true;
				}
				return sharedMaterials;
			}
		}
		public Material material {
			get { return materials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; ownMaterials = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public Color startColor, endColor;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public int emitted;
		public float simulatedTime;
		public void Emit(int count) { emitted += count; }
		public void Simulate(float t, bool withChildren, bool restart) { simulatedTime = restart ? t : simulatedTime + t; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class AnimationClip : Object
	{
		public float length;
	}
	public class AnimationState
	{
		public float speed = 1f, time, length;
	}
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		internal override void OnCloned()
		{
			states = states.ToDictionary(s => s.Key, s => new AnimationState { speed = s.Value.speed, time = s.Value.time, length = s.Value.length });
		}
		public void AddClip(AnimationClip clip, string name) { states[name] = new AnimationState { length = clip.length }; }
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public bool Play(string name)
		{
			if (!states.ContainsKey(name)) return false;
			playing = name;
			return true;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
	// Evaluates its keys by straight lines between them (Unity's tangents are not kept).
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool isPlaying;
		public int oneShots;
		/// <summary>
		/// isPlaying stays true once set, since nothing ends playback in this stub; in Unity it
		/// turns false when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots++; }
	}

	public static class Graphics
	{
		public struct BlitCall
		{
			public Texture source;
			public RenderTexture dest;
			public Material mat;
			public int pass;
		}
		public static List<BlitCall> blits = new List<BlitCall>();
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			blits.Add(new BlitCall { source = source, dest = dest, mat = mat, pass = pass });
		}
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing here; Unity draws a solid sphere gizmo in the Scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}
