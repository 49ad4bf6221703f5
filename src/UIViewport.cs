using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it 'autoadjust' its size and position based on the two specified object transforms.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;	
	public Transform topLeft;				
    public Transform bottomRight;	
	
	Camera mCam;
	
	public float fullSize = 1;

    void Start ()
    {
        mCam = camera;

        if (sourceCamera == null)
        {
			//sourceCamera就是"Main Camera"
            sourceCamera = Camera.main;
        }
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);
            
            // Viewport rect is normalized with a bottom-left origin, so y and height come from the
            // lower corner. A 1000x500 screen with a=(100,400) and b=(300,200) gives (0.1, 0.4,
            // 0.2, 0.4).
            Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
                (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

            // Ortho size follows the rect height, keeping world scale matched to the source view.
            float height = fullSize * rect.height;

            if (rect != mCam.rect)
            {
                mCam.rect = rect;
            }

            if (mCam.orthographicSize != height)
            {
                mCam.orthographicSize = height;
            }
        }
    }
}
