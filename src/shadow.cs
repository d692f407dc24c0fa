/*
 * Keeps a flat shadow under from_obj, shrinking and fading it by hi_scale per unit of height. The
 * component removes itself once the object drops below y -1.
 */
using UnityEngine;

public class shadow : MonoBehaviour {
	
    [Range(0,1f)]
    public float opacity = 0.5f;
    public GameObject from_obj;
    public float size = 0.65f;
    public float hi_scale = 0.5f;
    public bool rotate = false;
    public float rotate_correct = 0;

    void LateUpdate ()
    {
        transform.position = new Vector3(from_obj.transform.position.x, 0.05f, from_obj.transform.position.z);
        float O = opacity - (from_obj.transform.position.y * hi_scale);
        float SIZE = size - (from_obj.transform.position.y * hi_scale);

        if(SIZE < 0)
        {
            // Size stops at 0; opacity has no such limit.
            SIZE = 0;
        }

        transform.localScale = new Vector3(SIZE,SIZE,SIZE);
        transform.eulerAngles = new Vector3(-90,0,0);
        GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0,0,0,O));
        if(from_obj.transform.position.y < -1)
        {
            // Only this component is removed, and the shadow object keeps its last state.
            Destroy(this);
        }
    }
}
