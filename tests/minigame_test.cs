/*
 * Plays the rhythm minigame through its expanding ring and checks that taps inside the window
 * count as hits, misses count as fails, and after twenty rings the ring shuts off. The back button
 * then loads the main menu. The second test checks how many chevrons the strength challenge shows
 * for each side's progress.
 */
using UnityEngine;
using Xunit;

public class minigame_test : engine_test
{
	[Fact]
	public void rings_tapped_in_the_window_are_hits_twenty_end_it_and_back_loads_the_menu()
	{
		scenes.sound_master();
		rhythm_minigame_behavior game = null;
		host.load(() => {
			game = scenes.build<rhythm_minigame_behavior>("rhythm");
			game.expand_speed = new float_range { min = 0.5f, max = 1f };
		});
		host.frame();
		robro_expander_behavior ring = game.expander;

		// a stray tap on a small ring is ignored
		host.frames(3);
		// Three frames in, the ring is still small, so a tap on the miss button leaves the fail
		// count at 0.
		scenes.click(game.miss_button);
		host.frame();
		Assert.Equal("0", game.fails_label.text);
		for (int i = 0; i < 18; i++)
		{
			// A tap counts as a hit while the ring's scale is within half of wiggle from 1;
			// eighteen such taps give 18 wins.
			host.frames_until(() => Mathf.Abs(ring.scale - 1) < game.wiggle / 2, 100);
			UICamera.press(ring.button.gameObject);
			host.frame();
		}
		Assert.Equal("18", game.wins_label.text);
		// one ring grows past the window, one is tapped as a miss
		host.frames_until(() => game.fails_label.text == "1", 100);
		host.frames_until(() => ring.scale > 0.6f, 100);
		// Tapping once the scale is over 0.6 adds a second fail; 18 hits plus 2 fails use up all
		// twenty rings, so none remain.
		scenes.click(game.miss_button);
		host.frame();
		Assert.Equal("2", game.fails_label.text);
		Assert.Equal("0", game.remaining_label.text);
		host.frame();
		Assert.False(ring.active);

		UICamera.press(game.back_button.gameObject);
		host.frame();
		Assert.Equal("ms main menu", Application.loadedLevelName);
		no_errors();
	}

	[Fact]
	public void the_strength_challenge_shows_each_sides_chevrons()
	{
		strength_challenge_behavior s = null;
		host.load(() => s = scenes.build<strength_challenge_behavior>("challenge"));
		s.max_color = Color.green;
		s.enemy_color = Color.red;
		host.frame();
		s.reset();
		s.max_progress = 3;
		s.enemy_progress = 2.5f;
		host.frame();
		UISprite[] chevrons = System.Array.FindAll(s.GetComponentsInChildren<UISprite>(), c => c.name.EndsWith("(Clone)"));
		// Each side gets STRENGTH_CHALLENGE_GOAL - 1 cloned chevrons.
		Assert.Equal(2 * ((int)globals.STRENGTH_CHALLENGE_GOAL - 1), chevrons.Length);
		Assert.Equal(3, System.Array.FindAll(chevrons, c => c.color == Color.green).Length);
		// Progress 3 colors three chevrons green, and progress 2.5 colors only two red.
		Assert.Equal(2, System.Array.FindAll(chevrons, c => c.color == Color.red).Length);
		no_errors();
	}
}
