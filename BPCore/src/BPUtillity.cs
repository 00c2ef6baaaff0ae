using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the UI and the board: delayed calls, layer changes and image sizing.
/// </summary>
public static class BPUtillity
{
	/// <summary>
	/// Coroutine that runs the action once the delay in seconds has passed.
	/// </summary>
	public static IEnumerator SleepEndEvent(Action endEvent, float sleepTime)
	{
		yield return Yielders.WaitForSeconds(sleepTime);
		endEvent();
	}

	/// <summary>
	/// Coroutine that runs the action when the animator has finished playing the named state.
	/// </summary>
	public static IEnumerator ActionEndAnimation(Animator animator, string stateName, Action endEvent)
	{
		// The state change starts on the next frame.
		yield return null;

		while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			yield return null;

		endEvent();
	}

	public static IEnumerator LocalPositionMove(Transform target, Vector3 startPos, Vector3 destPos, float moveTime)
	{
		float time = 0f;
		while (time < moveTime)
		{
			target.localPosition = Vector3.Lerp(startPos, destPos, time / moveTime);
			time += Time.deltaTime;
			yield return null;
		}
		target.localPosition = destPos;
	}

	/// <summary>
	/// True while the pointer is over any UI element that takes raycasts.
	/// </summary>
	public static bool IsPointerOverUIObject()
	{
		if (EventSystem.current == null)
			return false;

		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		return results.Count > 0;
	}

	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			SetLayerRecursively(child.gameObject, layer);
	}

	public static void SetSortingLayer(GameObject go, int sortingLayerID)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
			renderer.sortingLayerID = sortingLayerID;
	}

	public static void SetImageNativeFixedSize(Image image, float fixedSize, bool isEnlargeable = true)
	{
		SetImageNativeFixedSize(image, fixedSize, 0f, isEnlargeable);
	}

	/// <summary>
	/// Sets the sprite's native size, then scales it evenly so its longer side is fixedSize less
	/// the margin. Unless isEnlargeable, a smaller sprite keeps its native size.
	/// </summary>
	public static void SetImageNativeFixedSize(Image image, float fixedSize, float margin, bool isEnlargeable)
	{
		image.SetNativeSize();

		Vector2 size = image.rectTransform.sizeDelta;
		float longerSide = Mathf.Max(size.x, size.y);
		float targetSize = fixedSize - margin;
		if (longerSide <= 0f || (!isEnlargeable && longerSide <= targetSize))
			return;

		image.rectTransform.sizeDelta = size * (targetSize / longerSide);
	}

	/// <summary>
	/// Reads "RRGGBB".
	/// </summary>
	public static Color hexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		return new Color32(r, g, b, 255);
	}
}
