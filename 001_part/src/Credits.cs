/*
 * Draws an immediate-mode menu on each OnGUI pass: buttons that open web pages, then three sliders
 * whose values, each between -3 and 3, are copied on every pass into the x, y and z of DynRot on
 * the LightShaftGenerator attached to window. Slider positions persist in the public fields
 * between passes.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class credits : MonoBehaviour
{
	
	/// <summary>
	/// Each slider reads its current value from these fields and writes the moved value back, so
	/// the values must outlive a single pass.
	/// </summary>
	public float sliderx;
	public float slidery;
	public float sliderz;
	
	/// <summary>
	/// Must hold a LightShaftGenerator; otherwise the casts below fail.
	/// </summary>
	public Transform window = null;


	public void OnGUI()
	{
		if (GUILayout.Button ("Models created by JORDAN SAMPLE"))
			Application.OpenURL("http://portfolio-artist.example/portfolio");
		if (GUILayout.Button ("Alzheimer LightShafts developer"))
			Application.OpenURL("http://lightshafts-dev.example/p/what-is-alzheimer-studio.html");
		if (GUILayout.Button ("Buy Alzheimer LightShafts"))
			Application.OpenURL("https://www.assetstore.unity3d.com/#/content/13196");
		if (GUILayout.Button ("Alzheimer LightShafts forum page"))
			Application.OpenURL("http://forum.unity3d.com/threads/214905-Light-shaft-system");
			
			
#region window
		GUILayout.Label ("Window shaft's x axis rotation speed");
		sliderx = GUI.HorizontalSlider (
	     	   new Rect(0,120,200,30), 
	     	   sliderx, 
	     	   -3, 
	     	   3);
	     	   
		GUILayout.Label ("Window shaft's y axis rotation speed");	
		slidery = GUI.HorizontalSlider (
	     	   new Rect(0,145,200,30), 
	     	   slidery,
	     	   -3,
	     	   3);
	   
	   	GUILayout.Label ("Window shaft's z axis rotation speed");
		sliderz = GUI.HorizontalSlider (
	     	   new Rect(0,170,200,30), 
	     	   sliderz, 
	     	   -3, 
	     	   3);
	     	    
		((LightShaftGenerator)window.GetComponent(typeof(LightShaftGenerator))).DynRot.z = sliderz;
		((LightShaftGenerator)window.GetComponent(typeof(LightShaftGenerator))).DynRot.y = slidery;
		((LightShaftGenerator)window.GetComponent(typeof(LightShaftGenerator))).DynRot.x = sliderx;
#endregion
	}





}
