/*
 * A test scene for steering NavMesh agents, with four red and four blue units. Tab switches team,
 * keys 1 to 4 pick a unit, Space stops or resumes the selected agent, and a click on the ground
 * sends the selected agent to the clicked point. Start turns the main camera into a 3D UI event
 * camera and adds a large flat collider so that ground clicks reach OnClickTerrain. Raycast
 * converts the touch into a point on the y = 0 plane.
 */
using UnityEngine;
using cfg;

public class navtest : MonoBehaviour {
	
	public GameObject red1;
	public GameObject red2;
	public GameObject red3;
	public GameObject red4;
	
	public GameObject blue1;
	public GameObject blue2;
	public GameObject blue3;
	public GameObject blue4;
	
	private Camera mCamera;
	
	private bool mControllingBlue;
	private GameObject mController;
	
	private bool mPause;
	
	// Use this for initialization
	void Start () {
		
		//the main camera
		GameObject mainCamera = GameObject.Find("Main Camera");
		// Setting World_3D makes UICamera raycast scene colliders, which is how the terrain and
		// block clicks arrive.
		mCamera = mainCamera.camera;
		//add UICamera to it
		UICamera uicamera = mainCamera.AddComponent<UICamera>();
		uicamera.eventType = UICamera.EventType.World_3D;
		
		//add a temp collider to the battle field
		GameObject terrainCollider = new GameObject("terrainCollider");
		terrainCollider.transform.position = Vector3.zero;
		terrainCollider.transform.rotation = Quaternion.identity;
		BoxCollider boxCollider = terrainCollider.AddComponent<BoxCollider>();
		// A zero-height box 10000 units wide catches clicks anywhere near the ground plane.
		boxCollider.size = new Vector3(10000, 0, 10000);
		boxCollider.center = Vector3.zero;
		UIEventListener.Get(terrainCollider).onClick += this.OnClickTerrain;
		
		//default control blue1
		mControllingBlue = true;
		// Blue1 is selected at start, so Space and clicks work before any number key is pressed.
		mController = blue1;
		
		showControlling();
		
		if(GameObject.Find("block")){
			
			UIEventListener.Get(GameObject.Find("block")).onClick += this.OnClickBlock;
			
		}
		
		// While mPause is true, the next Space press calls Stop; after each press the flag flips,
		// so presses alternate Stop and Resume.
		mPause = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		//hit tab to switch
		if(Input.GetKeyUp(KeyCode.Tab)){
		
			// Switching team does not change mController until a number key is pressed.
			mControllingBlue = !mControllingBlue;
			showControlling();
		}
		if(Input.GetKeyUp(KeyCode.Alpha1)){
			
			mController = (mControllingBlue ? blue1 : red1);
		
		}
		if(Input.GetKeyUp(KeyCode.Alpha2)){
			
			mController = (mControllingBlue ? blue2 : red2);
		
		}
		if(Input.GetKeyUp(KeyCode.Alpha3)){
			
			mController = (mControllingBlue ? blue3 : red3);
		
		}
		if(Input.GetKeyUp(KeyCode.Alpha4)){
			
			mController = (mControllingBlue ? blue4 : red4);
		
		}
		if (Input.GetKeyUp(KeyCode.Space)){
			
			if(mPause){
				
				// The flag is shared by all agents, so after switching units the next Space may
				// call Resume on an agent that was never stopped.
				mController.GetComponent<NavMeshAgent>().Stop(true);
				
			}
			else{
				
				mController.GetComponent<NavMeshAgent>().Resume();
			}
			
			mPause = !mPause;
		}
		
		//check the movement of the target
		if(blue2.GetComponent<NavMeshAgent>().remainingDistance > 0){
			
			Debug.LogError("blue2 moved " + blue2.GetComponent<NavMeshAgent>().remainingDistance);
		}
		

	}
	
	private bool raytraceBattleField(Vector2 screenPos, out Vector3 hit){
		
		Ray ray = mCamera.ScreenPointToRay(screenPos);
		if(Raycast(ray, out hit)){
			
			return true;
		}
		
		return false;
	}
	
	private void OnClickTerrain(GameObject go){
		
		Debug.LogError("terrain");
		Vector3 hit;
		// If the ray misses the ground plane, the click is ignored and the destination is left
		// unchanged.
		if(raytraceBattleField(UICamera.currentTouch.pos, out hit)){
			
			
			NavMeshPath path = new NavMeshPath();
			mController.GetComponent<NavMeshAgent>().CalculatePath(hit, path);
			foreach (var v3 in path.corners){
				
				
			}
			
			mController.GetComponent<NavMeshAgent>().SetDestination(hit);
			
			Debug.LogError(mController.GetComponent<NavMeshAgent>().pathStatus);
			
			
		}
	}
	
	private void OnClickBlock(GameObject go){
		
		Debug.LogError("block");
		// The block click sends the selected agent to a fixed point 25 units above the origin.
		mController.GetComponent<NavMeshAgent>().SetDestination(new Vector3(0, 25, 0));
	}
	
	public static bool Raycast(Ray ray, out Vector3 vHit)
    {
        vHit = Vector3.zero;
		
		// The three points (1,0,0), (0,0,1) and (-1,0,0) all have y = 0, so this is the horizontal
		// ground plane through the origin.
		Plane plane = new Plane(Vector3.right, Vector3.forward, Vector3.left);
		float raylength;
		// This fails when the ray is parallel to the plane or meets it behind its origin, and vHit
		// then stays zero.
		if(plane.Raycast(ray, out raylength)){
			
			// Walks raylength along the ray to reach the hit point; a ray from (0,10,0) going
			// straight down gives (0,0,0).
			vHit = ray.origin + ray.direction * raylength;
			return true;
		}

        return false;
    }
	
	private void showControlling(){
		
		Debug.LogError("controlling " + (mControllingBlue ? "blue" : "red"));
	}
}
