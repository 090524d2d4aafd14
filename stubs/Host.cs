/*
 * The stand-in engine's own entry (not a Unity API): the part a Unity player plays. It registers
 * scene builders by name, loads scenes, steps frames, feeds the pointer and resets everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	public static class Host
	{
		// Exceptions thrown by the game's messages and coroutines, which Unity logs and goes on.
		public static List<Exception> Errors { get { return Engine.errors; } }

		public static void Register(string scene, Action build) { Engine.builders[scene] = build; }
		public static void LoadScene(string scene) { Engine.LoadNow(scene); }

		public static void Step(int frames = 1, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(deltaTime);
		}
		public static void Seconds(float seconds) { Step(Mathf.RoundToInt(seconds * 60f)); }

		public static void Press(Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.down = Input.held = true;
		}
		public static void Move(Vector2 screenPoint) { Input.mousePosition = screenPoint; }
		public static void Release()
		{
			Input.held = false;
			Input.up = true;
		}

		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.values.Clear();
			UnityEngine.Analytics.Analytics.events.Clear();
			Firebase.Analytics.FirebaseAnalytics.events.Clear();
			Firebase.Database.FirebaseDatabase.DefaultInstance.tree.Clear();
			Facebook.Unity.FB.IsInitialized = false;
			Facebook.Unity.FB.activations = 0;
			Application.openedUrls.Clear();
			Application.isShowingSplashScreen = false;
			Application.targetFrameRate = -1;
			QualitySettings.shadows = ShadowQuality.All;
			Social.progress.Clear();
			Graphics.blits.Clear();
			Screen.width = 1280;
			Screen.height = 720;
		}
	}
}
