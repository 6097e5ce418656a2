/*
 * Holds a reference to a person's man object, which KillScript checks and hides on a kill.
 */
using UnityEngine;

public class ManScript : MonoBehaviour {

	public GameObject man;

	void Start () {
	}
}
