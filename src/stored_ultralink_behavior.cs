/*
 * Holds the references for one stored ultralink: its model, button, reticle anchor, optional
 * plasma grid and code string. code_set starts at -1.
 */
using UnityEngine;

public class stored_ultralink_behavior : MonoBehaviour {
    public GameObject model;
    public button_behavior button;
    public Transform reticle_pos;
    public GameObject plasma_grid;
    public string code;

    public int code_set = -1;

    public bool model_showing {
        get { return model.active; }
        set { model.SetActiveRecursively(value); }
    }

    public void hide_plasma_grid() {
        // The plasma grid is optional, and hiding it does nothing when none is assigned.
        if (plasma_grid) plasma_grid.SetActiveRecursively(false);
    }
}
