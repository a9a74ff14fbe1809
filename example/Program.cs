// The start: does the engine's part for the first scene, "LogoScreen": places a LogoScene whose fields hold
// blank placeholders and a CheckVersionNumber, runs frames of 1/30 s until the game asks for its next scene,
// and exits. Nothing is drawn or heard; the console shows what the game logged.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		string requested = null;
		Application.LevelLoadRequested += (name, additive) =>
		{
			if (name == Scenes.LOGO_SCREEN)
			{
				PlaceLogoScene();
			}
			else
			{
				requested = name;
			}
		};
		Application.LoadLevel(Scenes.LOGO_SCREEN);
		for (int frame = 0; requested == null && !Application.quitRequested && frame < 30 * 60; frame++)
		{
			Host.RunFrame(1f / 30f);
		}
		Console.WriteLine("After " + Time.time.ToString("0.0") + " s the game asked for the scene \"" + requested + "\".");
		return requested == null ? 1 : 0;
	}

	/// <summary>The objects of the LogoScreen scene: the logo, its sound and particles, and the version check.</summary>
	static void PlaceLogoScene()
	{
		GameObject check = new GameObject("CheckVersionNumber");
		check.SetActive(false);
		CheckVersionNumber checker = check.AddComponent<CheckVersionNumber>();
		checker.versionURL = Environment.GetEnvironmentVariable("GAME_VERSION_URL") ?? string.Empty;
		check.SetActive(true);

		GameObject logo = new GameObject("LogoScene");
		logo.SetActive(false);
		LogoScene scene = logo.AddComponent<LogoScene>();
		scene.logoPlaneMiladex = Placeholder("LogoPlane");
		scene.logoPlaneMiladex2 = Placeholder("LogoPlane2");
		scene.FullMiladexLogoBlocker = Placeholder("FullLogoBlocker");
		scene.MiladexTextBlocker = Placeholder("TextBlocker");
		scene.logoPlaneOwl = Placeholder("LogoPlaneOwl");
		scene.audioSrc = logo.AddComponent<AudioSource>();
		scene.popSound = new AudioClip("pop", 0.1f);
		scene.emitter = new GameObject("Particles").AddComponent<ParticleEmitter>();
		scene.checkVersionNumberLogic = checker;
		logo.SetActive(true);
	}

	/// <summary>A blank renderer standing for a piece of logo art.</summary>
	static Renderer Placeholder(string name)
	{
		return new GameObject(name).AddComponent<Renderer>();
	}
}
