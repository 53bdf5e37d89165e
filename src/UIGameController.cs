using UnityEngine;

public class UIGameController : MonoBehaviour {
	public GameObject RestartButton;

	public GameObject InfoButton;
	public GameObject InfoPanel;
    public static UIGameController runtime;


    void Awake()
    {

    }

	// Use this for initialization
	void Start () {
		ShowInfo ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void  ShowInfoPanel(bool isShow) {
		InfoPanel.SetActive (isShow);
	}

	public void ShowInfo(){
		ShowInfoPanel (true);
	}

	public void HideInfo(){
		ShowInfoPanel (false);
	}

	public void RestartGame() {
		// Restarting reloads the gameplay scene.
		Application.LoadLevel ("Gameplay");
	}
}
