/*
 * Simulates one bike and its rider, whether it is GAME's player, its boss or another rider. Update
 * watches a crashed rider for scoring and then calls drive. drive sets the engine sound and the
 * dirt and oil particles, turns move_angle toward move_to_angle within 45 to 135 degrees, leans
 * the body and moves the bike along +x with a z drift taken from the angle. kill detaches the
 * rider as a physics body and stops riding; obstacles such as ice, meteorit and rstone call it.
 * restart puts the bike back on the path from find_z_path and reattaches the rider. line_cof
 * supplies the per-frame blend factor used for all smoothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class motobike : MonoBehaviour
{
    internal float	NORMALspeed				= 5.5f;
    internal float	MAXspeed				= 10.0f;
    internal float	turn_speed				= 150.0f;
    /// <summary>
    /// Current heading in degrees, held between 45 and 135; 90 moves straight along +x, lower
    /// values drift toward +z and higher values toward -z.
    /// </summary>
    internal float	move_angle				= 45.0f;
    /// <summary>
    /// Target heading set by input, rstone or restart; drive turns move_angle toward it at
    /// turn_speed degrees per second.
    /// </summary>
    internal float	move_to_angle			= 45.0f;
    internal bool	big_head				= false;
    internal bool	god						= false;
    internal bool	rides					= true;
    /// <summary>
    /// While true, drive moves nothing and the particles stay off.
    /// </summary>
    internal bool	stay					= true;
    /// <summary>
    /// Movement needs speed above 0, and restart sets it to -1; rising at 5 per second, the bike
    /// waits about 0.2 seconds.
    /// </summary>
    internal float	speed					= 0;
    internal float	zang					= 0;
    public   GameObject hearts_trail;
    public   GameObject bomb;
    public   GameObject dirt1;
    public   GameObject dirt2;
    public   GameObject trails_source;
    public   GameObject rider;
    public	 GameObject wheel1;
    public	 GameObject wheel2;
    public	 GameObject oil;
    private	 float		emrate						= 0;
    /// <summary>
    /// Degrees of spin left from oil: each oil contact adds 360, and it decays at 300 per second.
    /// </summary>
    private	 float		oil_twist					= 0;
    private	 Color		dirt_color;
    private	 GameObject	trails;
    private	 Vector3	move_vector					= new Vector3(0,0,0);
    private	 Vector3	rider_pos					= new Vector3(0,0,0);
    private	 Vector3	rider_angle					= new Vector3(0,0,0);
    /// <summary>
    /// Rest positions of the wheels, used as the base for the jitter in drive.
    /// </summary>
    private Vector3	W1tlp						= new Vector3(0,0,0);
    private Vector3	W2tlp						= new Vector3(0,0,0);
    private GAME	_GM;

    void Start()
    {
        if(Random.Range(0,3) == 0)
        {
            big_head = true;
        }
        W1tlp = wheel1.transform.localPosition;
        W2tlp = wheel2.transform.localPosition;

        _GM = GameObject.Find("GAME").GetComponent<GAME>();
        add_trail();
        rider_pos = rider.transform.localPosition;	
        rider_angle = rider.transform.localEulerAngles;	
        dirt_color = _GM.zone_color[0];
    }

    void add_trail()
    {
        trails = Instantiate(trails_source,transform.position,transform.rotation) as GameObject;
        trails.transform.parent = transform;
    }

    void Update () 
    {
        if(!rides)
        {
            // A non-player bike that has crashed keeps watching its loose rider. If the rider
            // passes either lava border or comes within 0.75 units of the player on x and z, it
            // bursts and gives score.
            if (gameObject != _GM.player)
            {
                if(rider.active)
                {
                    if(rider.transform.position.z < -_GM.lava_border || rider.transform.position.z > _GM.lava_border || (new Vector2((rider.transform.position.x - _GM.player.transform.position.x),(rider.transform.position.z - _GM.player.transform.position.z))).magnitude < 0.75f)
                    {

                        GameObject LavaBang = Instantiate( _GM.skelet_prts2, rider.transform.position+new Vector3(0,0.5f,0), Quaternion.Euler(new Vector3(0,0,0)) ) as GameObject;
                        LavaBang.transform.parent = rider.transform.parent;
                        rider.SetActive(false);

                        _GM.s_play_pitch(_GM.snd.combo, 1.5f);

                        // Score is 5 times (stat_cur_boss+1), capped at 200; for example,
                        // stat_cur_boss 3 gives 20, and 39 or more gives 200.
                        int Score = (_GM.stat_cur_boss+1)*5;
                        if(Score > 200)
                        {
                            Score = 200;
                        }

                        _GM.stat_cur_score += Score;

                        GameObject SC = Instantiate( _GM.boss_score, rider.transform.position + new Vector3(0,1.5f,0), Quaternion.Euler(new Vector3(0,0,0)) ) as GameObject;
                        SC.GetComponent<TextMesh>().text = "+" + Score;
                    }
                }
            }
        }
        drive();
    }

    void LateUpdate() 
    {
        if(hearts_trail)
        {
            hearts_trail.transform.position = transform.position+new Vector3(0,0.6f,0);
            // Hearts emission falls by 5 per second; below 10 it is shut off and the reference is
            // cleared, so this block stops running.
            hearts_trail.GetComponent<ParticleSystem>().emissionRate = hearts_trail.GetComponent<ParticleSystem>().emissionRate-(Time.deltaTime*5);
            if(hearts_trail.GetComponent<ParticleSystem>().emissionRate < 10)
            {
                hearts_trail.GetComponent<ParticleSystem>().emissionRate = 0;
                hearts_trail = null;
            }
        }


        if(rides && !stay && bomb)
        {
            // The bomb trails 1 unit above the bike and closes a fraction line_cof(6) of the gap
            // each frame.
            bomb.transform.position += ((transform.position + new Vector3(0,1,0))-bomb.transform.position)*line_cof(6);
        }
    }

    void drive()
    {
        // Pitch is speed relative to NORMALspeed, lowered by the turn still to make; for example,
        // speed 5.5 with a 45-degree gap gives (5.5-0.5)/5.5, about 0.91.
        float Pitch = (speed-(Mathf.Abs(move_to_angle - move_angle) / 90))/NORMALspeed;
        if(!rides || stay || Pitch < 0)
        {
            Pitch = 0;
        }
        GetComponent<AudioSource>().pitch = Pitch;
        if(_GM.music_on)
        {
            // Engine volume is a quarter of the no-music level while music plays.
            GetComponent<AudioSource>().volume = (_GM.volume*0.05f);
        }else{
            GetComponent<AudioSource>().volume = (_GM.volume*0.2f);
        }

        if(stay)
        {
            oil.GetComponent<ParticleSystem>().emissionRate = 0;
            dirt1.GetComponent<ParticleSystem>().emissionRate = 0;
            dirt2.GetComponent<ParticleSystem>().emissionRate = 0;
        }

        if(rides && !stay)
        {
            GameObject[] oils = GameObject.FindGameObjectsWithTag("oil");		
            // A new oil hit registers only once the current spin has decayed to 180 or less.
            if(oil_twist <= 180)
            {
                foreach (GameObject o in oils)
                {
                    if((transform.position - o.transform.position).magnitude < 1.20f)
                    {
                        oil_twist += 360;
                        // && binds tighter than ||, so the sound is skipped in the turn_timer
                        // window of 0.5 to 3 for a non-boss bike, or whenever a bomb is carried;
                        // the same condition recurs below.
                        if(!((_GM.turn_timer > 0.5f && _GM.turn_timer < 3) && gameObject != _GM.boss || bomb))
                        {
                            _GM.s_play(_GM.snd.oil);
                        }
                    }
                }
            }
            // Multiplying by timeScale stills the wheel jitter when time is stopped.
            wheel1.transform.localEulerAngles = new Vector3(Random.Range(-10f,10f)*Time.timeScale,0,0);
            wheel2.transform.localEulerAngles = new Vector3(Random.Range(-10f,10f)*Time.timeScale,0,0);
            wheel1.transform.localPosition = W1tlp + new Vector3(0,0,Random.Range(-0.01f,0.01f)*Time.timeScale);
            wheel2.transform.localPosition = W2tlp + new Vector3(0,0,Random.Range(-0.01f,0.01f)*Time.timeScale);

            if(Mathf.Abs(move_angle - move_to_angle) > 3)
            {
                // Dirt eases toward 250 while the heading is more than 3 degrees off target,
                // otherwise toward 0, and it snaps to 0 below 5.
                emrate += (250-emrate)*line_cof(12);
            }else	
            {
                emrate += (0-emrate)*line_cof(12);
            }
            if(emrate < 5)
            {
                emrate = 0;
            }
            if((_GM.turn_timer > 0.5f && _GM.turn_timer < 3) && gameObject != _GM.boss || bomb)
            {
                // In the window, or with a bomb, dirt is forced heavy and any oil spin is
                // cancelled.
                emrate = 150;
                oil_twist = 0;
            }
            dirt1.GetComponent<ParticleSystem>().emissionRate = (int)emrate;
            dirt2.GetComponent<ParticleSystem>().emissionRate = (int)emrate*2;


            if(oil_twist > 0)
            {
                oil.GetComponent<ParticleSystem>().emissionRate = 35;
            }else
            {
                oil.GetComponent<ParticleSystem>().emissionRate = 0;
            }


            int CZ = _GM._cur_zone;
            // While the current zone is at part 0, dirt keeps fading toward the previous zone's
            // colour.
            if(_GM._cur_zone_part == 0)
            {
                CZ = _GM._old_zone;	
            }
            dirt_color += (_GM.zone_color[CZ]-dirt_color)*line_cof(7);
            dirt1.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", dirt_color);
            dirt2.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", dirt_color);
            if(move_to_angle > 135)
            {
                move_to_angle = 45;
            }

            if(oil_twist <= 0)
            {
                // An oil spin halves the turning rate until oil_twist has decayed.
                if(move_to_angle > move_angle)
                {
                    move_angle += Time.deltaTime * turn_speed;
                }else{
                    move_angle -= Time.deltaTime * turn_speed;
                }
            }else{
                if(move_to_angle > move_angle)
                {
                    move_angle += Time.deltaTime * (turn_speed*0.5f);
                }else
                {
                    move_angle -= Time.deltaTime * (turn_speed*0.5f);
                }
                oil_twist -= Time.deltaTime * 300;
                if(oil_twist < 0)
                {
                    oil_twist = 0;
                }
            }
            if(move_angle > 135)
            {
                move_angle = 135;
            }
            if(move_angle < 45)
            {
                move_angle = 45;
            }

            // Speed moves toward NORMALspeed at 5 per second and settles there once within 0.1
            // above it.
            if(speed < NORMALspeed)
            {
                speed += Time.deltaTime*5;
            }else
            if(speed > NORMALspeed + 0.1f)
            {
                speed -= Time.deltaTime*5;
            }else
            {
                speed = NORMALspeed;
            }

            float Wf = 0;
            if((_GM.turn_timer > 0.5f && _GM.turn_timer < 3) && gameObject != _GM.boss || bomb)
            {
                // Wf leans the yaw by 0.65 per degree off 90 and adds a 12-degree wobble with a
                // period of 0.72 seconds.
                Wf = (move_angle - 90)*0.65f+Mathf.Sin(Time.time*500*Mathf.Deg2Rad)*12;
            }
            // Yaw eases toward the target heading, plus an oil swing of up to 45 degrees from the
            // sine of oil_twist, plus Wf.
            transform.eulerAngles += ((new Vector3(0,(move_to_angle+Mathf.Sin(oil_twist*1*Mathf.Deg2Rad)*45+Wf),0))-transform.eulerAngles)*line_cof(9);

            if((_GM.turn_timer > 0.5f && _GM.turn_timer < 3) && gameObject != _GM.boss || bomb)
            {
                zang += ((90-move_angle)*1 - zang) * line_cof(9);
            }else
            {
                // Roll follows 90-move_angle in the window; otherwise it follows half the gap
                // between heading and target.
                zang += ((move_angle-move_to_angle)*0.5f - zang) * line_cof(9);
            }
            transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,zang);

            move_vector = new Vector3(Mathf.Sin(move_angle*Mathf.Deg2Rad),0,Mathf.Cos(move_angle*Mathf.Deg2Rad))*Time.deltaTime*speed;
            // Each second the bike moves 0.9 times speed on x and 0.02 times speed per degree from
            // 90 on z; for example, at angle 45 and speed 5.5 that is 4.95 on x and +4.95 on z.
            move_vector = new Vector3(0.9f,0,-(move_angle-90)*0.02f)*Time.deltaTime*speed;

            if((_GM.turn_timer > 0.5f && _GM.turn_timer < 3) && gameObject != _GM.boss || bomb)
            {
                // In the window the bike weaves inside the band where z is between -0.5 and 0.5;
                // outside it, the target heading is turned back toward the centre.
                if(transform.position.z < 0.5f && transform.position.z > -0.5f)
                {
                    transform.position += new Vector3(move_vector.x,0,0);
                    transform.position += ((new Vector3(transform.position.x,transform.position.y,Mathf.Sin(Time.time*300*Mathf.Deg2Rad)*0.5f)) - transform.position) * line_cof(2);
                }else
                {
                    if(transform.position.z > 0.2f)
                    {
                        move_to_angle = 135;
                    }
                    if(transform.position.z < -0.2f)
                    {
                        move_to_angle = 45;
                    }
                    if(speed > 0)
                    {
                        transform.position += move_vector;
                    }
                }
            }else
            if(speed > 0)
            {
                transform.position += move_vector;
            }



            // Crossing either lava border kills the bike.
            if(transform.position.z < -_GM.lava_border || transform.position.z > _GM.lava_border)
            {
                kill(new Vector3(0,0,0));
            }
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.transform.parent)
        {
            // Any trigger whose parent is tagged plate kills the bike; a tree clone is first given
            // the bike's yaw.
            if(other.gameObject.transform.parent.gameObject.tag == "plate")
            {
                if(other.gameObject.name == "tree(Clone)")
                {
                    tree T = other.gameObject.GetComponent<tree>();
                    T.set_root(transform.eulerAngles.y);
                }
                kill(new Vector3(0,0,0));
            }
        }
    }

    public void kill(Vector3 add_force)
    {
        if(gameObject == _GM.player)
        {
            // For the player inside the borders, _FB.timer is set to 0.05–0.4; if _FB.some_shot is
            // set, this happens only when boss_shot is not set, and then only one time in three.
            if(rider.transform.position.z > -_GM.lava_border && rider.transform.position.z < _GM.lava_border)
            {
                if(_GM._FB.some_shot)
                {
                    if(!_GM._FB.boss_shot)
                    {
                        if(Random.Range(0,3) == 0)
                        {
                            _GM._FB.timer = Random.Range(0.05f,0.4f);
                        }
                    }
                }else
                {
                    _GM._FB.timer = Random.Range(0.05f,0.4f);
                }
            }
        }

        // god or a carried bomb makes the bike immune; otherwise only the first kill throws the
        // rider and frees the bike, and later calls only set rides again.
        if(!god && !bomb)
        {
            if(rides)
            {
                _GM.s_play(_GM.snd.s_crash);

                // Switching the trigger off makes the wreck a solid collider.
                GetComponent<Collider>().isTrigger = false;
                rider.transform.parent = null;
                rider.GetComponent<Rigidbody>().isKinematic = false;
                // The rider flies along the heading at 7, plus 3 upward, plus add_force; the bike
                // body follows at 7.5.
                rider.GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Sin(move_angle*Mathf.Deg2Rad),0,Mathf.Cos(move_angle*Mathf.Deg2Rad))*7 + new Vector3(0,3,0) + add_force;
                rider.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f)) * 5;
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Sin(move_angle*Mathf.Deg2Rad),0,Mathf.Cos(move_angle*Mathf.Deg2Rad))*7.5f;

                oil.GetComponent<ParticleSystem>().emissionRate = 0;
                dirt1.GetComponent<ParticleSystem>().emissionRate = 0;
                dirt2.GetComponent<ParticleSystem>().emissionRate = 0;
                if(trails)
                {
                    if(trails.transform.Find("trail1"))
                    {
                        // trail1 and trail2 are unparented first, so they stay in the scene when
                        // trails is destroyed.
                        trails.transform.Find("trail1").transform.parent = null;
                        trails.transform.Find("trail2").transform.parent = null;
                    }
                }
                Destroy(trails);
            }
            rides = false;
        }
    }

    public void restart()
    {
        // A rinchi clone also resets its rider_ridja jump timer and limb angles.
        if(gameObject.name == "rinchi(Clone)")
        {
            rider_ridja RR = rider.GetComponent<rider_ridja>();
            RR.jump_timer = 0;   
            rider.transform.GetChild(0).transform.localEulerAngles = new Vector3(0,0,0);
            rider.transform.GetChild(1).transform.localEulerAngles = new Vector3(0,0,0);
        }

        int X = (int)transform.position.x;
        // Scans up to 10 whole x steps ahead for a path z at least 0.5 inside both borders; if
        // none fits, X ends 10 past the start.
        for(int i=0;i<10;i++)
        {
            if(_GM.lava_border - 0.5f > _GM.find_z_path(X) && -_GM.lava_border < _GM.find_z_path(X) - 0.5f)
            {
                break;
            }else
            {
                X ++;   
            }
        }

        // If the path rises in z ahead, the bike heads at 45 and drifts toward +z; otherwise it
        // heads at 134.
        if(_GM.find_z_path(X) < _GM.find_z_path(X+1))
        {
            move_to_angle = 45;
        }else
        {
            move_to_angle = 134;
        }

        GetComponent<Collider>().isTrigger = true;
        move_angle = move_to_angle;
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
        GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
        GetComponent<Rigidbody>().isKinematic = true;
        transform.eulerAngles = new Vector3(0,move_angle,0);
        transform.position = new Vector3(X,0,_GM.find_z_path(X));
        speed = -1;
        emrate = 0;
        dirt1.GetComponent<ParticleSystem>().emissionRate = 0;
        dirt2.GetComponent<ParticleSystem>().emissionRate = 0;
        zang = 0;
        // kill destroyed the previous trails, so a fresh one is made.
        add_trail();
        rider.GetComponent<Rigidbody>().isKinematic = true;
        rider.transform.parent = transform;
        rider.transform.localPosition = rider_pos;	
        rider.transform.localEulerAngles = rider_angle;	
        oil_twist = 0;
        rides = true;
    }

    public float line_cof(float A)
    {
        // Turns a per-second rate into this frame's blend fraction, clamped to 0.001..1; for
        // example, rate 9 at 60 fps gives 0.15.
        A *= Time.deltaTime;
        if(A>1)
            A = 1;
        if(A<0.001f)
            A = 0.001f;
        return A;   
    }
}
