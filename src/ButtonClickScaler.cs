/*
 * Shrinks this object when its menu button is pressed and scales it back on release, animating
 * with Go tweens. Awake records the starting scale as the released scale. OnEnable hooks
 * ButtonDown to OnDown, and hooks ButtonUp to OnRelease or OnUp only when the button can be held;
 * OnDisable undoes the same branch. A button that can't be held gets a ping-pong tween that
 * returns to its released scale by itself.
 */
using UnityEngine;

public class ButtonClickScaler : MonoBehaviour
{
	public MenuButton menuBtn;
	public Vector3 onDownScale = new Vector3(0.7f, 0.7f, 0.7f);
	public float tweenDuration = 0.3f;
	public bool canButtonBeHeldDown = true;
	
	[SerializeField]
	private bool useOnReleaseInsteadOfOnUp;
	
	private Vector3 onUpScale;
	
	void Awake()
	{
		// The scale at Awake becomes the target of every release, so setting localScale before
		// this changes where releases return to.
		onUpScale = this.transform.localScale;
	}
	
	void OnEnable()
	{
		this.menuBtn.OnDown += ButtonDown;
		
		if(this.canButtonBeHeldDown)
		{
			if(this.useOnReleaseInsteadOfOnUp)
			{
				this.menuBtn.OnRelease += ButtonUp;
			}
			else
			{
				this.menuBtn.OnUp += ButtonUp;
			}
		}
	}
	
	void OnDisable()
	{
		this.menuBtn.OnDown -= ButtonDown;
		
		// The flags must match their values from OnEnable, or the wrong handler is removed and
		// ButtonUp stays subscribed.
		if(this.canButtonBeHeldDown)
		{
			if(this.useOnReleaseInsteadOfOnUp)
			{
				this.menuBtn.OnRelease -= ButtonUp;
			}
			else
			{
				this.menuBtn.OnUp -= ButtonUp;
			}
		}
	}
	
	void ButtonDown()
	{
		if(this.tweenDuration <= 0)
		{
			// A button that can't be held gets no release, so it keeps its released scale.
			this.transform.localScale = this.canButtonBeHeldDown ? this.onDownScale : this.onUpScale;
		}
		else
		{
			// Snapping to the released scale first keeps the relative delta fixed per press: from
			// (1,1,1) to (0.7,0.7,0.7) it is always -0.3 per axis.
			this.transform.localScale = this.onUpScale;
			
			TweenConfig config = new TweenConfig().scale(this.onDownScale - this.transform.localScale,true).setEaseType(EaseType.BounceInOut);
			// When time scale isn't 1, for example 0 while paused, the tween runs on unscaled time
			// so the press still animates.
			if(Time.timeScale != 1)
			{
				config.setUpdateType(UpdateType.TimeScaleIndependentUpdate);
			}
			
			if(!this.canButtonBeHeldDown)
			{
				// ping pong only if you can't hold it down
				config.setIterations(2, LoopType.PingPong);
			}
			
			Go.to(this.transform, this.tweenDuration, config);
		}
	}
	
	void ButtonUp()
	{
		if(this.tweenDuration <= 0)
		{
			this.transform.localScale = this.onUpScale;
		}
		else
		{
			// The delta is measured from the current scale, so a release during the press tween
			// heads toward onUpScale from wherever the object is.
			TweenConfig config = new TweenConfig().scale(this.onUpScale - this.transform.localScale, true).setEaseType(EaseType.BounceInOut);
			if(Time.timeScale != 1)
			{
				config.setUpdateType(UpdateType.TimeScaleIndependentUpdate);
			}
			Go.to(this.transform, this.tweenDuration, config);
		}
	}
}
