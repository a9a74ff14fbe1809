/*
 * Drags this object along with the finger on its menu button. ButtonDown stores the offset between
 * the object and the touch point, Update moves the object each frame while active, and
 * ButtonRelease stops it.
 */
using UnityEngine;

public class FollowFingerButton : MonoBehaviour
{
	public MenuButton menuBtn;
	public Camera menuCamera;
	
	private bool isBtnActive = false;
	private Vector3 offset = Vector3.zero;
	
	void OnEnable()
	{
		this.menuBtn.OnDown += ButtonDown;
		this.menuBtn.OnRelease += ButtonRelease;
	}
	
	void OnDisable()
	{
		this.menuBtn.OnDown -= ButtonDown;
		this.menuBtn.OnRelease -= ButtonRelease;
	}
	
	void Update ()
	{
		if(this.isBtnActive)
		{
			this.transform.position = CalculateNewPos();
		}
	}

	Vector3 CalculateNewPos()
	{
		Vector2 touchPos = this.menuBtn.Touch.position;
		
		// The depth is the object's z distance from the camera, so the touch maps onto the
		// object's plane; z is then restored exactly.
		Vector3 newPos = this.menuCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, this.transform.position.z - this.menuCamera.transform.position.z));
		newPos.z = this.transform.position.z;
		
		newPos += offset;
		return newPos;
	}

	public void ButtonDown()
	{
		isBtnActive = true;
		
		// The offset is cleared first so CalculateNewPos returns the raw touch point and not one
		// shifted by the previous drag.
		this.offset = Vector3.zero;
		Vector3 pos = CalculateNewPos();
		this.offset = this.transform.position - pos;
	}
	
	public void ButtonRelease()
	{
		isBtnActive = false;
	}
}
