/*
 * Tweens the 3D menu camera to the position of the chosen page anchor over 0.6 seconds with a
 * cubic ease; pageIndex must be a valid index into pagePositions.
 */
using UnityEngine;

public class MenuEnvironmentController : MonoBehaviour {
	
	public Camera camera3D;
	public Transform[] pagePositions;
	
	public GameObject avatar;
	public MenuPlayerCharacter player;
	
	public void ChangePage(int pageIndex)
	{
		Go.to(camera3D.transform, 0.6f, new TweenConfig().position(pagePositions[pageIndex].position, false).setEaseType(EaseType.CubicInOut));
	}
}
