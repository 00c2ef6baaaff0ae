/*
 * Shows no progress and ends its animation at once, running the end callback immediately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneTransitionBasic : SceneTransition
{
	public override void SetProgressValue(float p, string d)
	{
	
	}

	public override void PlayAnimation()
	{
		isAnimating = false;
	}

	public override void EndAnimation(Action AnimationDone)
	{
		isAnimating = false;
		AnimationDone();
	}
}
