/*
 * Raises a buried ice spike when the player is within 8 units on x, then kills the first bike it
 * touches. While dead is zero, Update lifts the spike at 8 units per second to y 0 and checks each
 * object tagged bike within 0.9 units. On a hit it calls motobike.kill, launches the four shards
 * and sets dead to 5. The countdown branch then freezes the shards, sinks the spike and destroys
 * it.
 */
using UnityEngine;

public class ice : MonoBehaviour
{
    /// <summary>
    /// Latches true on the first close frame, so the rising sound plays only once.
    /// </summary>
    private bool		active = false;
    private GAME		_GM;
    /// <summary>
    /// Seconds left after shattering; zero means armed and checking for bikes.
    /// </summary>
    private float		dead = 0;
    public  GameObject	prt;


    void Start () 
    {
        _GM = GameObject.Find("GAME").GetComponent<GAME>();
        transform.eulerAngles = new Vector3(0,Random.Range(0f,360f),0);
        // Starts 2.5 units below ground, and Update raises it to 0.
        transform.position = new Vector3(transform.position.x,-2.5f,transform.position.z);
        prt = transform.Find("ice").gameObject;
        prt.GetComponent<ParticleSystem>().emissionRate = 0;
    }

    void Update ()
    {
        if(dead > 0)
        {
            float D = dead;
            if(dead <= 2)
            {
                transform.position -= new Vector3(0,1,0)*Time.deltaTime;
            }

            dead -= Time.deltaTime;        
            // D is the value before this frame's decrement, so the shards are frozen on exactly
            // one frame, when the countdown crosses 2; for example, 2.01 drops to 1.99.
            if(D >= 2 && dead <= 2)
            {
                for (int i = 2; i < 6; i++)
                {
                    GameObject Go = transform.Find("ice"+i).gameObject;
                    Go.GetComponent<Rigidbody>().isKinematic = true; 
                }
            }
            if(dead <= 0)
            {
                Destroy(this.gameObject);
            }
        }


        if(dead == 0)
        {
            float x = transform.position.x - _GM.player.transform.position.x;
            // The difference is signed, so a spike already behind the player also counts as close.
            if(x < 8)
            {
                if(!active)
                {
                    _GM.s_play(_GM.snd.s_ice_up);
                }
                active = true;
            }
            if(active)
            {
                if(transform.position.y < 0)
                {
                    transform.position += new Vector3(0,8f,0) * Time.deltaTime;
                    prt.GetComponent<ParticleSystem>().emissionRate = 50;
                }else
                {
                    transform.position = new Vector3(transform.position.x,0,transform.position.z);
                    prt.GetComponent<ParticleSystem>().emissionRate = 0;
                }
                GameObject[] bikes = GameObject.FindGameObjectsWithTag("bike");		
                foreach (GameObject bike in bikes)
                {
                    if((transform.position - bike.transform.position).magnitude < 0.9f)
                    {
                        prt.GetComponent<ParticleSystem>().emissionRate = 0;
                        motobike M = bike.GetComponent<motobike>();
                        M.kill(transform.position - bike.transform.position);

                        for (int i = 2; i < 6; i++)
                        {
                            GameObject Go = transform.Find("ice"+i).gameObject;
                            Go.GetComponent<Rigidbody>().isKinematic = false; 
                            // Each shard flies along the offset from the bike to the spike, scaled
                            // by a random 2 to 5.
                            Go.GetComponent<Rigidbody>().velocity = (transform.position - bike.transform.position) * Random.Range(2f,5f); 
                            Go.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f)) * Random.Range(3f,10f); 
                            dead = 5;
                        }
                        // Only one bike is killed per spike, and dead is now nonzero, so this
                        // check stops next frame.
                        break;
                    }
                }
            }
        }
    }	
}
