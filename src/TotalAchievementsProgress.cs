/*
 * Scales this object's x by completed achievements over 120; for example, 30 completed gives 0.25.
 * Show and Hide toggle it.
 */
using UnityEngine;

public class TotalAchievementsProgress : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void UpdateProgress(){
		float progress = (float)GameSave.GetCompletedAchievementNum() / 120f;
		transform.localScale = new Vector3(progress, 1, 1);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void Show(){
		gameObject.SetActive(true);
	}
}
