/*
 * Declares an empty component whose only member is a parameterless constructor.
 */
using UnityEngine;

public class AnimationEnd : MonoBehaviour {
	public AnimationEnd() {}
}
