/*
 * Each Toggle call swaps which of the two assigned objects is active.
 */
using UnityEngine;

public class ToggleBetweenGO : MonoBehaviour
{
	[SerializeField]
	private GameObject firstGO;
	[SerializeField]
	private GameObject secondGO;

	/// <summary>
	/// Starts true whatever the objects' real state, so the first Toggle always hides firstGO and
	/// shows secondGO.
	/// </summary>
	private bool firstActive = true;

	public void Toggle()
	{
		if (firstActive)
		{
			firstGO.SetActive(false);
			secondGO.SetActive(true);
			firstActive = false;
		}
		else
		{
			firstGO.SetActive(true);
			secondGO.SetActive(false);
			firstActive = true;
		}
	}
}
