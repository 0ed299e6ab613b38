// Stand-in for 2D Toolkit's sprites, text meshes and sprite animations (not the real library):
// only what the scripts call. Sprite names share one table of ids; the current name is kept
// readable for the host's output.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	static List<string> nombres = new List<string>();
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = new Vector3(1, 1, 1);

	public int GetSpriteIdByName(string nombre)
	{
		if (!nombres.Contains(nombre)) nombres.Add(nombre);
		return nombres.IndexOf(nombre);
	}

	public string nombre { get { return spriteId < nombres.Count ? nombres[spriteId] : ""; } }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public void Commit() { }
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public int frames = 1;
	public float fps = 10;
	public WrapMode wrapMode;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

// Un clip que no se repite se para solo tras sus cuadros
public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim;
	tk2dSpriteAnimationClip clip;
	bool reproduciendo;
	float inicio;

	public tk2dSpriteAnimationClip GetClipByName(string nombre)
	{
		foreach (tk2dSpriteAnimationClip c in anim.clips)
			if (c.name == nombre) return c;
		return null;
	}

	public int GetClipIdByName(string nombre) { return System.Array.IndexOf(anim.clips, GetClipByName(nombre)); }

	public void Play(int id)
	{
		clip = anim.clips[id];
		Play();
	}

	public void Play()
	{
		if (clip == null) clip = anim.clips[0];
		reproduciendo = true;
		inicio = Time.time;
	}

	public void Stop() { reproduciendo = false; }

	public bool Playing { get { return reproduciendo && (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop || Time.time - inicio < clip.frames / clip.fps); } }

	public bool IsPlaying(tk2dSpriteAnimationClip c) { return Playing && clip == c; }

	public string clip_actual { get { return clip == null ? "" : clip.name; } }
}
