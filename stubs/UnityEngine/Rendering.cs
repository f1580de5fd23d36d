// Plain stand-in of Unity's API: renderers, meshes, materials, textures, sprites, camera, 2D colliders and raycast.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off }
	public enum ReflectionProbeUsage { Off }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }
		/// <summary>
		/// Unity's material getter gives the renderer its own copy of the material. This stub
		/// returns the shared one.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public ShadowCastingMode shadowCastingMode { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public sealed class Mesh : Object
	{
		Vector3[] v = new Vector3[0]; Vector2[] u = new Vector2[0];
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])u.Clone(); } set { u = (Vector2[])value.Clone(); } }
		public int[] triangles { get; set; }
		public Vector3[] normals { get; set; }
		/// <summary>
		/// This stub does nothing, where Unity computes the mesh's normals.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it doesn't know. This stub always returns a new
		/// Shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetInt(string name, int value) { props[name] = value; }
		public void SetTextureScale(string name, Vector2 value) { props[name + "_ST"] = value; }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_Offset"] = value; }
		public Vector2 GetTextureScale(string name) { return props.TryGetValue(name + "_ST", out var v) ? (Vector2)v : Vector2.one; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Bounds bounds { get; private set; }
		public Vector4 border { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
			return new Sprite { bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size) };
		}
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		/// <summary>
		/// This stub always maps as an orthographic, unrotated camera and ignores the orthographic
		/// flag.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			var p = transform.position;
			return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * w, p.y + (position.y / Screen.height * 2 - 1) * h, p.z + position.z);
		}
	}

	public class Collider2D : Behaviour { public Vector2 offset { get; set; } }
	public sealed class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public struct RaycastHit2D { public Collider2D collider { get; internal set; } }

	public static class Physics2D
	{
		// a point query: the last-created enabled BoxCollider2D on an active object whose world box holds origin
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var hit = new RaycastHit2D();
			foreach (var g in EngineLoop.all)
				if (g.activeInHierarchy) foreach (var c in g.components)
					if (c is BoxCollider2D b && b.enabled)
					{
						Vector3 s = g.transform.lossyScale;
						Vector2 ctr = g.transform.position + Vector3.Scale(s, b.offset), half = Vector3.Scale(s, b.size) * 0.5f;
						if (System.Math.Abs(origin.x - ctr.x) <= System.Math.Abs(half.x) && System.Math.Abs(origin.y - ctr.y) <= System.Math.Abs(half.y)) hit.collider = b;
					}
			return hit;
		}
	}
}
