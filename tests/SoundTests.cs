/*
 * Checks the game's sounds through the clips each AudioSource records in played, and through the
 * output of the "sounds" command. The tests cover the switch from menu music to game music and
 * back, the cues of a mine and of the blackhole fatality, the ragdoll's fire loop, and the mixer
 * volumes set from the options, which Restart must read back from the save.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	/// <summary>
	/// Joins the recorded clip names in play order, for example "menuMusic,gameMusic".
	/// </summary>
	static string Names(AudioSource source)
	{
		return string.Join(",", source.played.ConvertAll(c => c.name));
	}

	[Fact]
	public void TheRoundHasItsMusicAndTheWeaponsTheirCues()
	{
		NewPlayerInGame();
		AudioSource music = Get<AudioSource>("SoundManager/music");
		Assert.Equal("menuMusic", Names(music));
		Place("CreateMine", 960, 110);
		Run("call Game LoadGameScene", "frames 60");
		Assert.Equal("menuMusic,gameMusic", Names(music));

		Run("touch mine(Clone) ragdoll/legL/legL1", "frames 1");
		Assert.Contains("mineExplosion", Names(Get<AudioSource>("ragdoll")));

		Run("call Game StopPlay", "frames 1");
		// Stopping the round goes back to the menu music, which keeps playing in a loop.
		Assert.Equal("menuMusic,gameMusic,menuMusic", Names(music));
		Assert.True(music.isPlaying && music.loop);
	}

	[Fact]
	public void TheBlackholeFatalityLoopsItsSoundUntilTheRoundIsStopped()
	{
		EffectsTests.RoundWith("CreateBlackhole 1160 490");
		EffectsTests.DownToTorso(0.5f);
		// The hole's next pull breaks the body.
		Run("frames 30");
		AudioSource idle = Get<AudioSource>("blackholeality(Clone)");
		Assert.True(idle.isPlaying && idle.loop);
		Assert.Equal("blackholeality_idle", idle.clip.name);
		Assert.Equal("blackhole_dota", Names(Get<AudioSource>("SoundManager/fatality")));

		Run("call Game StopPlay", "frames 1");
		Assert.False(idle.isPlaying);
	}

	[Fact]
	public void ABurningRagdollLoopsTheSoundManagersFireClip()
	{
		EffectsTests.RoundWith("CreateDiscoBall 960 940");
		Run("sounds");
		string sounds = Run("frames 240", "sounds");
		Assert.Contains("ragdoll/idle_sound: ragdollFireIdle (loop)", sounds);
		Assert.DoesNotContain("gameMusic", sounds);

		// The ragdoll burns on and off; asking for the loop again while it plays keeps it playing.
		AudioSource fire = Get<AudioSource>("ragdoll/idle_sound");
		// The fire comes and goes, so this waits up to 60 frames for the loop to be playing before
		// it is asked for again.
		for (int i = 0; i < 60 && !fire.isPlaying; i++) Run("frames 1");
		Assert.True(fire.isPlaying);
		SoundManager.PlayRagdollIdleFire(true, 1);
		Assert.True(fire.isPlaying);
	}

	[Fact]
	public void VolumesSetWithTheOptionsOpenReachTheMixerAndAreReadBackAfterARestart()
	{
		NewPlayerInGame();
		// With the options closed, the same level gives -25 dB.
		Run("key Escape", "frames 60", "call Canvas MusicLEvel 0.5");
		Assert.Contains("mixer MusicExposedVolume: -25.0 dB", Run("sounds"));
		Run("call Canvas OptionsShow", "call Canvas MusicLEvel 0.5", "call Canvas EffectsLevel 0.1");
		string mixer = Run("sounds");
		// With the options open, the expected values equal 20·log10 of the level: 0.5 gives -6.0
		// dB and 0.1 gives -20.0 dB.
		Assert.Contains("mixer MusicExposedVolume: -6.0 dB", mixer);
		Assert.Contains("mixer SoundExposedVolume: -20.0 dB", mixer);

		Restart();
		mixer = Run("frames 30", "sounds");
		Assert.Contains("mixer MusicExposedVolume: -6.0 dB", mixer);
		Assert.Contains("mixer SoundExposedVolume: -20.0 dB", mixer);
	}
}
