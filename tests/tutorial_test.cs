/*
 * Maps mission scene 0 to a tutorial scene and spawns an enemy carrying a tutorial element, then
 * walks the combat_basic step: the dialogue shows with time stopped, a click on the darkener
 * replaces it with the arrow, tapping the enemy hides the arrow, and the step is stored once the
 * enemy dies.
 */
using UnityEngine;
using Xunit;

public class tutorial_test : engine_test
{
	[Fact]
	public void a_tutorial_step_shows_its_dialogue_and_arrow_ends_on_its_condition_and_is_stored()
	{
		scenes.boot();
		// This entry makes mission init load the tutorial scene additively instead of the regular
		// combat scene.
		globals.tutorial_scene = new tutorial_scene_class[] { new tutorial_scene_class { scene = 0, step = tutorial_step_enum.combat_basic, tutorial_scene = "ms tutorial combat" } };
		globals.set_current_mission(0);
		globals.start_mission();
		host.frame();
		scenes.mission_UI();
		host.load(() => scenes.build<mission_init_behavior>("init"));
		host.frame();
		Assert.Contains("ms tutorial combat", Application.additive_loaded);
		Assert.DoesNotContain("ms m1 combat", Application.additive_loaded);

		enemy_behavior prefab = scenes.enemy_prefab("dummy", 1, null);
		host.prefab(() => {
			tutorial_element_behavior t = prefab.gameObject.AddComponent<tutorial_element_behavior>();
			t.type = tutorial_element_type_enum.button;
			t.text = "tap enemy";
			t.dialogue = new dialogue_entry_class[] { new dialogue_entry_class { text = "tutorial intro", sfx = "" } };
			return prefab.gameObject;
		});
		combat_maingame_behavior c = scenes.combat(3, prefab.gameObject);
		// Waits for the dialogue to show, with 300 frames as the limit.
		host.frames_until(() => globals.mission_UI.dialogue_panel.showing, 300);
		host.frame();
		Assert.Equal("dialogue tutorial intro", globals.mission_UI.dialogue_panel.message.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(globals.mission_UI.tutorial_arrow.active);

		scenes.click(globals.mission_UI.darkener);
		host.frames_until(() => globals.mission_UI.tutorial_arrow.active, 100);
		host.frame();
		Assert.Equal("tutorial tap enemy", globals.mission_UI.tutorial_arrow.label.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(globals.tutorial_step_finished(tutorial_step_enum.combat_basic));

		enemy_behavior e = c.enemy[0];
		UICamera.press(e.button.gameObject);
		host.frame();
		UICamera.release(e.button.gameObject);
		host.frame();
		Assert.False(globals.mission_UI.tutorial_arrow.active);
		host.frames_until(() => e.state == enemy_state_enum.dying, 300);
		// The test sends die itself once the enemy reaches the dying state, and only then is the
		// step finished, while rush stays unfinished.
		e.model.SendMessage("die");
		host.frames_until(() => globals.tutorial_step_finished(tutorial_step_enum.combat_basic), 300);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_finished_combat_basic"));
		Assert.False(globals.tutorial_step_finished(tutorial_step_enum.rush));
		no_errors();
	}
}
