using UnityEngine;

/// <summary>
/// Very simple script that can be attached to buttons. Will switch the scene to the specified level when clicked.
/// </summary>
[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick ()
	{
		// A null or empty name makes the click do nothing.
		if (!string.IsNullOrEmpty(levelName))
		{
            if (levelName=="select")
            {
                // Assigned before ShowPause so the panel can load the scene; this replaces any
                // earlier callback.
                MyShop.Ins.pauseMenu = () => {

                    UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
                    
                };

                MyShop.Ins.ShowPause();
                Debug.Log("current sceneName =" +UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
            }
			
		}
	}
}
