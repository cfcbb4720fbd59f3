// Stand-in for the Unity engine: assets - Resources (text files beside the game, blank art and sound), TextAsset, textures, sprites, clips, materials.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(TextAsset));
		internal static Object Load(string path, Type type)
		{
			string leaf = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = !Directory.Exists(dir) ? null : Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == leaf || Path.GetFileName(f) == leaf);
				return file == null ? null : new TextAsset { name = leaf, text = File.ReadAllText(file) };
			}
			// Any path gives a blank 64×64 texture, and likewise below a sprite, clip or material,
			// where Unity returns null for a missing asset.
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(64, 64) { name = leaf };
			if (type == typeof(Sprite)) { var s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)); s.name = leaf; return s; }
			if (type == typeof(AudioClip)) return new AudioClip { name = leaf };
			if (type == typeof(Material)) return new Material { name = leaf };
			return null;
		}
		public static Object[] FindObjectsOfTypeAll(Type type) => Player.TypedArray(type, Player.Components(true).Where(type.IsInstanceOfType));
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Each clip reports one second, unlike Unity's real length.
		/// </summary>
		public float length => 1f;
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
		/// <summary>
		/// Ignored here, as is the offset below, where Unity sets the named property.
		/// </summary>
		public void SetTexture(int nameID, Texture value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
	}

	public class Mesh : Object { }
}
