/*
 * Moves and turns the attached camera each frame from keyboard, mouse and one-finger touch input,
 * and glides it toward a tapped ground point. Update handles several inputs. WASD and QE translate
 * along the camera's own axes. A right-mouse drag or a one-finger drag rotates it. A short tap
 * casts a ray whose hit sets vTargetPos. The tap fields carry state across frames, from the first
 * touched frame until a frame with no touches.
 */
using UnityEngine;

public class FreeCameraCtrl : MonoBehaviour {
    Vector3 vScreenPos;
    Vector3 vTargetPos;
    bool bStartMove;
    Vector2 vTapDownPos;
    Vector2 vTapUpPos;
	public float m_MoveSpeed = 15.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!this.camera)
            return;

		if(Input.GetKey("w"))
		{
			// Scaling by Time.deltaTime makes m_MoveSpeed a rate in units per second, so 15 moves
			// the camera 15 units per second of holding the key.
			transform.position += transform.forward * m_MoveSpeed * Time.deltaTime;
		}
		
		if(Input.GetKey("s"))
		{
			transform.position -= transform.forward * m_MoveSpeed * Time.deltaTime;
		}
		
		if(Input.GetKey("a"))
		{
			transform.position -= transform.right * m_MoveSpeed * Time.deltaTime;
		}
		
		if(Input.GetKey("d"))
		{
			transform.position += transform.right * m_MoveSpeed * Time.deltaTime;
		}

        if (Input.GetKey("q"))
        {
            transform.position -= transform.up * m_MoveSpeed * Time.deltaTime;
        }

        if (Input.GetKey("e"))
        {
            transform.position += transform.up * m_MoveSpeed * Time.deltaTime;
        }

        if (Input.GetMouseButtonDown(1))
        {
            vScreenPos = Input.mousePosition;
        }
        if (Input.GetMouseButton(1))
        {
            // nDeltaX takes the vertical mouse motion and pitches about the camera's right axis,
            // while nDeltaY takes the horizontal motion and yaws about world up, both scaled by
            // 0.004 per pixel.
            float nDeltaX = Input.mousePosition.y - vScreenPos.y;
            float nDeltaY = Input.mousePosition.x - vScreenPos.x;
            transform.RotateAround(transform.right, -nDeltaX * 0.004f);
            transform.RotateAround(Vector3.up, nDeltaY * 0.004f);
            // Resetting the stored position makes the next delta relative to this frame, not to
            // the button press.
            vScreenPos = Input.mousePosition;
        }

        if (Input.touchCount == 1)
        {
		Touch TempTouch = Input.touches[0];

        if (!bTapDown)
        {
            bTapDown = true;
            vTapDownPos = TempTouch.position;
            fTapDownTime = Time.time;
        }

        vTapUpPos = TempTouch.position;

        // Rotation starts only once the finger is at least about 2.2 pixels (squared distance 5)
        // from where it went down, so small jitter still counts as a tap.
        if ((vTapUpPos - vTapDownPos).sqrMagnitude >= 5.0f)
        {
		Vector2 touchDeltaPosition = TempTouch.deltaPosition;

        float fDeltaY = touchDeltaPosition.y;
        float fDeltaX = touchDeltaPosition.x;
        transform.RotateAround(transform.right, -fDeltaY * 0.004f);
        transform.RotateAround(Vector3.up, fDeltaX * 0.004f);
        }
        
        }

        if (bStartMove)
        {
            var vDir = vTargetPos - camera.transform.position;
            // Within 1 unit the glide ends, but this frame's step is still applied.
            if (vDir.sqrMagnitude < 1.0f)
            {
                bStartMove = false;
            }
            vDir = vDir.normalized;
            camera.transform.position += vDir * m_MoveSpeed * Time.deltaTime;
        }

        if (Input.touchCount == 0)
        {
            if (bTapDown)
            {
                // A tap is a release within 0.5 s whose last touch position stayed under that same
                // distance from the down position.
                if ((vTapUpPos - vTapDownPos).sqrMagnitude < 5.0f && Time.time - fTapDownTime < 0.5f)
                {
                    Ray ray = camera.ScreenPointToRay(vTapUpPos);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit))
                    {
                        // Only x and z come from the hit, so the camera keeps its current height
                        // while gliding.
                        vTargetPos = camera.transform.position;
                        vTargetPos.x = hit.point.x;
                        vTargetPos.z = hit.point.z;
                        bStartMove = true;
                    }
                }
            }

            bTapDown = false;
        }
	}

    float fTapDownTime;
    bool bTapDown;
}
