/*
 * Scene component whose constructor, Start and Update methods all do nothing.
 */
using UnityEngine;

public class CreditsStart : MonoBehaviour
{
	public CreditsStart()
	{

	}

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}
