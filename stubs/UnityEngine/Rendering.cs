// Stand-in for the Unity engine's rendering types (Camera, renderers, materials, shaders, meshes,
// textures): plain data holders, nothing is drawn. A camera projects points with its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public DepthTextureMode depthTextureMode;
		public TransparencySortMode transparencySortMode;

		// Objects carry no tags here: the main camera is the enabled camera on the active "Main Camera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (go.destroyed || go.name != "Main Camera" || !go.activeInHierarchy)
						continue;
					Camera c = (Camera)go.FindComponent(typeof(Camera));
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>
		/// The aspect is always the screen's 1280/720, about 1.78, and the camera's rect is never
		/// read, unlike Unity, where a camera's aspect follows its viewport rect.
		/// </summary>
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f)
				return new Vector3(0f, 0f, local.z);
			return new Vector3((local.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}

		Vector3 ScreenToLocal(Vector3 position, float depth)
		{
			float h = HalfHeight(depth);
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			return new Vector3(nx * h * Aspect, ny * h, depth);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ScreenToLocal(position, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
			return new Ray(transform.position, transform.rotation * ScreenToLocal(position, 1f));
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;

		public Material sharedMaterial { get; set; }
		public bool receiveShadows { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool useLightProbes { get; set; }

		// This renderer's own copy of its shared material (a blank one when there is none).
		public Material material
		{
			get
			{
				if (mMaterial == null)
				{
					mMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
					sharedMaterial = mMaterial;
				}
				return mMaterial;
			}
			set
			{
				mMaterial = value;
				sharedMaterial = value;
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
		// Nothing is skinned: the baked mesh is left empty.
		public void BakeMesh(Mesh mesh)
		{
			mesh.Clear();
		}
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		internal Material() : this(Shader.Find("Diffuse"))
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			name = source.name;
			foreach (var pair in source.textures)
				textures[pair.Key] = pair.Value;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public Texture mainTexture
		{
			get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
			set { textures["_MainTex"] = value; }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		/// <summary>
		/// Both of these setters do nothing in this stub, and mainTextureScale and
		/// mainTextureOffset stay separate fields, unlike Unity, where these calls set the
		/// texture's scale and offset.
		/// </summary>
		public void SetTextureScale(string propertyName, Vector2 scale)
		{
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
		}
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, whose Shader.Find returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color32[] colors32 { get; set; } = new Color32[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors32 = new Color32[0];
		}

		/// <summary>
		/// Bounds and normals are never computed in this stub, unlike Unity, which recalculates
		/// them from the vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}

		// The meshes' vertices, moved by their matrices, uvs and triangles, one after another.
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null)
					continue;
				foreach (int index in c.mesh.triangles)
					t.Add(index + v.Count);
				foreach (Vector3 p in c.mesh.vertices)
					v.Add(c.transform.MultiplyPoint(p));
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh mMesh;

		public Mesh mesh
		{
			get { return mMesh ?? (mMesh = new Mesh()); }
			set { mMesh = value; }
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
	}

	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2,
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index)
		{
		}
	}
}
