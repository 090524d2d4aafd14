/*
 * The program's start: does the engine's part for one small level. It builds level_0 from the
 * game's classes (grass, grass, a oneway tile, the point, along z), draws two strokes with the
 * pointer as a player would, steps frames and prints what happens.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;

public static class Program
{
	static void Report(LevelScene level, string what)
	{
		Console.WriteLine("== " + what);
		Console.WriteLine("   fallen tiles: " + string.Join(", ", level.tiles.Where(t => t.tag == "fallen").Select(t => t.name)));
		Console.WriteLine("   progress: " + level.progressText.text);
	}

	public static int Main()
	{
		Host.Reset();
		LevelScene level = LevelScene.Load("level_0", "grass", "grass", "oneway", "point");
		Host.Seconds(1.5f);
		Report(level, "level_0 loaded");

		level.Stroke(0, 1, 2);
		level.Walk();
		Report(level, "walked grass, grass, oneway");

		level.Stroke(2, 3);
		level.Walk();
		Host.Seconds(4f);
		Report(level, "walked to the point");
		Console.WriteLine("   done text: " + level.muki.levelDoneText.text);
		Console.WriteLine("   done panel shown: " + (level.donePanel.phase == 1));
		Console.WriteLine("   StorageManager.Level: " + StorageManager.Level);
		return level.donePanel.phase == 1 && Host.Errors.Count == 0 ? 0 : 1;
	}
}
