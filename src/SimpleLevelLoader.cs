using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleLevelLoader : MonoBehaviour {

	/// <summary>
	/// The scene being left is remembered so the next scene can tell where the player came from.
	/// </summary>
	public void LoadLevel (int level) {
		GameManager.instance.lastLoadedScene = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (level);
	}
}
