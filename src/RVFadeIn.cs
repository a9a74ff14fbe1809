using UnityEngine;

public class RVFadeIn : MonoBehaviour {
	
	public Material mat1;
	public Material mat2;
	
	public Shader transparentShader;
	public Shader solidShader;
	
	private Color slightlyTransparent = new Color(.3f, .3f, .3f, .3f);
	
	
	
	private float transparency;
	public float decayRate = 30;
	

	public GameObject internalObj;
	private Color oldColor1;
	private Color oldColor2;
	
	private Color newColor1;
	private Color newColor2;
	
	void Awake () {
		oldColor1 = Color.white;
		oldColor2 = Color.white;
		
		transparentShader = Shader.Find("Transparent/Diffuse");
		solidShader = Shader.Find("Diffuse");
	}
	
	// Update is called once per frame
	void Update () {
		// Color channels range from 0 to 1, so this test always passes. The fade is ended instead
		// by the component disabling itself below.
		if (mat1.color.a < 128) {
			FadeIn ();
		}
	}
	
	void FadeIn () {
		// transparency starts at 1, which gives the 0.3 grey. It falls by decayRate per second, 30
		// by default, so it drops past 0 within a few frames and snaps back to the old white.
		newColor1 = Color.Lerp(oldColor1, slightlyTransparent, transparency);	
		newColor2 = Color.Lerp(oldColor2, slightlyTransparent, transparency);	
		
		mat1.SetColor("_Color", newColor1);
		mat2.SetColor("_Color", newColor2);
		
		if (transparency <= 0) {
			
			if (internalObj != null) {
				internalObj.SetActive(false);
			}
			
			// The solid shader is restored once the fade ends, so the transparent one is only used
			// during the fade.
			mat1.shader = solidShader;
			mat2.shader = solidShader;
			this.enabled = false;
		} else {
			transparency -= decayRate * Time.deltaTime;
		}
	}
	
	void StartFadeIn () {
		
		mat1.shader = transparentShader;
		mat2.shader = transparentShader;
		Color color = slightlyTransparent;
		mat1.SetColor("_Color", color);
		mat2.SetColor("_Color", color);
		
		transparency = 1;
		
	}
	
	/// <summary>
	/// Each enable shows the inner object again and restarts the fade from the transparent grey.
	/// </summary>
	void OnEnable () {
		if (internalObj != null) {
			internalObj.SetActive(true);
		}
		
		StartFadeIn();
	}
	
}
