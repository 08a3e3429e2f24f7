/*
 * Plays a title sequence driven by phase and counter. After a 4 s blank, each string flashes for
 * textTime with a sound, separated by blackTime of empty text. The credit then appears and holds 4
 * s, cross-fades to black over 1 s, and the ocean scene loads 3 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mainTitles : MonoBehaviour {
	public Text titleField;
	public Text credit;
	public string[] titleStrings;
	public float blackTime = 0.3f;
	public float textTime = 0.1f;
	public float counter;
	public int index;
	public bool black;
	public string phase = "title";

	// Use this for initialization
	void Start () {

		counter = 4.0f;
		index = 0;
		titleField.text = string.Empty;
		black = false;

		credit.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		counter -= Time.deltaTime;

		// TITLE PHASE
		if(phase == "title"){

			// black starts false, so the first expiry only waits blackTime before titleStrings[0]
			// shows. With an empty array, the sequence goes straight to the black phase.
			if(counter < 0){
				
				// SET TEXT FOR CURRENT STRING
				if(black){
					titleField.text = titleStrings[index];
					counter = textTime;
					index++;

					gameObject.GetComponent<AudioSource>().Play();
				}else{
					
					titleField.text = string.Empty;
					counter = blackTime;

					if(index >= titleStrings.Length){
						index = 0;
						phase = "black";
						counter = 4.0f;
					}
				}
				
				black = !black;
			}
		}

		// END TITLE
		else if(phase == "black"){
			if(counter < 0){
				credit.enabled = true;
				phase = "stay";
				counter = 4.0f;

			}
		}
		else if(phase == "stay"){
			if(counter < 0){
				credit.enabled = true;
				phase = "fade";
				counter = 3.0f;

				credit.CrossFadeColor(Color.black,1,false,true);

			}
		}
		else if(phase == "fade"){
			if(counter < 0){
				Debug.Log("DONE");
				SceneManager.LoadScene("ocean");
			}
		}
	}
}
