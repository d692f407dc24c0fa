/*
 * Moves a stone that hops about along z between the lava borders and knocks aside the bikes it
 * meets, but only in one frame. At rest height 0.668, Update damps the stone's horizontal velocity
 * and now and then kicks it into a hop. Gravity of 1 per second squared then applies, and the
 * applied velocity is smoothed toward it. The visible mesh hangs under root, which tilts with z so
 * the stone looks as if it rolls.
 */
using UnityEngine;

public class rstone : MonoBehaviour
{
    private float	ang				= 0;
    private	Vector3	veloc			= new Vector3(0,0,0);
    private	Vector3	veloc_go		= new Vector3(0,0,0);
    private GameObject _root;
    private GameObject _euler;
    private GAME _GM;
    private bool hit = false;

    void Start()
    {
        _GM = GameObject.Find("GAME").GetComponent<GAME>();
        _root = transform.Find("root").gameObject;
        _euler = transform.Find("rstone").gameObject;
        _euler.transform.eulerAngles = new Vector3(
        Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));

        // Reparenting under root keeps the random mesh orientation while root supplies the roll
        // tilt.
        _euler.transform.parent = _root.transform;
        transform.eulerAngles = new Vector3(0,0,0);
                   
    }

    void Update () 
    {
        if(transform.position.y < 0.668f)
        {
            transform.position = new Vector3(transform.position.x,0.668f,transform.position.z);

            veloc = new Vector3(veloc.x,0,veloc.z);
            veloc += (new Vector3(0,0,0) - veloc)*line_cof(3);
            // On the ground, about one frame in 30 adds a hop whose z push is flipped inward when
            // the stone is past a border.
            if(Random.Range(0,30) == 0)
            {
                float _v = Random.Range(-1f,1f);
                if(-_GM.lava_border > transform.position.z && _v < 0)
                {
                    _v *= -1;
                }
                else if(_GM.lava_border < transform.position.z && _v > 0)
                {
                    _v *= -1;
                }
                veloc += new Vector3(0,Random.Range(0.3f,1f),_v);
            }
        }
        veloc -= new Vector3(0,1,0) * Time.deltaTime;
        veloc_go += (veloc-veloc_go)*line_cof(5);

        transform.position += veloc_go*Time.deltaTime;

        ang += veloc_go.z;
        if(ang > 360)
        {
            ang -= 360;
        }
        if(ang < 0)
        {
            ang += 360;
        }
        _root.transform.eulerAngles = new Vector3(transform.position.z*55,0,0);

        if(!hit)
        {
            GameObject[] bikes = GameObject.FindGameObjectsWithTag("bike");		
            foreach (GameObject bike in bikes)
            {
                Vector2 D = (new Vector2(transform.position.x,transform.position.z) - new Vector2(bike.transform.position.x,bike.transform.position.z));
                if(D.magnitude < 0.7f)
                {
                    motobike M = bike.GetComponent<motobike>();
                    float FS = 3;
                    // Each bike within 0.7 units is steered away from the stone and slowed to 65%
                    // of normal speed, while the stone is shoved the other way at 3 on z and 1
                    // upward.
                    if(transform.position.z > bike.transform.position.z)
                    {
                        M.move_to_angle = 135;
                    }else
                    {
                        M.move_to_angle = 45;
                        FS = -3;
                    }
                    veloc = new Vector3(0,1,FS);
                    veloc_go = new Vector3(0,1,FS);
                    M.speed = M.NORMALspeed*0.65f;

                    // Once set, hit ends all bike checks after this frame.
                    hit = true;
                }
            }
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
