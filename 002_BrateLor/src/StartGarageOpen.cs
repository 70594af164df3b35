/*
 * Scene component whose constructor, Start and Update methods all do nothing.
 */
using UnityEngine;

public class StartGarageOpen : MonoBehaviour
{
	public StartGarageOpen()
	{

	}

	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
