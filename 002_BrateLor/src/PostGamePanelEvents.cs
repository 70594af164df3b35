/*
 * Runs the end-of-game sequence: EndGame shows the panel, plays the final clip, then fades a
 * series of messages in and out on endGameText until the player presses Submit three times, and
 * finally fades in the close button. Update and the postGame coroutine share checkForEnter and
 * callBeenMade; the coroutine opens the input window and waits for Update to close it. ResetGame
 * fades everything out, rewinds currentMessage and loads nextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PostGamePanelEvents : MonoBehaviour
{
	[SerializeField]
	private Text endGameText;

	[SerializeField]
	private GameObject payButton;

	[SerializeField]
	private GameObject continueButton;

	[SerializeField]
	private GameObject postGameCloseButton;

	[SerializeField]
	private Text parenLine, loveLine;

	[SerializeField]
	private string nextScene;

	[SerializeField]
	private List<string> messages = new List<string>();

	[SerializeField]
	private List<float> timings = new List<float>();

	/// <summary>
	/// Index into messages; Start, NextMessage and resetGame are the only writers.
	/// </summary>
	private int currentMessage;

	[SerializeField]
	private bool callBeenMade;

	[SerializeField]
	public bool PaymentOrContinue;

	private bool checkForEnter;

	private int enters;

	// Use this for initialization
	void Start()
	{
		currentMessage = 0;
		// Throws if messages is empty, so at least one entry must be configured.
		endGameText.text = messages[currentMessage];
	}

	// Update is called once per frame
	void Update()
	{
		if (checkForEnter && !callBeenMade)
		{
			// Counts presses only while postGame is waiting; the third press sets callBeenMade and
			// restarts the count at zero.
			if (Input.GetButtonDown("Submit"))
			{
				enters += 1;
				if (enters == 3)
				{
					callBeenMade = true;
					enters = 0;
				}
			}
		}

	}

	public void NextMessage()
	{
		// Stops at the last entry, so extra calls keep showing the final message.
		if (currentMessage < messages.Count - 1)
		{
			currentMessage += 1;
			endGameText.text = messages[currentMessage];
		}
	}

	public void ResetGame()
	{
		StartCoroutine(resetGame());
	}

	public void EndGame()
	{
		StartCoroutine(postGame());
	}

	public void SetPaymentOrContinue()
	{
		PaymentOrContinue = true;
	}

	public void OpenPayScreen()
	{
		Application.OpenURL("http://game.example/#share");
	}

	private IEnumerator resetGame()
	{
		// These two fades are started without waiting and run alongside the 0.5 second button
		// fade, so all three finish at about the same time.
		StartCoroutine(lerpText(0, endGameText));
		StartCoroutine(lerpText(0, loveLine));
		yield return StartCoroutine(lerpButton(1, 0f, 0.5f, postGameCloseButton));
		GameGUIManager.Instance.Hide("PostGamePanel");
		GameGUIManager.Instance.Hide("PostGameCloseButton");
		currentMessage = 0;
		endGameText.text = messages [currentMessage];
		GameManager.Instance.LoadLevel(nextScene, false);
		yield return null;
	}

	private IEnumerator lerpText(float endAlpha, Text text)
	{
		float t = 0f;
		float startAlpha = text.color.a;
		float seconds = 0.5f;
		// With seconds at 0.5 and a 60 fps frame time of about 0.0167, t grows by about 0.033 per
		// frame, taking roughly 30 frames; the last step can push t past 1, which Mathf.Lerp
		// clamps to endAlpha.
		while (t <= 1f)
		{
			t += Time.deltaTime / seconds;
			Color color = text.color;
			color.a = Mathf.Lerp(startAlpha, endAlpha, t);
			text.color = color;
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	private IEnumerator lerpButton(float startAlpha, float endAlpha, float time, GameObject button)
	{
		float t = 0f;
		float seconds = time;
		// The button needs an Image and a child Text, or the loop fails on a null reference.
		Image image = button.GetComponent<Image>();
		Text text = button.GetComponentInChildren<Text>();
		while (t <= 1f)
		{
			t += Time.deltaTime / seconds;
			Color color = text.color;
			Color imageColor = image.color;
			color.a = Mathf.Lerp(startAlpha, endAlpha, t);
			imageColor.a = Mathf.Lerp(startAlpha, endAlpha, t);
			text.color = color;
			image.color = imageColor;
			yield return new WaitForEndOfFrame();
		}
		yield return null;
		yield return null;
	}

	private IEnumerator postGame()
	{
		GameGUIManager.Instance.Show("PostGamePanel");
		NewConductor.Instance.PlayNextClip(0f, 0.5f, GameManager.Instance.ClipsDictionary ["FinalMessage"], false);

		yield return new WaitForSeconds(5f);
		yield return StartCoroutine(lerpText(1f, endGameText));
		// timings needs at least two entries, and messages needs four distinct ones, for each of
		// the three NextMessage calls to show new text.
		yield return new WaitForSeconds(timings[0]);
		yield return StartCoroutine(lerpText(0f, endGameText));
		NextMessage();
		yield return StartCoroutine(lerpText(1f, endGameText));
		yield return new WaitForSeconds(timings[1]);
		yield return StartCoroutine(lerpText(0f, endGameText));
		NextMessage();
		yield return StartCoroutine(lerpText(1f, endGameText));
		yield return StartCoroutine(lerpText(1f, parenLine));
		checkForEnter = true;
		// Suspends until Update has counted three Submit presses.
		yield return new WaitUntil(() => callBeenMade == true);
		checkForEnter = false;
		// Cleared so the next run of the sequence waits for new input again.
		callBeenMade = false;
		yield return StartCoroutine(lerpText(0f, endGameText));
		yield return StartCoroutine(lerpText(0f, parenLine));
		NextMessage();
		yield return StartCoroutine(lerpText(1f, endGameText));
		yield return StartCoroutine(lerpText(1f, loveLine));
		Debug.Log("showing post game close button");
		GameGUIManager.Instance.Show("PostGameCloseButton");
		StartCoroutine(lerpButton(0, 1f, 0.5f, postGameCloseButton));
		yield return null;
	}
}
