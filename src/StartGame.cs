using UnityEngine;
using UnityEngine.SceneManagement;


public class StartGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadGame() {
		// LevelScene must be in the build settings to load by name.
		SceneManager.LoadScene ("LevelScene");
	}
}
