// Stand-in for 2D Toolkit (tk2d): sprites, tiled and clipped sprites, text meshes, the sprite animator,
// the tk2d camera and UI buttons. The art is missing, so every sprite is a blank placeholder of one size
// and every animation clip lasts one placeholder length.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>The size of the blank placeholder that stands in for the missing art.</summary>
	public static readonly Vector3 PlaceholderSize = new Vector3(64f, 64f, 0f);

	private static readonly List<string> _spriteNames = new List<string>();

	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;
	[SerializeField] private int _spriteId;

	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public string spriteName { get { return _spriteNames.Count > _spriteId ? _spriteNames[_spriteId] : string.Empty; } }

	/// <summary>Sprite names get ids in the order they are first asked for.</summary>
	public void SetSprite(string name)
	{
		int id = _spriteNames.IndexOf(name);
		if (id < 0) { id = _spriteNames.Count; _spriteNames.Add(name); }
		_spriteId = id;
	}

	public void SetSprite(int newSpriteId) { _spriteId = newSpriteId; }

	public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, PlaceholderSize); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = new Vector2(PlaceholderSize.x, PlaceholderSize.y);

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] private Rect _clipRect = new Rect(0, 0, 1, 1);

	public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] private string _text = string.Empty;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;

	public string text { get { return _text; } set { _text = value ?? string.Empty; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

/// <summary>Each clip lasts ClipLength of scaled time, then AnimationCompleted is called once.</summary>
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	public const float ClipLength = 0.3f;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip _clip;
	private float _time;
	private bool _playing;
	private bool _paused;

	public tk2dSpriteAnimationClip CurrentClip { get { return _clip; } }
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	/// <summary>Starts that clip; a clip already playing is not restarted.</summary>
	public void Play(string name)
	{
		if (_playing && _clip != null && _clip.name == name) return;
		_clip = new tk2dSpriteAnimationClip { name = name };
		Play();
	}

	/// <summary>Plays the current clip from its start.</summary>
	public void Play()
	{
		if (_clip == null) return;
		_time = 0;
		_playing = true;
		_paused = false;
		Sprite.SetSprite(_clip.name);
	}

	public void Stop() { _playing = false; }
	public void Pause() { _paused = true; }
	public void Resume() { _paused = false; }

	private void Update()
	{
		if (!_playing || _paused) return;
		_time += Time.deltaTime;
		if (_time < ClipLength) return;
		_playing = false;
		if (AnimationCompleted != null) AnimationCompleted(this, _clip);
	}
}

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}

/// <summary>A button: a click sends SendMessageOnClickMethodName to sendMessageTarget.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	public void SimulateClick()
	{
		if (sendMessageTarget != null && SendMessageOnClickMethodName != string.Empty)
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
	}
}
