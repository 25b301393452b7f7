using UnityEngine;
using UnityEngine.SceneManagement;

public class InfiniteMode : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// InfiniteScene must be in the build settings to load by name.
	/// </summary>
	public void LoadCrazy() {
		SceneManager.LoadScene ("InfiniteScene");
	}
}
