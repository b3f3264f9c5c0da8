using UnityEngine;

/// <summary>
/// The dialogue a section shows once when it starts; done is set when it has been handed to the
/// dialogue panel.
/// </summary>
public class starting_dialogue_behavior : MonoBehaviour {
	public dialogue_entry_class[] dialogue;
	public bool done = false;
}
