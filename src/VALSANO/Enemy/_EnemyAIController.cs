/*
 * Runs an enemy soldier as a state machine on a NavMeshAgent. It patrols waypoints, chases the
 * player inside a randomized range, stops to aim, fires in bursts, reloads, and returns to patrol
 * when the player gets far. FSM runs one state method per frame, and each state method both acts
 * and sets the next state, keeping the Animator bools in step. damageHit lowers health, and on
 * death it reports the kill to the game controller and replaces the soldier with a ragdoll.
 * Initial must run before anything else, as it caches the agent, animator, audio source and
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System;
using UnityEngine.UI;

namespace VALSANO.Enemy
{
    public class _EnemyAIController : MonoBehaviour
    {
        [Header("---------------------------Type----------------------")]
        public Type type;
        [Header("-----------------Common-----------------")]
        public State state;
        public SWS.PathManager path;
        private NavMeshAgent agent;
        private float agentStoppingDistance;
        private AudioSource audioSource;

        private Animator anim;
        /// <summary>
        /// Animator parameter names. The walk, run, shoot and reload helpers each set their own
        /// bool true and the other three false.
        /// </summary>
        public const string _walk = "Walk";
        public const string _run = "Run";
        public const string _hit = "Hit";
        public const string _reload = "Reload";
        public const string _shoot = "Shoot";

        [Header("-----------------PETROLING-----------------")]
        public Transform[] petrollingPoints;
        public int currentPoint;
        public int maxPoints;
        public float petrollingSpeed = 3f;
        public float petrollingStopDist = 2f;

        [Header("-----------------CHASE-----------------")]
        public GameObject player;
        public float chaseSpeed = 3.5f;
        public float chaseDistance = 15f;
        /// <summary>
        /// Both are replaced in Initial by a random value within 2 of followRange and
        /// chaseDistance.
        /// </summary>
        private float targetRange = 0f;
        private float chaseStopDist = 10f;

        [Header("-----------------AIMING-----------------")]
        public float aimingSpeed = 1f;
        public float followRange = 20f;

        [Header("-----------------FIRE-----------------")]
        public GameObject bullet;
        public Transform spawnPoint;
        public float fireRate = 1f;
        /// <summary>
        /// Earliest Time.time at which the next shot may be fired.
        /// </summary>
        float fireRatevalue = 0f;
        public int currentAmmo = 0;
        public float ammoSize = 3f;
        public AudioClip fireSound;

        [Header("-----------------RELOAD-----------------")]
        private float _reloadTime;
        public float reloadTime;

        [Header("--------Power-------")]
        public Life life;

        void Initial()
        {
            // For example, followRange 20 gives a detection range between 18 and 22. The same
            // value also limits the firing ray and the distance that triggers a chase.
            targetRange = UnityEngine.Random.Range(followRange - 2, followRange + 2);
            chaseStopDist = UnityEngine.Random.Range(chaseDistance - 2, chaseDistance + 2);

            agent = gameObject.GetComponent<NavMeshAgent>();
            anim = gameObject.GetComponent<Animator>();
            // The agent's own stopping distance is added to every arrival check below.
            agentStoppingDistance = agent.stoppingDistance;

            audioSource = gameObject.GetComponent<AudioSource>();
            // A stored volume of exactly 0 mutes the soldier; a missing key reads as 0.5, so audio
            // stays on.
            if (PlayerPrefs.GetFloat("SoundVolume", 0.5f) == 0)
            {
                if (audioSource)
                {
                    audioSource.mute = true;
                }
            }
            else
            {
                if (audioSource)
                {
                    audioSource.mute = false;
                }
            }



            player = GameController.instance.player;

            // Without a path, the first patrol slot is set to the player, so petrollingPoints must
            // already hold at least one entry.
            if (path)
            {
                petrollingPoints = new Transform[path.waypoints.Length];
                petrollingPoints = path.waypoints;
            }
            else
            {
                petrollingPoints[0] = GameController.instance.player.transform;
            }
        }

        void Start()
        {
            Initial();

            // With state NONE there is no FSM and no movement. Any other state starts the loop and
            // walks toward the current patrol point.
            if (!state.Equals(State.NONE))
            {
                StartCoroutine(FSM());
                if (petrollingPoints[0].gameObject)
                {
                    agent.speed = petrollingSpeed;
                    WalkAnimation();
                    agent.SetDestination(petrollingPoints[currentPoint].transform.position);
                }
            }

            if (type.Equals(Type.Terrorist) && GameController.instance)
            {
                // Terrorists add themselves to the game controller's count at start.
                GameController.instance.SetTerroristCount();
            }

        }

        /// <summary>
        /// Handles one state per frame. After yield return null it starts a new FSM, so the cycle
        /// ends only once life.isDead is set.
        /// </summary>
        IEnumerator FSM()
        {

            if (!life.isDead)
            {
                switch (state)
                {
                    case State.IDLE:
                        Idle();
                        break;
                    case State.CHASE:
                        Chase();
                        break;
                    case State.FIRE:
                        Fire();
                        break;
                    case State.AIMING:
                        Aiming();
                        break;
                    case State.RELOAD:
                        Reload();
                        break;
                    case State.PETROLING:
                        Petroling();
                        break;
                }
            }
            yield return null;

            if (life.isDead)
            {
                StopCoroutine("FSM");
            }
            else
            {
                StopCoroutine("FSM");
                StartCoroutine(FSM());
            }


        }

        //IDLE to Other States/
        void Idle()
        {
            // Switches to chase when the player is in range. Otherwise it halts near the end of
            // the current path, or keeps the walk animation while still moving.
            if (getPlayerDistance() < targetRange)
            {
                state = State.CHASE;
                agent.isStopped = false;
                agent.speed = chaseSpeed;
                RunAnimation();
                agent.SetDestination(player.transform.position);
            }
            else if (agent.hasPath && agent.enabled && agent.remainingDistance < (petrollingStopDist + agentStoppingDistance))
            {
                agent.isStopped = true;
                agent.speed = 0;
                IdleAnimation();
            }
            else if (agent.speed > 0 && !agent.isStopped)
            {
                WalkAnimation();
            }
        }

        //PETROLING to Other States/
        void Petroling()
        {
            // Near a waypoint (within petrollingStopDist plus the agent's stopping distance), it
            // heads for the next one, wrapping to 0 after the last. With 4 points, index 3 goes to
            // 0.
            if (getPlayerDistance() < targetRange)
            {
                state = State.CHASE;
                agent.speed = chaseSpeed;
                RunAnimation();
                agent.SetDestination(player.transform.position);
            }
            else if (agent.hasPath && agent.enabled && agent.remainingDistance < (petrollingStopDist + agentStoppingDistance))
            {
                maxPoints = petrollingPoints.Length;
                currentPoint++;

                if (currentPoint >= maxPoints)
                {
                    currentPoint = 0;
                }

                agent.SetDestination(petrollingPoints[currentPoint].transform.position);
            }
        }

        void Chase()
        {
            // Switching back to patrol skips the aiming check, so the soldier walks its path again.
            if (getPlayerDistance() > targetRange)
            {
                state = State.PETROLING;
                agent.speed = petrollingSpeed;
                agent.SetDestination(petrollingPoints[currentPoint].transform.position);
                WalkAnimation();
            }
            else if (agent.enabled && agent.remainingDistance < (chaseStopDist + agentStoppingDistance))
            {
                // remainingDistance is measured to the player position set when the chase began,
                // since Chase never refreshes the destination. Once close enough, the soldier
                // halts and starts aiming.
                agent.isStopped = true;
                agent.speed = 0;
                state = State.AIMING;
                IdleAnimation();
            }
            // Turning toward the player happens on every chase frame, whichever branch ran.
            setDirection();
        }

        private void setDirection()
        {
            // Zeroing the x and z parts keeps only the turn about the vertical axis. RotateTowards
            // limits it to aimingSpeed degrees per second, so the default 1 turns one degree per
            // second.
            Vector3 vectorToTarget = player.transform.position - transform.position;
            Quaternion rotationAngle = Quaternion.LookRotation(vectorToTarget);
            Quaternion yFix = new Quaternion(0, rotationAngle.y, 0, rotationAngle.w);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, yFix, Time.deltaTime * aimingSpeed);
        }

        private float getPlayerDistance()
        {
            return Vector3.Distance(player.transform.position, transform.position);
        }

        void Aiming()
        {
            // With more than chaseStopDist plus the stopping distance left on the path, it goes
            // back to chasing the player's current position. Otherwise it fires on the next frame.
            if (agent.enabled && agent.remainingDistance > ((chaseStopDist + agentStoppingDistance)))
            {
                agent.isStopped = false;
                agent.speed = chaseSpeed;
                state = State.CHASE;
                RunAnimation();
                agent.SetDestination(player.transform.position);
            }
            else
            {
                state = State.FIRE;
            }
            setDirection();
        }


        void Fire()
        {
            // Shots are spaced fireRate seconds apart. For example, fireRate 1 and ammoSize 3 give
            // three shots one second apart, then a reload.
            if (Time.time > fireRatevalue)
            {
                Ray ray = new Ray(spawnPoint.transform.position, spawnPoint.transform.forward);

                RaycastHit hit;
                // Any collider along the muzzle's forward ray within targetRange allows a shot. No
                // hit sends the soldier back to aiming.
                if (Physics.Raycast(ray, out hit, targetRange))
                {
                    Debug.DrawLine(spawnPoint.transform.position, hit.point, Color.green, 1f);

                    if (hit.collider)
                    {
                        ShootAnimation();
                        if (fireSound != null)
                        {
                            audioSource.PlayOneShot(fireSound);
                        }
                        Instantiate(bullet, spawnPoint.transform.position, spawnPoint.transform.rotation);
                        currentAmmo++;
                        fireRatevalue = Time.time + fireRate;

                        if (currentAmmo >= ammoSize)
                        {
                            state = State.RELOAD;
                            _reloadTime = Time.time + reloadTime;
                            ReloadAnimation();
                            currentAmmo = 0;

                        }
                    }
                }
                else
                {
                    state = State.AIMING;
                    IdleAnimation();
                    return;
                }
            }
            else
            {
                // Between shots, a player at or beyond targetRange restarts the chase; otherwise
                // the soldier keeps turning toward them.
                if (getPlayerDistance() >= targetRange)
                {
                    state = State.CHASE;
                    RunAnimation();
                    agent.isStopped = false;
                    agent.speed = chaseSpeed;
                    agent.SetDestination(player.transform.position);
                }
                else
                {
                    setDirection();
                }
            }
        }

        /// <summary>
        /// Keeps facing the player during the reload and returns to aiming once _reloadTime passes.
        /// A player at least targetRange plus chaseStopDist away (for example 20 + 15 = 35) sends
        /// it back to patrol first.
        /// </summary>
        void Reload()
        {
            setDirection();
            if (Time.time > _reloadTime)
            {
                state = State.AIMING;
            }
            else
            {
                if (getPlayerDistance() >= (targetRange + chaseStopDist))
                {
                    state = State.PETROLING;
                    WalkAnimation();
                    agent.isStopped = false;
                    agent.speed = petrollingSpeed;
                    agent.SetDestination(petrollingPoints[currentPoint].position);
                }
            }

        }

        /// <summary>
        /// Shows the health bar on the first hit and scales its fill by remaining health, so 100
        /// health after a 25 hit fills 0.75. The isDead flag lets the death steps run only once.
        /// </summary>
        public void damageHit(float dmg)
        {
            if (!life.healthBar.transform.parent.gameObject.activeInHierarchy)
                life.healthBar.transform.parent.gameObject.SetActive(true);

            life.currentHealth -= dmg;
            life.healthBar.fillAmount = life.currentHealth / life.health;

            if (life.currentHealth <= 0 && !life.isDead)
            {
                life.isDead = true;
                audioSource.clip = life.deadSound;
                // The soldier's own source goes with it below, so the clip plays from where it fell.
                if (!audioSource.mute)
                {
                    AudioSource.PlayClipAtPoint(life.deadSound, transform.position);
                }
                // Commandos, and any soldier whose type is the enum's default value, are reported
                // as commando kills.
                if (type.Equals(Type.Commando) || type == default(Type))
                {
                    GameController.instance.EnemyDead(GameController.CharacterType.Commando);
                }

                if (type.Equals(Type.Terrorist) && GameController.instance)
                {
                    GameController.instance.EnemyDead(GameController.CharacterType.Terrorist);
                }

                // The ragdoll takes the soldier's position and rotation and is removed after eight
                // seconds.
                GameObject _ragdoll = Instantiate(life.ragdoll, gameObject.transform.position, gameObject.transform.rotation);
                Destroy(_ragdoll, 8);
                Destroy(gameObject);

            }

        }

        /// <summary>
        /// Each helper writes the bools only when its own bool is off, so calls repeated every
        /// frame change nothing once set.
        /// </summary>
        void WalkAnimation()
        {
            if (!anim.GetBool(_walk))
            {
                anim.SetBool(_walk, true);
                anim.SetBool(_run, false);
                anim.SetBool(_shoot, false);
                anim.SetBool(_reload, false);
            }
        }

        void RunAnimation()
        {
            if (!anim.GetBool(_run))
            {
                anim.SetBool(_walk, false);
                anim.SetBool(_run, true);
                anim.SetBool(_shoot, false);
                anim.SetBool(_reload, false);
            }
        }

        void ShootAnimation()
        {
            if (!anim.GetBool(_shoot))
            {
                anim.SetBool(_walk, false);
                anim.SetBool(_run, false);
                anim.SetBool(_shoot, true);
                anim.SetBool(_reload, false);
            }

        }

        void ReloadAnimation()
        {
            if (!anim.GetBool(_reload))
            {
                anim.SetBool(_walk, false);
                anim.SetBool(_run, false);
                anim.SetBool(_shoot, false);
                anim.SetBool(_reload, true);
            }
        }

        void HitAnimation()
        {
            anim.SetTrigger(_hit);
        }

        /// <summary>
        /// Clears only walk and run; shoot and reload keep their values.
        /// </summary>
        void IdleAnimation()
        {
            if (anim.GetBool(_run) || anim.GetBool(_walk))
            {
                anim.SetBool(_walk, false);
                anim.SetBool(_run, false);
            }
        }

        /// <summary>
        /// health is the maximum and the divisor for the bar, currentHealth is what remains, and
        /// isDead is set once at death.
        /// </summary>
        [System.Serializable]
        public class Life
        {
            public bool isDead;
            public AudioClip deadSound;
            public float health;
            public float currentHealth;
            public Image healthBar;
            public GameObject ragdoll;
        }
    }
}
