// Stand-in for the NGUI toolkit: the widgets, button, grid, slider and tween that src/ uses,
// without drawing anything.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public virtual void MakePixelPerfect () {
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISpriteData {
	public string name;
	public int width;
	public int height;
}

/// <summary>A named set of blank placeholder sprites.</summary>
public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData> ();

	/// <summary>The sprite of that name, or null when the atlas lacks it.</summary>
	public UISpriteData GetSprite (string name) {
		return spriteList.Find (s => s.name == name);
	}
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>Takes the size of the sprite in the atlas, where it has one.</summary>
	public override void MakePixelPerfect () {
		var data = atlas == null ? null : atlas.GetSprite (spriteName);
		if (data != null) {
			width = data.width;
			height = data.height;
		}
	}
}

public class UIButtonColor : MonoBehaviour {
	public enum State {
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public State state { get; private set; }

	public void SetState (State state, bool instant) {
		this.state = state;
	}
}

/// <summary>A tap reaches onClick only while the button is enabled on an active object and its
/// collider, where it has one, is enabled.</summary>
public class UIButton : UIButtonColor {
	public string normalSprite;
	public List<Action> onClick = new List<Action> ();

	public bool isTappable {
		get {
			var collider = GetComponent<Collider> ();
			return enabled && gameObject.activeInHierarchy && (collider == null || collider.enabled);
		}
	}
}

/// <summary>Lays its active children out in a row along x, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200;
	public bool repositionNow;

	public void Reposition () {
		repositionNow = false;
		int i = 0;
		foreach (var child in GetComponentsInChildren<Transform> ()) {
			if (child.parent == transform) {
				child.localPosition = new Vector3 (cellWidth * i++, child.localPosition.y, child.localPosition.z);
			}
		}
	}
}

public class UISlider : MonoBehaviour {
	public float value;
}

/// <summary>Plays value from `from` to `to` over duration seconds, frame by frame.</summary>
public class TweenAlpha : MonoBehaviour {
	public float from = 0;
	public float to = 1;
	public float duration = 1;
	public float value;
	float startTime;
	bool forward = true;

	public void Play (bool forward) {
		this.forward = forward;
		startTime = Time.time;
		value = forward ? from : to;
	}

	void Update () {
		float t = Mathf.Clamp ((Time.time - startTime) / duration, 0, 1);
		value = forward ? from + (to - from) * t : to + (from - to) * t;
	}
}

public static class NGUITools {
	/// <summary>A new copy of the prefab as the last child of parent.</summary>
	public static GameObject AddChild (this GameObject parent, GameObject prefab) {
		var go = (GameObject)UnityEngine.Object.Instantiate (prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
