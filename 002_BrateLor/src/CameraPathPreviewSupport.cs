/*
 * Reports preview support as always on, with empty accompanying text.
 */
using UnityEngine;

public class CameraPathPreviewSupport
{
	public static bool previewSupported {
		get {
			return true;
		}
	}
	public static string previewSupportedText {
		get {
			return string.Empty;
		}
	}
}
