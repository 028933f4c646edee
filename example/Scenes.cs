// The start's scene list: each scene name the scripts load, with the code that builds it.
using UnityEngine;

public static class Scenes
{
	// Registers "Main Menu", "LevelMenu" and "game" with the engine.
	public static void RegisterAll()
	{
		Engine.RegisterScene("Main Menu", MenuScenes.BuildMainMenu);
		Engine.RegisterScene("LevelMenu", MenuScenes.BuildLevelMenu);
		Engine.RegisterScene("game", GameScene.Build);
	}
}
