using UnityEngine;

public class CharachterWalkingSoundControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.gameObject.GetComponent<AudioSource>().mute = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the sound mutes as soon as walking clears.
		if(StaticVariables.walking){
            this.gameObject.GetComponent<AudioSource>().mute = false;
        }else{
            this.gameObject.GetComponent<AudioSource>().mute = true;
        }
	}
}
