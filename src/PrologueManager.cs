/*
 * Plays the prologue screen: music starts, the prologue text scrolls upward over 30 seconds, and
 * then the skip button and scrolling text are hidden while the next prompt and tap area appear.
 * ChangeScene plays a sound and loads the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class PrologueManager : MonoBehaviour
{
	public GameObject textPrologue;
	public GameObject textNext;
	public GameObject skipButton;
	public GameObject tapArea;

	Sequence seq;

	private void Start()
	{
		SoundManager.Instance.PlayBGM(5);
		Prologue();
	}
	void Update()
    {
    }
	void Prologue()
	{
		float height = Screen.currentResolution.height;
		skipButton.SetActive(true);
		RectTransform textR = textPrologue.GetComponent<RectTransform>();

		// SetRelative makes the target an offset, so the text rises by the screen height minus 300
		// from where it starts.
		textR.DOMove(new Vector3(0, Screen.height - 300, 0), 30).SetRelative().OnComplete(() =>
		{
			textNext.SetActive(true);
			textPrologue.SetActive(false);
			skipButton.SetActive(false);
			tapArea.SetActive(true);
		});
	}
	public void ChangeScene()
	{
		SoundManager.Instance.PlaySE(3);
		SceneManager.LoadScene("main");
	}
	
}
