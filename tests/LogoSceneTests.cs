/*
 * Runs the logo scene with a version checker and checks its timeline: the first two logos, the owl
 * logo later, three pops at rising pitch, and a request for the title screen at about eight
 * seconds. A second test points the checker at a local file holding store version 99.0.0 and
 * expects an update to be required. Both helpers build their objects inactive, fill in the fields,
 * then switch them on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The logo job: LogoScene and CheckVersionNumber as the start joins them.</summary>
public class LogoSceneTests
{
	const float Frame = 1f / 30f;

	static LogoScene PlaceLogoScene(CheckVersionNumber checker)
	{
		GameObject logo = new GameObject("LogoScene");
		logo.SetActive(false);
		LogoScene scene = logo.AddComponent<LogoScene>();
		scene.logoPlaneMiladex = new GameObject("Logo").AddComponent<Renderer>();
		scene.logoPlaneMiladex2 = new GameObject("Logo2").AddComponent<Renderer>();
		scene.FullMiladexLogoBlocker = new GameObject("Blocker").AddComponent<Renderer>();
		scene.MiladexTextBlocker = new GameObject("TextBlocker").AddComponent<Renderer>();
		scene.logoPlaneOwl = new GameObject("Owl").AddComponent<Renderer>();
		scene.audioSrc = logo.AddComponent<AudioSource>();
		scene.popSound = new AudioClip("pop", 0.1f);
		scene.emitter = new GameObject("Particles").AddComponent<ParticleEmitter>();
		scene.checkVersionNumberLogic = checker;
		logo.SetActive(true);
		return scene;
	}

	static CheckVersionNumber PlaceChecker(string url)
	{
		GameObject go = new GameObject("CheckVersionNumber");
		go.SetActive(false);
		CheckVersionNumber checker = go.AddComponent<CheckVersionNumber>();
		checker.versionURL = url;
		go.SetActive(true);
		return checker;
	}

	[Fact]
	public void LogoSceneShowsLogosPopsAndAsksForTheTitleScreen()
	{
		Host.Reset();
		string requested = null;
		float requestedAt = 0f;
		Application.LevelLoadRequested += (name, additive) => { requested = name; requestedAt = Time.time; };
		// With an empty URL, the check is complete on the second frame and no update is required.
		CheckVersionNumber checker = PlaceChecker(string.Empty);
		LogoScene scene = PlaceLogoScene(checker);

		Host.RunFrame(Frame);
		Assert.True(scene.logoPlaneMiladex.enabled && scene.logoPlaneMiladex2.enabled);
		Assert.False(scene.logoPlaneOwl.enabled);
		Assert.False(checker.IsCheckComplete);
		Host.RunFrame(Frame);
		Assert.True(checker.IsCheckComplete);
		Assert.False(checker.IsUpdateRequired);

		List<float> pitches = new List<float>();
		bool wasPlaying = false;
		// Runs frames until a load is requested or 20 s of game time pass, checking that the owl
		// stays hidden before 4.9 s.
		while (requested == null && Time.time < 20f)
		{
			Host.RunFrame(Frame);
			if (Time.time < 4.9f)
			{
				Assert.False(scene.logoPlaneOwl.enabled);
			}
			// A pitch is recorded only when the source goes from silent to playing, so each pop
			// counts once however many frames it lasts.
			if (scene.audioSrc.isPlaying && !wasPlaying)
			{
				pitches.Add(scene.audioSrc.pitch);
			}
			wasPlaying = scene.audioSrc.isPlaying;
		}
		Assert.True(scene.logoPlaneOwl.enabled);
		Assert.False(scene.logoPlaneMiladex.enabled);
		Assert.Equal(new[] { 1f, 1.2f, 1.5f }, pitches);
		Assert.Equal(Scenes.TITLE_SCREEN, requested);
		Assert.InRange(requestedAt, 7.9f, 8.2f);
		Assert.True(checker != null, "the version check is kept across the load");
	}

	[Fact]
	public void NewerStoreVersionRequiresAnUpdate()
	{
		Host.Reset();
		string file = Path.Combine(Path.GetTempPath(), "store-version.txt");
		File.WriteAllText(file, "99.0.0");
		// The file's path is turned into a file URI for versionURL.
		CheckVersionNumber checker = PlaceChecker(new System.Uri(file).AbsoluteUri);
		bool completed = false;
		checker.OnComplete += () => completed = true;
		checker.Check();
		// Waits up to 30 frames, one simulated second, for OnComplete to fire.
		for (int i = 0; i < 30 && !completed; i++)
		{
			Host.RunFrame(Frame);
		}
		Assert.True(completed);
		Assert.True(checker.IsUpdateRequired);
	}
}
