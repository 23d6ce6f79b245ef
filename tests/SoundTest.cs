using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class SoundTest
{
	[Fact]
	public void TheZoneMusicDucksFollowsTheMusicSettingFadesOutAndBackInAndOneShotsDoNotStack()
	{
		Isolated.Run(typeof(SoundTest), nameof(Music));
	}

	static List<SoundPlayer.ClipInfo> Playing(SoundType type)
	{
		return Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_activeAudio
			.Where(clip => clip.soundType == type && clip.source != null && clip.source.isPlaying).ToList();
	}

	static void Music()
	{
		Game.Boot();
		List<string> errors = Screens.ErrorsFrom("SoundManager", "SoundPlayer");
		SoundManager sound = Singleton<SoundManager>.GetInstance;

		// The saved zone's music plays behind the title.
		EngineHost.Run(90);
		AudioSource music = Playing(SoundType.MUSIC_OUTERSANCTUM_0).Single().source;
		float full = music.volume;
		Assert.True(full > 0f);

		// Ducking lowers the music to half over the master fade.
		sound.SetVolume(0.5f);
		EngineHost.Run(60);
		Assert.Equal(full / 2f, music.volume, 2);
		sound.SetVolume(1f);
		EngineHost.Run(60);
		Assert.Equal(full, music.volume, 2);

		// The music setting silences the music only.
		Settings.musicEnabled = false;
		EngineHost.Run(2);
		Assert.Equal(0f, music.volume);
		Assert.True(Playing(SoundType.AMBIENT_OUTERSANCTUM_0).Single().source.volume > 0f);
		Settings.musicEnabled = true;
		EngineHost.Run(2);
		Assert.True(music.volume > 0f);

		// A one-shot asked again while it plays does not stack.
		sound.Play(SoundType.ANGEL_ATTACK_SWING, true);
		sound.Play(SoundType.ANGEL_ATTACK_SWING, true);
		Assert.Single(Playing(SoundType.ANGEL_ATTACK_SWING));

		// Fading out stops the music; a delayed fade-in brings it back after its delay.
		sound.FadeOutMusic();
		EngineHost.Run(150);
		Assert.Empty(Playing(SoundType.MUSIC_OUTERSANCTUM_0));
		sound.FadeInMusic(2f);
		EngineHost.Run(30);
		Assert.Empty(Playing(SoundType.MUSIC_OUTERSANCTUM_0));
		EngineHost.Run(35);
		AudioSource again = Playing(SoundType.MUSIC_OUTERSANCTUM_0).Single().source;
		float rising = again.volume;
		EngineHost.Run(30);
		Assert.True(again.volume > rising);
		Assert.Empty(errors);
	}
}
