/*
 * Loads the scene named by _level, either automatically during Awake or Start as chosen by _load,
 * or on demand from the inspector context menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {

    enum LoadOn
    {
        None,
        Awake,
        Start
    }

    [SerializeField] LoadOn _load;
    [SerializeField] string _level;
    [SerializeField] string loadSceneName;

    void Awake()
    {
        if (_load == LoadOn.Awake)
        {
            LoadLevel();
        }
    }

    void Start()
    {
        if (_load == LoadOn.Start)
        {
            LoadLevel();
        }
    }

    [ContextMenu("Load Level")]
    void LoadLevel()
    {
        print("loading level");
        // Loads _level when the scene named loadSceneName is not loaded.
        if (!SceneManager.GetSceneByName(this.loadSceneName).isLoaded)
        {
            Application.LoadLevel(_level);
        }

        // Also loads when loadSceneName is loaded and is the only scene open.
        if (SceneManager.GetSceneByName(this.loadSceneName).isLoaded && SceneManager.sceneCount == 1)
        {
            Application.LoadLevel(_level);
        }
    }
}
