/*
 * Wraps Transition for one scene. In async mode Start begins loading at once with activation held
 * back, and PerformTransition hands over that pending load instead of the name.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
	public string scene = "<Insert scene name>";
	public float duration = 1.0f;
	public Color color = Color.black;
	public bool isAsy;
	public AsyncOperation asyLevelLoad;

	void Start() {
		if (isAsy) {
			asyLevelLoad = UnityEngine.Application.LoadLevelAsync (scene);
			asyLevelLoad.allowSceneActivation = false;

		}
	}

	public void PerformTransition()
	{
		if (isAsy) {
			Transition.LoadAsyLevel(asyLevelLoad, duration, color);
		}
		else{
			Transition.LoadLevel(scene, duration, color);
		}

	}
}
