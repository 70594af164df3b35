/*
 * Shows multi-page text one page at a time. SetTexts loads the pages and shows the first; OpenRead
 * then sets which navigation buttons are visible; NextPage and PreviousPage step through pages,
 * toggling the buttons at each end and scrolling back to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReadPanelEvents : MonoBehaviour
{
	private int currentPage;

	[SerializeField]
	private Text readText;

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private GameObject previousButton, nextButton;

	private List<string> pageTexts = new List<string>();

	// Use this for initialization
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetTexts(List<string> pages)
	{
		// Keeps a reference to the caller's list; throws on an empty list.
		pageTexts = pages;
		currentPage = 0;
		readText.text = pageTexts [currentPage];
	}

	public void NextPage()
	{
		if (currentPage < pageTexts.Count - 1)
		{
			currentPage += 1;
			if (currentPage == 1)
			{
				previousButton.SetActive(true);
			}
			if (currentPage == pageTexts.Count - 1)
			{
				nextButton.SetActive(false);
			}
			readText.text = pageTexts [currentPage];
			scrollRect.verticalNormalizedPosition = 1f;
		}
	}

	public void PreviousPage()
	{
		if (currentPage > 0)
		{
			currentPage -= 1;
			if (currentPage == 0)
			{
				previousButton.SetActive(false);
			}
			// True only just after leaving the last page: with 3 pages, stepping from 2 to 1 gives
			// 1 == 3 - 2.
			if (currentPage == pageTexts.Count - 2)
			{
				nextButton.SetActive(true);
			}
			readText.text = pageTexts [currentPage];
			scrollRect.verticalNormalizedPosition = 1f;
		}
	}

	public void ClosePage()
	{
		// Needs an object tagged Player that carries an InteractionFSM.
		InteractionFSM player = GameObject.FindGameObjectWithTag("Player").GetComponent<InteractionFSM>();
		player.CloseRead();
	}

	public void OpenRead()
	{
		previousButton.SetActive(false);
		Debug.Log(pageTexts.Count);
		if (pageTexts.Count == 1)
		{
			nextButton.SetActive(false);
		}
		else
		{
			nextButton.SetActive(true);
		}
	}
}
