using UnityEngine;

public class QuitGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void OnClick() {
		// This has no effect in the Editor and only quits a built player.
		Application.Quit ();
	}
}
