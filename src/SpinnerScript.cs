/*
 * Turns its RectTransform 10 degrees clockwise on every physics step, so its speed follows the
 * fixed timestep.
 */
using UnityEngine;

public class SpinnerScript : MonoBehaviour {

	private RectTransform rt;

    void Start () {
        rt = GetComponent<RectTransform>();
    }

    void FixedUpdate () {
        rt.Rotate(new Vector3(0, 0, -10f));
    }
}
