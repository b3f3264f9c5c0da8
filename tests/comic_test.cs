/*
 * Builds a comic book in code and checks that taps step through its panels and pages, and that the
 * ending comic leads to the goals check with a victory. comic makes one page per argument, each
 * with that many panels, and places page p at x = p × 1000. Turning from page 0 to page 1
 * therefore slides the book to x = -1000. tap clicks a component and then runs 15 frames, so each
 * turn has time to settle. The second test uses the dialogue panel, where each tap on the darkener
 * shows the next line and the panel closes after the last one.
 */
using UnityEngine;
using Xunit;

public class comic_test : engine_test
{
	static comic_book_behavior comic(params int[] panels)
	{
		comic_book_behavior book = null;
		host.load(() => {
			UIRoot root = new GameObject("comic ui").AddComponent<UIRoot>();
			book = scenes.build<comic_book_behavior>("comic book", root.transform);
			book.comic_ui = root;
			book.page = new comic_page_behavior[panels.Length];
			for (int p = 0; p < panels.Length; p++)
			{
				book.page[p] = scenes.child("page " + p, book.transform).AddComponent<comic_page_behavior>();
				book.page[p].transform.localPosition = new Vector3(p * 1000, 0, 0);
				book.page[p].panel = new comic_panel_behavior[panels[p]];
				for (int i = 0; i < panels[p]; i++)
					book.page[p].panel[i] = scenes.child("panel " + i, book.page[p].transform).AddComponent<comic_panel_behavior>();
			}
		});
		return book;
	}

	static void tap(Component c)
	{
		scenes.click(c);
		host.frames(15);
	}

	[Fact]
	public void taps_turn_panels_and_pages_and_the_ending_comic_leads_to_the_goals_check()
	{
		scenes.boot();
		globals.set_current_mission(0);
		scenes.mission_UI();
		// Loading the ending comic adds the "ms ending" scene additively, which the assertion on
		// the next line confirms.
		globals.load_ending_comic("ms ending");
		Assert.Contains("ms ending", Application.additive_loaded);
		// Two pages: page 0 holds two panels and page 1 holds one.
		comic_book_behavior book = comic(2, 1);
		ending_comic_behavior ending = null;
		host.load(() => {
			ending = new GameObject("ending").AddComponent<ending_comic_behavior>();
			ending.comic_book = book;
		});
		host.frames(2);
		Assert.True(globals.mission_UI.comic_book_active);
		Assert.True(book.page[0].active);
		Assert.False(book.page[1].active);

		// The first tap only moves to page 0's second panel, so the page is not done until the
		// second tap.
		tap(book.button);
		Assert.False(book.page[0].done);
		tap(book.button);
		Assert.True(book.page[0].done);
		// One second is given for the turn, after which page 1 is active and the book has shifted
		// by one page width.
		host.seconds(1);
		Assert.True(book.page[1].active);
		Assert.Equal(new Vector3(-1000, 0, 0), book.transform.localPosition);
		Assert.DoesNotContain("ms results", Application.additive_loaded);

		tap(book.button);
		// After the tap on the last panel of the last page, the Unity object counts as false
		// because it has been destroyed, and the results scene has been loaded.
		Assert.False(book);
		Assert.Contains("ms results", Application.additive_loaded);
		Assert.Equal(mission_result_enum.victory, globals.mission_result);
		no_errors();
	}

	[Fact]
	public void dialogue_lines_advance_on_a_tap_and_the_panel_closes_after_the_last()
	{
		scenes.boot();
		scenes.mission_UI();
		host.frame();
		dialogue_panel_behavior d = globals.mission_UI.dialogue_panel;
		d.dialogue = new dialogue_entry_class[] {
			new dialogue_entry_class { speaker = dialogue_speaker_enum.steel, text = "one", sfx = "" },
			new dialogue_entry_class { speaker = dialogue_speaker_enum.steel, text = "two", right = true, sfx = "" },
		};
		// Assigning the lines is enough to open the panel with the first line and show the
		// darkener.
		Assert.True(d.showing);
		Assert.Equal("dialogue one", d.message.text);
		Assert.True(globals.mission_UI.darkener.active);
		tap(globals.mission_UI.darkener);
		Assert.Equal("dialogue two", d.message.text);
		// A line marked right puts the message at message_x_right.
		Assert.Equal(d.message_x_right, d.message.transform.localPosition.x);
		tap(globals.mission_UI.darkener);
		Assert.False(d.showing);
		no_errors();
	}
}
