/*
 * Base of every test: the stand-in engine's state is static, so tests run one at a time, each
 * from a reset engine and reset game statics, and each ends with no exception logged by the game.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		OrbitController.track = OrbitController.xVelocity = OrbitController.yVelocity = 0f;
		SplashController.directRun = false;
		MukiController.lastOpenedScene = string.Empty;
	}

	public void Dispose()
	{
		Assert.Empty(Host.Errors);
	}

	protected static bool Logged(string firebaseEvent)
	{
		return Firebase.Analytics.FirebaseAnalytics.events.Any(e => e.Key == firebaseEvent);
	}
	protected static bool Sent(string analyticsEvent, string key, object value)
	{
		return UnityEngine.Analytics.Analytics.events.Any(e => e.Key == analyticsEvent && Equals(e.Value[key], value));
	}
}
