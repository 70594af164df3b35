/*
 * A serializable pair joining a CullingArea_Auto script with CullingOptions_Auto settings.
 */
using UnityEngine;

[System.Serializable]
public class CullingAreaSettings_Auto {
	
	public CullingArea_Auto script;
	public CullingOptions_Auto cullingOptions;
	
}
