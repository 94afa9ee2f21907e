// Stand-in for the 2D Toolkit sprite classes: sprites, sprite collections and sprite animations.
// A sprite id is the sprite name's index in its collection. Only the state is kept (colour, scale,
// sprite, current clip, paused); nothing is drawn and frames do not advance by themselves.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];
}

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = new Vector3(1, 1, 1);

	// The index of the name in the collection, or -1 when the collection has no such sprite.
	public int GetSpriteIdByName(string name)
	{
		if (Collection == null)
		{
			return -1;
		}
		return System.Array.IndexOf(Collection.spriteNames, name);
	}

	public void SetSpriteIdByName(string name)
	{
		int id = GetSpriteIdByName(name);
		if (id < 0)
		{
			Debug.LogError("tk2dSprite: no sprite named " + name + " in the collection");
			return;
		}
		spriteId = id;
	}

	// The name of the current sprite, or null when the id is not in the collection.
	public string GetSpriteName()
	{
		if (Collection == null || spriteId < 0 || spriteId >= Collection.spriteNames.Length)
		{
			return null;
		}
		return Collection.spriteNames[spriteId];
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim;
	// Pause sets it; only the caller clears it (Play leaves it as it is).
	public bool paused;

	tk2dSpriteAnimationClip currentClip;

	public void Play(string name)
	{
		if (anim != null)
		{
			foreach (tk2dSpriteAnimationClip clip in anim.clips)
			{
				if (clip.name == name)
				{
					Play(clip);
					return;
				}
			}
		}
		Debug.LogError("tk2dAnimatedSprite: no clip named " + name);
	}

	// Plays one of the library's clips, chosen at random.
	public void PlayRandom()
	{
		if (anim == null || anim.clips.Length == 0)
		{
			Debug.LogError("tk2dAnimatedSprite: no clips to play");
			return;
		}
		Play(anim.clips[Random.Range(0, anim.clips.Length)]);
	}

	public void Pause()
	{
		paused = true;
	}

	// The clip becomes current and its first frame is shown.
	void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		if (clip.frames.Length > 0)
		{
			SwitchCollectionAndSprite(clip.frames[0].spriteCollection, clip.frames[0].spriteId);
		}
	}
}
