/*
 * Drops a meteor onto its spot once the player is within 10 units on x. A target marker grows as
 * the meteor falls, and on impact the meteor kills every bike within 1.1 units.
 */
using UnityEngine;

public class meteorit : MonoBehaviour
{
    public  GameObject	bullet;
    public  GameObject	bang;
    public  GameObject	point;
    private bool		active = false;
    private GAME		_GM;

    void Start () 
    {
        _GM = GameObject.Find("GAME").GetComponent<GAME>();
        bullet.SetActive(false);
        bang.SetActive(false);
        point.SetActive(false);
	}
	
	void Update ()
    {
        float x = transform.position.x - _GM.player.transform.position.x;
        // active latches, so the fall continues whatever the player does afterwards.
        if(x < 10)
        {
            active = true;
        }
        if(active)
        {
            bullet.SetActive(true);
            if(bullet.transform.position.y > 0)
            {
                bullet.transform.position -= new Vector3(0,10f,0) * Time.deltaTime;
            }
            // The marker grows as the bullet falls: at y 20 tk is 0, at y 10 it is 0.5, and at y 0
            // it is 1, each then multiplied by 2.25.
            float tk = 1-(bullet.transform.position.y / 20);
            point.SetActive(true);
            point.transform.localScale = new Vector3(tk,tk,tk)*2.25f;

            if(bullet.transform.position.y <= 0)
            {
                bullet.GetComponent<Renderer>().enabled = false;
                bullet.transform.Find("meteor_prts").GetComponent<ParticleSystem>().emissionRate = 0;
                bullet.transform.Find("meteor_smock").GetComponent<ParticleSystem>().emissionRate = 0;

                // bang is still inactive only on the first landed frame, so the sound and the kill
                // check run once; bang is switched on just below.
                if(!bang.activeSelf)
                {
                    _GM.s_play(_GM.snd.s_meteorit);

                    GameObject[] bikes = GameObject.FindGameObjectsWithTag("bike");		
                    foreach (GameObject bike in bikes)
                    {
                        if((transform.position - bike.transform.position).magnitude < 1.1f)
                        {
                            motobike M = bike.GetComponent<motobike>();
                            M.kill(transform.position - bike.transform.position);
                        }
                    }
                }
                bang.SetActive(true);
                point.SetActive(false);
            }
        }
    }	
}
