using UnityEngine;

/// <summary>
/// Tree on a ground plane: a bike that crashes into it knocks it over in the bike's heading.
/// </summary>
public class tree : MonoBehaviour
{
    private bool    falls       = false;
    private float   root_ang    = 0;
    private float   tilt        = 0;

    public void set_root(float ang)
    {
        root_ang = ang;
        falls = true;
    }

    void Update()
    {
        if(falls)
        {
            // The tree is modelled upright along its z axis: it tips about its base from -90 on x,
            // standing, to 0, lying flat along the heading.
            tilt += (90 - tilt)*line_cof(4);
            transform.eulerAngles = new Vector3(-90 + tilt,root_ang,0);
        }
    }

    public float line_cof(float A)
    {
        A *= Time.deltaTime;
        if(A>1)
            A = 1;
        if(A<0.001f)
            A = 0.001f;
        return A;   
    }
}
