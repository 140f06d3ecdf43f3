/*
 * In Start, finds the object named Game and calls StartGame on its Game component.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class StartGameScript : MonoBehaviour {

    private Game m_game;

	void Start() {
        m_game = GameObject.Find("Game").GetComponent<Game>();
        m_game.StartGame();
	}

	void Update() {

	}
}
