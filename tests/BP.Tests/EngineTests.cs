/*
 * Checks components that disable their object after a set time, by stepping a simulated engine in
 * fixed 0.1 second frames; the engine is reset before and after each test.
 */
using System;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	[Collection("Engine")]
	public class EngineTests : IDisposable
	{
		private const float kFrame = 0.1f;

		public EngineTests()
		{
			EngineHost.Reset();
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}

		private static T MakeEffect<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		[Fact]
		public void DisableAfterTime_TimeScaleZeroHoldsTheCountdown()
		{
			DisableAfterTime effect = MakeEffect<DisableAfterTime>("effect");
			effect.m_time = 1f;
			// Half of the 1 second countdown passes; ten seconds at time scale zero add nothing,
			// so six more frames reach 1.1 seconds and deactivate it.
			EngineHost.RunFrames(5, kFrame);

			Time.timeScale = 0f;
			EngineHost.RunSeconds(10f, kFrame);
			Assert.True(effect.gameObject.activeSelf);

			Time.timeScale = 1f;
			EngineHost.RunFrames(6, kFrame);
			Assert.False(effect.gameObject.activeSelf);
		}

		[Fact]
		public void DisableAfterTime_ReusedEffectGetsTheFullTimeAgain()
		{
			DisableAfterTime effect = MakeEffect<DisableAfterTime>("effect");
			effect.m_time = 1f;
			EngineHost.RunFrames(11, kFrame);
			Assert.False(effect.gameObject.activeSelf);

			effect.gameObject.SetActive(true);
			// Reactivating restarts the countdown: 0.9 seconds leaves it on, and two more frames
			// reach 1.1 seconds.
			EngineHost.RunFrames(9, kFrame);
			Assert.True(effect.gameObject.activeSelf);

			EngineHost.RunFrames(2, kFrame);
			Assert.False(effect.gameObject.activeSelf);
		}

		[Fact]
		public void Disabler_DisableAfterTime_FinishesAfterItsWait()
		{
			Disabler disabler = MakeEffect<Disabler>("flyingObject");

			disabler.DisableAfterTime(1f);
			// Nine frames are 0.9 of the 1 second wait.
			EngineHost.RunFrames(9, kFrame);
			Assert.True(disabler.gameObject.activeSelf);

			EngineHost.RunFrames(2, kFrame);
			Assert.False(disabler.gameObject.activeSelf);
		}
	}
}
