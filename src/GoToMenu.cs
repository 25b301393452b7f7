using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenScene(){
		// Physics layer settings outlive scene loads, so collisions between layers 2 and 9 are
		// switched back on here.
		Physics2D.IgnoreLayerCollision (2, 9, false);
		SceneManager.LoadScene ("OpenScene");
	}
}
