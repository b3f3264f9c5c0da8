/*
 * Builds a menu with a music jukebox and an ambient source, then steps frames and seconds on host
 * to check music fades between tracks, UI sounds played by name and the music and SFX mute toggles
 * saved in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class sound_test : engine_test
{
	/// <summary>
	/// Builds the jukebox inside host.load and fills its music array in the given order with 60
	/// second clips named after each track.
	/// </summary>
	static music_jukebox_behavior jukebox(params string[] tracks)
	{
		music_jukebox_behavior j = null;
		host.load(() => {
			j = scenes.build<music_jukebox_behavior>("jukebox");
			j.music = new AudioClip[tracks.Length];
			for (int i = 0; i < tracks.Length; i++)
				j.music[i] = new AudioClip(tracks[i], 60f);
		});
		return j;
	}

	[Fact]
	public void sets_play_by_name_music_fades_between_tracks_and_the_mute_toggles_persist()
	{
		scenes.sound_master("SFX_UI_Main_Menu_Button_Selected", "SFX_UI_Dialogue_Open");
		scenes.boot();
		music_jukebox_behavior music = jukebox("Music_Gameplay_Main_Menu_Loop_Calm_Bm", "Music_Mission");
		ambient_sound_behavior ambient = null;
		host.load(() => ambient = scenes.build<ambient_sound_behavior>("ambient"));
		main_menu_behavior m = scenes.main_menu();
		host.seconds(1);
		Assert.Equal("Music_Gameplay_Main_Menu_Loop_Calm_Bm", music.audio.clip.name);
		Assert.Equal(1f, music.audio.volume, 2);

		globals.change_music("Music_Mission");
		// Three frames after a change the old track still plays at lowered volume, so the switch
		// to the new clip happens only after the fade out, within a second.
		host.frames(3);
		Assert.Equal("Music_Gameplay_Main_Menu_Loop_Calm_Bm", music.audio.clip.name);
		Assert.True(music.audio.volume < 1f);
		host.seconds(1);
		Assert.Equal("Music_Mission", music.audio.clip.name);
		Assert.Equal(1f, music.audio.volume, 2);
		globals.fade_out_music(1f);
		host.frames(3);
		Assert.InRange(music.audio.volume, 0.5f, 0.99f);

		AudioSource sfx = globals.sound_master.audio;
		scenes.click(m.mission_button);
		host.frame();
		Assert.Equal("SFX_UI_Main_Menu_Button_Selected", sfx.clip.name);

		host.seconds(6);
		scenes.click(m.back_button);
		host.seconds(6);
		scenes.click(m.mute_music_button);
		scenes.click(m.mute_sfx_button);
		host.frames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("mute_music"));
		Assert.Equal(1, PlayerPrefs.GetInt("mute_sfx"));
		Assert.True(music.audio.mute);
		Assert.True(ambient.audio.mute);
		// With SFX muted, playing a named sound adds nothing to the played list.
		int played = sfx.played.Count;
		globals.sound_master.play("SFX_UI_Dialogue_Open");
		Assert.Equal(played, sfx.played.Count);

		// init_mutes rereads the flags, so both mutes survive a reload from PlayerPrefs.
		globals.init_mutes();
		Assert.True(globals.music_muted && globals.sfx_muted);
		no_errors();
	}
}
