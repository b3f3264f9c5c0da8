/*
 * Detects swipe gestures from the first touch or, when there is no touch, from the left mouse
 * button, polled in FixedUpdate. A press records a start point. Once the pointer moves more than
 * threshold times the screen width from it, direction is set to the dominant axis and diagonal to
 * the quadrant. The start point then moves to the current position so a continued drag can
 * register a new swipe. Releasing clears both values, and reset clears them along with the press
 * state.
 */
using UnityEngine;

public class swipe_catcher_behavior : MonoBehaviour {
    public float threshold = .1f;

    Vector2 start_pos;
    bool touch_started;

    swipe_direction_enum _direction;
    swipe_diagonal_enum _diagonal;

    #region properties
    public swipe_direction_enum direction { get { return _direction; } }
    public swipe_diagonal_enum diagonal { get { return _diagonal; } }
    #endregion

    public void reset() {
        _direction = swipe_direction_enum.none;
        _diagonal = swipe_diagonal_enum.none;
        touch_started = false;
    }

	void Start () {
	
	}

    void set_start_pos(Vector2 v) {
        start_pos = v;
    }

    void check_end_pos(Vector2 end_pos) {
        Vector2 delta = end_pos - start_pos;
        // The threshold is a fraction of the screen width, and the comparison uses squared
        // lengths. With width 1000 and threshold 0.1, the pointer must move more than 100 pixels.
        float d = (Screen.width * threshold);
        bool beyond_threshold = (delta.sqrMagnitude > (d * d));
        if (beyond_threshold) {
            // The axis with the larger movement decides direction, and the other axis picks the
            // diagonal. A delta of (-150, 20) gives left and up_left.
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) {
                if (delta.x < 0) {
                    _direction = swipe_direction_enum.left;
                    if (delta.y < 0) _diagonal = swipe_diagonal_enum.down_left;
                    else _diagonal = swipe_diagonal_enum.up_left;
                } else {
                    _direction = swipe_direction_enum.right;
                    if (delta.y < 0) _diagonal = swipe_diagonal_enum.down_right;
                    else _diagonal = swipe_diagonal_enum.up_right;
                }
            } else {
                if (delta.y < 0) {
                    _direction = swipe_direction_enum.down;
                    if (delta.x < 0) _diagonal = swipe_diagonal_enum.down_left;
                    else _diagonal = swipe_diagonal_enum.down_right;
                } else {
                    _direction = swipe_direction_enum.up;
                    if (delta.x < 0) _diagonal = swipe_diagonal_enum.up_left;
                    else _diagonal = swipe_diagonal_enum.up_right;
                }
            }
            // Restarting from the end point means each further threshold-length of travel can
            // report a new swipe, and direction keeps its last value until then.
            start_pos = end_pos;
        }
    }

	void FixedUpdate () {
        // A touch that is ending or cancelled counts as released, as does the case with no touch
        // and no mouse button down.
        if (Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled) {
            if (touch_started == false) set_start_pos(Input.touches[0].position);
            else check_end_pos(Input.touches[0].position);
            touch_started = true;
        } else if (Input.GetMouseButton(0)) {
            if (touch_started == false) set_start_pos(Input.mousePosition);
            else check_end_pos(Input.mousePosition);
            touch_started = true;
        } else {
            touch_started = false;
            _direction = swipe_direction_enum.none;
            _diagonal = swipe_diagonal_enum.none;
        }
	}
}
