/*
 * Return starts an asynchronous load of "SceneA", replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResourcePreload : MonoBehaviour {

	public void Return ()
    {
        SceneManager.LoadSceneAsync("SceneA");
    }

}
