/*
 * Loads the GamePlay scene as soon as this object starts.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {

    // Use this for initialization    
    IEnumerator Start()
    {
        Application.LoadLevel("GamePlay");
        yield return 0;
    }
}
