using UnityEngine;

/// <summary>
/// Attaching this script to a game object causes it to force its own viewport rect to keep its screen size constant
/// when compared to the size of another object. Use this script if you want to make it scale along with the UI
/// (part of it is off-screen).
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera to copy the rectangle from. Alternatively, if none is specified, the main camera will be used instead.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top left corner of the source camera's viewport rect.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom right corner of the source camera's viewport rect.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// If you want to force the rectangle to be a certain size no matter what, specify the full screen size.
	/// If you leave it set to 1, the height will be copied directly from the camera without any kind of size correction.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			Rect r = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float h = fullSize * r.height;

			if (r != mCam.rect) mCam.rect = r;
			if (mCam.orthographicSize != h) mCam.orthographicSize = h;
		}
	}
}
