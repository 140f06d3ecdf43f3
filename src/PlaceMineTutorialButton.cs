/*
 * On click, sets tutorial stage 1 in the save, writes the save, and shows the stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaceMineTutorialButton : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void ClickF()
	{
		GameSave.SetTutorialProgress2 (1);
		GameSave.Save (false);
		GameObject.Find ("Canvas").GetComponent<GUIManager> ().SetTutorialStage2 (1);
	}
}
