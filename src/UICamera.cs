/*
 * Keeps an orthographic camera's vertical extent at height world units, also in the editor, and
 * exposes the matching width.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UICamera : MonoBehaviour
{
	Camera cam;

	public float width { get; private set; }
	public static UICamera instance { get; private set; }

	public float height;
	public bool pixelPerfect;

	int W;
	int H;
	float screenAspect;

	void Start()
	{
		cam = GetComponent<Camera>();
	}

	void Update()
	{
		instance = this;
		W = Screen.width;
		H = Screen.height;
		screenAspect = (float)W / H;

		cam.orthographic = true;
		if (pixelPerfect)
		{
			// In pixel-perfect mode one world unit equals one screen pixel.
			height = H;
		}
		cam.orthographicSize = height / 2f;
		// For a 1920×1080 screen with height 10, the width is about 17.78.
		width = screenAspect * height;
		instance = this;
	}
}
