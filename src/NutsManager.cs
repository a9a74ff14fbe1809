/*
 * Keeps the level's collectible nuts and drives them through outside calls. ManualUpdate spins the
 * nuts marked to rotate, and ManualFixedUpdate runs their magnet step while the static areMagnetic
 * flag, shared by all managers, is set. Rotating nuts are kept in three parallel lists filled
 * together in AddNut, with their count cached. On slow mobile platforms the spinning and the
 * initial angle offset are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class NutsManager : MonoBehaviour {

	private const int FRAME_WAIT_ROTATION = 0;
	
	//Rotation Fields
	[HideInInspector]
	public static bool areDiamonds = false;
	[HideInInspector]
	public static bool areMagnetic = false;
	public List<Nuts> nutsList = new List<Nuts>();
	private List<Transform> nutRotationTransforms = new List<Transform>();
	private List<Nuts> nutRotationNut = new List<Nuts>();
	private List<GameObject> nutRotationGameObject = new List<GameObject>();
	private int nutRotationListLength;
	private Vector3 nutSpinSpeed = new Vector3(0,0,200);
	private Vector3 rotateSpeed = Vector3.zero;
	private Transform rotateNut;
	private int frameNum = 0;
	private float deltaTotal = 0;
	
	private bool isMobileSlow;

	void Awake () {
		isMobileSlow = Platforms.IsMobileSlow;
	}
	
	public void AddNutsGameObjectList(List<GameObject> nutsGoList){
		foreach(GameObject go in nutsGoList) {
			AddNut(go.GetComponent<Nuts>());
		}
	}
	
	public void AddNut (Nuts nut) {
		nutsList.Add(nut);
		if(nut.shouldRotate){
			nutRotationTransforms.Add(nut.transform);
			nutRotationNut.Add(nut);
			nutRotationGameObject.Add(nut.gameObject);
			nutRotationListLength = nutRotationTransforms.Count;
			if(!isMobileSlow){
				// The start angle comes from the x position, so neighbouring nuts spin out of
				// phase; for example, x=3 gives about 100 degrees.
				nut.transform.eulerAngles = new Vector3(nut.transform.eulerAngles.x,nut.transform.eulerAngles.y,nut.transform.position.x*33.3f);
			}
		}
	}
	
	public void AddMultiNutManagersGameObjectList(List<GameObject> nutsManagersGoList) {
		MultiNutManager multiNutMgr;
		foreach(GameObject go in nutsManagersGoList) {
			multiNutMgr = go.GetComponent<MultiNutManager>();
			foreach(Nuts nut in multiNutMgr.nuts) {
				AddNut(nut);
			}
		}
	}
	
	public void ManualUpdate() {
		if(!isMobileSlow){
			deltaTotal += Time.deltaTime;
			// With FRAME_WAIT_ROTATION at 0 the modulo keeps frameNum at 0, so rotation runs every
			// frame. A value of N would rotate every N+1 frames by the summed time. For example,
			// 200 degrees per second over 0.016 s turns 3.2 degrees.
			if(frameNum == 0){
				rotateSpeed = nutSpinSpeed * deltaTotal;
				deltaTotal = 0;
				for(int i=0;i<nutRotationListLength;i++){
					if(nutRotationGameObject[i].activeInHierarchy){
							nutRotationTransforms[i].Rotate(rotateSpeed);
						}
				}
			}
			frameNum++;
			frameNum = frameNum%(FRAME_WAIT_ROTATION+1);
		}
	}
	
	public void ManualFixedUpdate() {
		if(areMagnetic) {
			foreach(Nuts nut in nutsList) {
				if(nut.gameObject.activeInHierarchy){
					nut.MagneticFixedUpdate();
				}
			} 
		}
	}
}
