// Stand-in for UnityEngine's rendering types (Material, Shader, textures, Sprite, Mesh, renderers, Camera, Light,
// Projector, Skybox, Graphics, GeometryUtility). Nothing is drawn: they hold the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; } }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public bool HasProperty(string n) => props.ContainsKey(n);
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0f;
		public void SetInt(string n, int i) => props[n] = (float)i;
		public int GetInt(string n) => (int)GetFloat(n);
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? v as Texture : null;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture { }

	public class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds();
				var b = new Bounds(verts[0], Vector3.zero);
				foreach (var v in verts) b.Encapsulate(v);
				return b;
			}
		}
	}

	public class MeshFilter : Component
	{
		Mesh instance;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh
		{
			get
			{
				if (instance == null && sharedMesh != null) { instance = new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices }; sharedMesh = instance; }
				return instance;
			}
			set { instance = sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		[System.NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Bounds bounds { get; set; }
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); instanced = false; } }
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material
		{
			get
			{
				if (shared.Length == 0) materials = new[] { new Material((Shader)null) { name = "Default-Material (Instance)" } };
				return materials[0];
			}
			set { if (shared.Length == 0) materials = new[] { value }; else { materials = materials; shared[0] = value; } }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> weights = new Dictionary<int, float>();
		public Mesh sharedMesh { get; set; }
		public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0f;
		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float orthographicSize = 2f;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GeometryUtility
	{
		// Six planes with normals pointing into the view frustum: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
			float halfV = camera.fieldOfView * 0.5f * Mathf.Deg2Rad, halfH = Mathf.Atan(Mathf.Tan(halfV) * camera.aspect);
			float ch = Mathf.Cos(halfH), sh = Mathf.Sin(halfH), cv = Mathf.Cos(halfV), sv = Mathf.Sin(halfV);
			Vector3 nl = r * ch + f * sh, nr = -r * ch + f * sh, nb = u * cv + f * sv, nt = -u * cv + f * sv;
			return new[]
			{
				new Plane(nl, p), new Plane(nr, p), new Plane(nb, p), new Plane(nt, p),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
			};
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal, e = bounds.extents;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (pl.GetDistanceToPoint(bounds.center) + reach < 0f) return false;
			}
			return true;
		}
	}
}
