/*
 * Starts a coroutine, by name, that waits for the end of the frame and then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuataVik;

public class Simulation : MonoBehaviour {

    void Start() {
        StartCoroutine("SimulationRoutine");
    }

    IEnumerator SimulationRoutine() {

        yield return new WaitForEndOfFrame();
    }
}
