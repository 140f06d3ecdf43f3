using UnityEngine;
using Steamworks;

public class MySteamAchievements : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private const string ACH_BEGINNING = "BEGINNING";

	/// <summary>
	/// Only sets the achievement locally; Steam must already be initialised for the call to
	/// succeed.
	/// </summary>
	public static void SendBeginningAchievement(){
		SteamUserStats.SetAchievement(ACH_BEGINNING);
	}
}
