/*
 * Sets the orthographic half-height to half the screen height in pixels, so one world unit spans
 * one pixel. For example, 720 gives 360.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class FixCameraHeight: MonoBehaviour {
	
	void LateUpdate () {
		camera.orthographicSize = Screen.height / 2;
	}
}
