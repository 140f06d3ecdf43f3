/*
 * On click, and only at tutorial progress 7, shows four achievements, advances the GUI and save to
 * stage 8, and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyAndWeaponsTutorialButton : MonoBehaviour
{
    void Start() { }
    void Update() { }
    public void OnClickEv()
    {
	    if (GameSave.GetTutorialProgress() == 7)
	    {
		    GameObject.Find("Canvas").GetComponent<GUIManager>().GetBaseGUI().SetVisibleAchievements(4);
		    GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(8);
		    GameSave.SetTutorialProgress2(8);
		    GameSave.Save(false);
	    }
    }
}
