// Stand-in for NGUI (outside code, not to be had here): a small working replacement written from the game's
// calls. Labels and sprites keep what is set; UIGrid lays out its children; TweenPosition moves between from and
// to over duration in real time; NGUITools adds live copies of prefabs; UICamera keeps its list.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
	public Sprite normalSprite2D;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>Puts the active children in a row, one cell apart.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children)
		{
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
		}
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	float factor;
	int direction;

	public void PlayForward() => direction = 1;
	public void PlayReverse() => direction = -1;

	public void ResetToBeginning()
	{
		direction = 0;
		factor = 0f;
		Apply();
	}

	void Update()
	{
		if (direction == 0) return;
		factor = Math.Clamp(factor + direction * RealTime.deltaTime / duration, 0f, 1f);
		Apply();
		if (factor == 0f || factor == 1f) direction = 0;
	}

	void Apply() => transform.localPosition = from + (to - from) * factor;
}

public static class NGUITools
{
	/// <summary>A live copy of prefab under parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) => Engine.Clone(prefab, parent.transform);

	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) => min >= max ? min : UnityEngine.Random.Range(min, max + 1);
}

public static class RealTime
{
	public static float deltaTime => Time.unscaledDeltaTime;
}

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	public void Remove(T item)
	{
		int i = Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return;
		Array.Copy(buffer, i + 1, buffer, i, --size - i);
		buffer[size] = default;
	}
}

public class UICamera : MonoBehaviour
{
	public static BetterList<UICamera> list = new BetterList<UICamera>();
	/// <summary>The camera that handles NGUI's events: the first in the list.</summary>
	public static UICamera eventHandler => list.size > 0 ? list.buffer[0] : null;

	void Awake() => list.Add(this);
	void OnDestroy() => list.Remove(this);
}

public class UIRoot : MonoBehaviour
{
	/// <summary>The object that, shown, blocks NGUI's input.</summary>
	public static GameObject layer;
}
