using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	// ~*~ BUTTON CODE STARTS HERE ~*~

    public void SelectColorblindType (int selected)
    {

    }

	/// <summary>
	/// Application.Quit has no effect inside the editor.
	/// </summary>
	public void SelectQuit () {
		Application.Quit();
	}

	// ~*~ BUTTON CODE ENDS HERE ~*~
}
