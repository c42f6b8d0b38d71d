// Stand-in for Unity's audio, rendering and particle components and assets (UnityEngine.AudioClip,
// AudioSource, Renderer, TrailRenderer, ParticleEmitter, Light, Material, Texture2D, Sprite):
// plain objects that keep their fields; no sound or picture.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public static List<string> played = new List<string>();
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Only records the clip's name, or "(none)" for a null clip, in played; Unity plays the
		/// clip at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { played.Add(clip ? clip.name : "(none)"); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TrailRenderer : Renderer
	{
		public float time, startWidth, endWidth;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public int emitted;
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { emitted++; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) { emitted++; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite : Object { }
}
