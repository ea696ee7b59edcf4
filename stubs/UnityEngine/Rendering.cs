// Plain stand-in for Unity's rendering types (not the engine): nothing is drawn; renderers,
// materials (colours by property name), textures, sprites, lights and cameras hold their settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool on = true;
		public bool enabled { get => on; set => on = value; }
		public Material sharedMaterial;
		[NonSerialized] Material own;
		// The first read gives this renderer its own copy, as in Unity; an assigned material is used as it is.
		public Material material
		{
			get { if (own == null) own = sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return own; }
			set { own = sharedMaterial = value; }
		}
		public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
		public bool isVisible => on && go.activeInHierarchy;
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}
	public class Mesh : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
		}
		internal override Object Duplicate() => new Material(this) { name = name + "(Clone)" };
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		// An unset colour reads as white.
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
		public void SetColor(string name, Color value) => colors[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
		public void SetFloat(string name, float value) => floats[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
		public void SetTexture(string name, Texture value) => textures[name] = value;
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		// The enabled camera of the scene's active objects tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.objects)
					if (!g.destroyed && g.tag == "MainCamera" && g.InScene && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
	}
}
