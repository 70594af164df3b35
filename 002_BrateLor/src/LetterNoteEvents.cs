/*
 * Exposes StartRead and EndRead as callable hooks whose bodies are empty.
 */
using UnityEngine;

public class LetterNoteEvents : MonoBehaviour {

	public void StartRead() {
	
	}

	public void EndRead() {
	
	}
}
