/*
 * Pans this camera when the user drags across the terrain, driven by NGUI events rather than
 * FreeCameraCtrl. Start swaps the terrain's collider for a flat box and routes its press and drag
 * events here. Each handler projects the last touch onto the y = 0 plane, shifts the camera by the
 * offset from the press point, then raises OnSceneCameraPositionChanged.
 */
using UnityEngine;

public class SceneCamera : MonoBehaviour {
    public delegate void VoidDelegate();
    public VoidDelegate OnSceneCameraPositionChanged = null;

    Vector3 mDragPosStart;

	// Use this for initialization
	void Start () {
        if (!gameObject.GetComponent<UICamera>())
        {
            gameObject.AddComponent<UICamera>();
        }

        if (!camera)
            return;

        FreeCameraCtrl ctrl = camera.GetComponent<FreeCameraCtrl>();
        if (ctrl)
        {
            Destroy(ctrl);
        }

        GameObject pTerrain = GameObject.Find("Terrain");
        
        TerrainCollider col = pTerrain.GetComponent<TerrainCollider>();
        if (col)
        {
            col.enabled = false;
        }

        if (!pTerrain.GetComponent<BoxCollider>())
            pTerrain.AddComponent<BoxCollider>();

        BoxCollider pCol = pTerrain.GetComponent<BoxCollider>();
        // A zero height makes a flat 256 by 256 box centred on the terrain's origin.
        pCol.size = new Vector3(256, 0, 256);
        pCol.center = Vector3.zero;

        UICamera.genericEventHandler = pTerrain;
        UIEventListener.Get(pTerrain).onDrag = OnDragScene;
        UIEventListener.Get(pTerrain).onPress = OnPressScene;
	}

    void OnPressScene(GameObject go, bool isPress)
    {
        if (UICamera.currentCamera != camera)
            return;
        
        Vector3 vNowWorldPos = GetLastTouchedWorldPos();

        if (isPress)
        {
            mDragPosStart = vNowWorldPos;
        }
        else
        {
            camera.transform.position -= (vNowWorldPos - mDragPosStart);

            if (OnSceneCameraPositionChanged != null)
            {
                OnSceneCameraPositionChanged();
            }
            mDragPosStart = Vector3.zero;
        }
    }

    void OnDragScene(GameObject go, Vector2 delta)
    {
        if (UICamera.currentCamera != camera)
            return;

        Vector3 vNowWorldPos = GetLastTouchedWorldPos();
        // Moving by now minus start brings the grabbed world point back under the finger, so the
        // ground follows the drag.
        camera.transform.position -= (vNowWorldPos - mDragPosStart);
        if (OnSceneCameraPositionChanged != null)
        {
            OnSceneCameraPositionChanged();
        }
    }

    Vector3 GetLastTouchedWorldPos()
    {
        Ray pRay = camera.ScreenPointToRay(UICamera.lastTouchPosition);
        Vector3 vResult = Vector3.zero;

        Plane[] panes = new Plane[1];
        // These three points lie on the horizontal plane y = 0, and a ray that misses it yields
        // the zero vector.
        panes[0] = new Plane(Vector3.right, Vector3.forward, Vector3.left);

        float enter = 0;
        if (panes[0].Raycast(pRay, out enter))
        {
            vResult = pRay.origin + pRay.direction * enter;
        }
        return vResult;
    }
}
