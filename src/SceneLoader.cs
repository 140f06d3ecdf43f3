/*
 * Loads building_scene additively in Start, keeping the current scene loaded.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	void Start () {
        SceneManager.LoadScene("building_scene", LoadSceneMode.Additive);
	}
	
	void Update () {
	}
}
