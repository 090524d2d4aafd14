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

	protected static T Make<T>(string name, Vector3 position = new Vector3(), Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
	// A ScreenFader with the black image that it fades.
	protected static ScreenFader MakeFader()
	{
		ScreenFader fader = Make<ScreenFader>("fader");
		fader.faderObj = new GameObject("black");
		fader.faderimg = fader.faderObj.AddComponent<UnityEngine.UI.Image>();
		return fader;
	}
	// Registers the scene's builder, loads it and steps one frame.
	protected static void Load(string scene, Action build)
	{
		Host.Register(scene, build);
		Host.LoadScene(scene);
		Host.Step();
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
