using UnityEngine;
using UnityEngine.UI;

public class TutorialMsg1Text : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Subscribes so the text follows language changes; nothing here ever unsubscribes.
		Localization.Instance.OnChangeLang += UpdateText;
		UpdateText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void UpdateText(){
		GetComponent<Text>().text = Localization.GetText("tutorial_msg_1");
	}
}
