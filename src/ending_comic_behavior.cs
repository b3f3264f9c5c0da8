using UnityEngine;

public class ending_comic_behavior: MonoBehaviour {
  public comic_book_behavior comic_book;
	
  // Update is called once per frame
	void Update () {
    // The comic book is destroyed once it ends, and then the goals are checked once as a victory.
    if ( ! comic_book ) {
      globals.mission_UI.goals_panel.check_goals( mission_result_enum.victory );
      enabled = false;
    }
	}
}
