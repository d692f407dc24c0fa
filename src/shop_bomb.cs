/*
 * Bobs an item 0.075 up and down around its start position. When extra is set, it also pulses the
 * scale around 110% and cycles the tint; otherwise it keeps the original scale and a grey tint.
 */
using UnityEngine;

public class shop_bomb : MonoBehaviour
{
    private float sc;
    private Vector3 start_pos;
    public bool extra = true;

    void Start ()
    {
        // Captured once here as the base that every later bob and pulse is measured from.
        start_pos = transform.localPosition;
        sc = transform.localScale.x;
    }
	
    void Update ()
    {
        transform.localPosition = start_pos + new Vector3(0,1,0)*Mathf.Sin(Time.time*3-1.25f)*0.075f;

        if(extra)
        {
            transform.localScale = new Vector3(sc,sc,sc)*1.1f + new Vector3(0.1f,0.1f,0.1f)*Mathf.Sin(Time.time*8-120f);
            Color X = new Color((0.5f + Mathf.Abs(Mathf.Sin(Time.time*4)) * 0.25f) ,(0.5f - Mathf.Abs(Mathf.Sin(Time.time*5)) * 0.25f),(0.5f - Mathf.Abs(Mathf.Sin(Time.time*4)) * 0.25f));
            GetComponent<Renderer>().material.SetColor("_TintColor", X);
        }else
        {
            transform.localScale = new Vector3(sc,sc,sc);
            Color X = new Color(0.5f,0.5f ,0.5f);
            GetComponent<Renderer>().material.SetColor("_TintColor", X);
        }
    }
}
