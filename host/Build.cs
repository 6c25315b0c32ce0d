/*
 * Builds scene objects through small helpers. Obj makes every named GameObject, either inactive or
 * active and either parented or at the root. The other helpers call Obj and then add one component
 * each: labels, sprites, tap buttons, particles and pictures. Two of them instead give an existing
 * object a box collider or an audio source.
 */
using UnityEngine;

/// <summary>
/// Small helpers the scene builders use: objects, widgets, buttons, colliders.
/// </summary>
public static partial class Scenes
{
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		// The object is switched off before it is parented, so it starts inactive no matter what
		// state its parent is in; a null parent leaves it at the root.
		if (!active) g.SetActive(false);
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject At(GameObject g, float x, float y)
	{
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var label = Obj(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static T Sprite<T>(string name, GameObject parent, string sprite, bool active = true) where T : UISprite, new()
	{
		var s = Obj(name, parent, active).AddComponent<T>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A button whose taps reach the receiver's Click with the button's name.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject receiver, bool active = true)
	{
		var b = Obj(name, parent, active);
		b.AddComponent<UIButton>();
		// The button itself holds no handler: the adapter holds the receiver, and Buttons gives
		// every button in its list the same receiver.
		b.AddComponent<OnClickAdapter>().receiver = receiver;
		return b;
	}

	static void Buttons(GameObject parent, GameObject receiver, params string[] names)
	{
		foreach (string name in names) Button(name, parent, receiver);
	}

	static ParticleSystem Particles(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<ParticleSystem>();
	}

	static T Box<T>(GameObject g, bool trigger, float x, float y, float width, float height) where T : Collider, new()
	{
		var box = g.AddComponent<T>();
		box.isTrigger = trigger;
		// The box is centered at (x, y) in the object's own space and is 1 deep; for example, a
		// height of 2 centered at y 1 spans y 0 to 2.
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(width, height, 1);
		return box;
	}

	static T WithAudio<T>(GameObject g) where T : Component, new()
	{
		g.AddComponent<AudioSource>();
		return g.AddComponent<T>();
	}

	static UITexture Picture(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<UITexture>();
	}
}
