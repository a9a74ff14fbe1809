/*
 * Lets the keypad plus and minus keys and the period and comma keys shift a shared offset by 10
 * units on x or y, then push it to every rendered object in the scene. Each shift puts the shader
 * found once in Awake on all of their materials and sets its _QOffset vector. The offset adds up
 * across key presses.
 */
using UnityEngine;
using System.Collections.Generic;

public class Curved : MonoBehaviour {
	
	Shader curvedShader;
    Vector2 offset = new Vector2(0, 0);
    public Transform cam;
    // Use this for initialization
    void Awake () {
        curvedShader = Shader.Find("Curved");

    }
    void Update () {
        // Because of the else-if chain, only one key is handled per frame, and plus is checked
        // first.
        if(Input.GetKeyDown(KeyCode.KeypadPlus)){
            offset += new Vector2(10, 0);
            DoOffset();
        }
        else if(Input.GetKeyDown(KeyCode.KeypadMinus)){
            offset -= new Vector2(10, 0);
            DoOffset();
        }
        else if(Input.GetKeyDown(KeyCode.Period)){
            offset += new Vector2(0, 10);
            DoOffset();
        }
        else if(Input.GetKeyDown(KeyCode.Comma)){
            offset -= new Vector2(0, 10);
            DoOffset();
        }
    }
    private void DoOffset() {
        List<GameObject> gameObjectsWithMaterials = new List<GameObject>();
        // The whole scene is scanned on each key press, not on each frame, so the cost comes only
        // when the offset changes.
        GameObject[] allGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject g in allGameObjects) {
            if (g.GetComponent<Renderer>() != null && g.renderer.material != null) {
                gameObjectsWithMaterials.Add(g);
            }
        }
        foreach(GameObject go in gameObjectsWithMaterials) {
            foreach (Material m in go.renderer.materials) {
                // Every material on the object gets the shader, so any shader it had before is
                // replaced.
                m.shader = curvedShader;
                m.SetVector("_QOffset", offset);
            }
        }
    }
    void LateUpdate () {
    }
}
