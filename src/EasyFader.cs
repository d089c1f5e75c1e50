using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades out, loads a scene and fades back in. isInTransition stays true meanwhile, and a load
/// asked for during a transition is ignored.
/// </summary>
public class EasyFader : SingletonPermanent<EasyFader>
{
	public bool isInTransition;
	public float fadeTime = 0.25f;
	/// <summary>
	/// Cover of the screen: 0 clear, 1 black.
	/// </summary>
	public float alpha;

	public void LoadScene(int pBuildIndex)
	{
		Transition(() => SceneManager.LoadScene(pBuildIndex));
	}

	public void LoadScene(string pSceneName)
	{
		Transition(() => SceneManager.LoadScene(pSceneName));
	}

	void Transition(System.Action pLoad)
	{
		if (isInTransition)
		{
			return;
		}
		isInTransition = true;
		StartCoroutine(FadeAndLoad(pLoad));
	}

	IEnumerator FadeAndLoad(System.Action pLoad)
	{
		while (alpha < 1f)
		{
			alpha = Mathf.Min(1f, alpha + Time.deltaTime / fadeTime);
			yield return null;
		}
		pLoad();
		// The load happens at the end of this frame.
		yield return null;
		while (alpha > 0f)
		{
			alpha = Mathf.Max(0f, alpha - Time.deltaTime / fadeTime);
			yield return null;
		}
		isInTransition = false;
	}
}
