/*
 * Animates a rider thrown off by kill. Whenever its Rigidbody is non-kinematic, Update makes it
 * kinematic again and starts a 0.5-second flip that arcs up and lands on the path z from
 * find_z_path, then sets the limbs to a fixed landing pose.
 */
using UnityEngine;

public class rider_ridja : MonoBehaviour
{
    private float			Ya = 90;
    internal float			jump_timer		= 0.0f;
    private float			Zf				= 0;
    private float			Z				= 0;
    private GAME			_GM;

    void Start()
    {
        _GM = GameObject.Find("GAME").GetComponent<GAME>();	
    }

    void Update() 
    {
        if(jump_timer > 0)
        {
            jump_timer -= Time.deltaTime;
            if(jump_timer < 0)
            {
                jump_timer = 0;
                transform.GetChild(0).transform.localEulerAngles = new Vector3(0,-45,-75);
                transform.GetChild(1).transform.localEulerAngles = new Vector3(0,45,75);
            }

            // Height follows a sine over the jump: with 0.25 seconds left the peak is 3.023, and
            // at 0 it lands at 0.523. Meanwhile z slides from where the jump started to the path
            // z.
            float y = Mathf.Sin(jump_timer*360*Mathf.Deg2Rad)*2.5f+0.523f;
            transform.position = new Vector3(transform.position.x,y,Mathf.Lerp(Z,Zf,jump_timer*2));
            transform.eulerAngles = new Vector3(-90+jump_timer*360*2,Ya,0);	
        }


        if(!GetComponent<Rigidbody>().isKinematic)
        {       
            jump_timer = 0.5f;
            GetComponent<Rigidbody>().isKinematic = true;	
            Z = _GM.find_z_path(transform.position.x);
            Zf = transform.position.z;
            transform.eulerAngles = new Vector3(-90+jump_timer*360,90,0);	
            transform.GetChild(0).transform.localEulerAngles = new Vector3(0,0,-90);
            transform.GetChild(1).transform.localEulerAngles = new Vector3(0,0,90);
            // Each landing faces a random yaw between 45 and 135 degrees.
            Ya = Random.Range(45f,135f);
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
