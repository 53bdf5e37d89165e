/*
 * Drives an enemy helicopter along an SWS spline. Depending on heliType, it either fires at the
 * player or a city target, or drops special enemies at its spawn points. Actions come from the
 * public WorkOnSWS entry or from a self-repeating timed coroutine, chosen by workOn. ApplyDamage
 * lowers engine power and shows a power bar for five seconds. At zero power it turns the
 * helicopter into a free-falling rigidbody, which is destroyed three seconds later. Awake caches
 * the spline mover and game controller that StartHeli and the action methods use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeliAIController : MonoBehaviour
{
    [Header("--------Common Data-------")]
    public HeliType heliType;
    SWS.PathManager path;
    /// <summary>
    /// Cached in Awake. StartHeli starts it, each special-enemy drop pauses it, and the crash
    /// sequence stops and destroys it.
    /// </summary>
    SWS.splineMove _splineMove;
    public bool startMove;
    [HideInInspector] public AudioSource audioSource;
    [HideInInspector] public GameController _gameController;

    [Header("--------Power-------")]
    public Engine engine;
    public HeliDestroyType heliDestroyType;
    public bool isDestoryAtEnd;
    private Coroutine powerBarRoutine;

    [Header("--------Fire-------")]
    public Transform cityTarget;
    public Transform playerTarget;
    public FireGameObject fire;

    [Header("--------Heli Task-------")]
    public WorkOn workOn;
    private int currentIndex;
    public bool taskIsEmpty;
    public float delayTime;


    [Header("--------Special Enemy-------")]
    public int totalSpecialEnemy;
    public int currentEnemy;
    public SpecialEnemy specialEnemy;


    void Awake()
    {
        audioSource = gameObject.GetComponentInChildren<AudioSource>();

        // A stored volume of exactly 0 mutes this helicopter's audio. A missing key reads as 0.5,
        // so audio stays on.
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

        // Power starts full whenever the component wakes.
        engine.currentPower = engine.power;
        _gameController = GameController.instance;
        _splineMove = gameObject.GetComponent<SWS.splineMove>();
        // The game controller takes the number of configured special enemies as its commando
        // total, so specialEnemy.Enemies must be assigned.
        totalSpecialEnemy = specialEnemy.Enemies.Length;
        if(GameController.instance)
        {
            GameController.instance.totalCommandoCount = totalSpecialEnemy;
        }
    }

    void Start()
    {
        if (startMove)
        {
            StartHeli();
        }
    }

    public void ApplyDamage(float damage)
    {
        // Helicopters marked None ignore damage entirely, and their power bar never appears.
        if (heliDestroyType.Equals(HeliDestroyType.None))
            return;

        print("Damage");
        // The bar's parent object is the visible container, and turning it toward the main camera
        // keeps it facing the view.
        engine.powerBar.gameObject.transform.parent.gameObject.SetActive(true);
        engine.powerBar.gameObject.transform.parent.gameObject.transform.LookAt(Camera.main.gameObject.transform);
        engine.currentPower -= damage;
        // For example, power 100 after two hits of 30 leaves currentPower 40, which gives a fill
        // of 0.4.
        engine.powerBar.fillAmount = engine.currentPower / engine.power;

        // The isDestory flag makes the crash sequence run once, even if more hits land before the
        // object is gone.
        if (engine.currentPower <= 0 && !engine.isDestory)
        {
            engine.isDestory = true;
            audioSource.clip = engine.destroySound;
            audioSource.Play();

            // Stopping and then removing the spline mover hands the body to physics. Freeing it
            // from kinematic mode and all constraints lets gravity and the torque make it tumble.
            _splineMove.Stop();

            Rigidbody rbHeli = _splineMove.gameObject.GetComponent<Rigidbody>();
            rbHeli.isKinematic = false;
            rbHeli.useGravity = true;
            rbHeli.constraints = RigidbodyConstraints.None;

            Destroy(_splineMove);

            rbHeli.AddTorque(Vector3.forward * 0.25f * 5, ForceMode.VelocityChange);


            // The fire effect is raised half a unit and parented, so it falls with the helicopter.
            GameObject Nfire = Instantiate(engine.fireParticle, gameObject.transform.position, Quaternion.identity);

            Nfire.transform.position = new Vector3(Nfire.transform.position.x,Nfire.transform.position.y + .5f,Nfire.transform.position.z  );

            Nfire.transform.parent = gameObject.transform;

            Destroy(gameObject, 3);
        }

        // Restarting the hide timer on every hit keeps the bar visible until five seconds after
        // the latest hit.
        if (powerBarRoutine != null)
            StopCoroutine(powerBarRoutine);
        powerBarRoutine = StartCoroutine(PowerBar());


    }

    IEnumerator PowerBar()
    {
        yield return new WaitForSeconds(5f);
        engine.powerBar.gameObject.transform.parent.gameObject.SetActive(false);
        StopCoroutine(PowerBar());
    }

    public void DestroyAtTheEnd()
    {
        Destroy(gameObject);
    }

    void Fire()
    {
        // GetTargetPos returns Vector3.one when there is no target, and it also sets playerTarget,
        // so it must run before the aim below.
        if (GetTargetPos() == Vector3.one || engine.isDestory)
            return;

        fire.firePoint.transform.LookAt(playerTarget);
        Ray ray = new Ray(fire.firePoint.transform.position, fire.firePoint.transform.forward);
        RaycastHit hit;

        // A shot is only spawned when the first collider the ray meets within fire.range is tagged
        // Player, CityTarget or Tank. Anything in between blocks it.
        if (Physics.Raycast(ray, out hit, fire.range))
        {
            Debug.DrawLine(fire.firePoint.transform.position, hit.point, Color.green, 1f);

            if (hit.collider.tag.Equals("Player") || hit.collider.tag.Equals("CityTarget") || hit.collider.tag.Equals("Tank"))
            {
                GameObject b = Instantiate(fire.bulletPrefab, fire.firePoint.transform.position, fire.firePoint.transform.rotation);
                b.transform.LookAt(playerTarget);
                audioSource.PlayOneShot(fire.fireSound);
            }
        }
    }

    /// <summary>
    /// Prefers the player when it is closer than fire.range, otherwise the city target if one is
    /// assigned. For example, a player 30 away with range 50 is chosen.
    /// </summary>
    Vector3 GetTargetPos()
    {

        if (Vector3.Distance(_gameController.player.transform.position, transform.position) < fire.range)
        {
            playerTarget = _gameController.player.transform;
            return playerTarget.position;
        }
        else if (cityTarget != null)
        {
            playerTarget = cityTarget;
            return playerTarget.position;
        }
        print("Return vector3.one");
        return Vector3.one;
    }

    void StartHeli()
    {
        // StartMove runs only when a spline mover exists. In Time mode the timed action loop also
        // begins here.
        path = _splineMove.pathContainer;
        if (_splineMove)
        {
            _splineMove.enabled = true;
            _splineMove.StartMove();
        }

        if (workOn.Equals(WorkOn.Time))
        {
            WorkOnTime();
        }
    }

    /// <summary>
    /// Ignored once destroyed or when working on time. A special-enemy helicopter uses the spline's
    /// current waypoint index as the priority index to drop.
    /// </summary>
    public void WorkOnSWS()
    {

        if (engine.isDestory || workOn.Equals(WorkOn.Time))
            return;

        if (heliType.Equals(HeliType.SpecialEnemy))
        {
            Throw(_splineMove.currentPoint);
        }

        else if (heliType.Equals(HeliType.Fire))
        {
            Fire();
        }
    }

    void WorkOnTime()
    {

        if (engine.isDestory || workOn.Equals(WorkOn.SWS))
            return;

        StopCoroutine("_WorkOnTime");
        // Each pass waits delayTime, acts, then calls WorkOnTime again. The loop continues until
        // taskIsEmpty is set or the engine is destroyed.
        StartCoroutine(_WorkOnTime(delayTime));
    }

    IEnumerator _WorkOnTime(float time)
    {

        yield return new WaitForSeconds(time);

        if (heliType.Equals(HeliType.SpecialEnemy))
        {
            // In time mode the priority index is a running counter, so drops go 0, 1, 2 and so on,
            // one index per interval.
            Throw(currentIndex);
            currentIndex++;
        }
        else if (heliType.Equals(HeliType.Fire))
        {
            Fire();

        }

        if (!taskIsEmpty)
        {
            WorkOnTime();
        }


        StopCoroutine("_WorkOnTime");
    }

    public void Throw(int priortyIndex)
    {
        //Task
        if (currentEnemy >= totalSpecialEnemy)
        {
            // Reached once as many enemies have been spawned as are configured. Setting the flag
            // ends the timed loop after its current pass.
            taskIsEmpty = true;
            return;
        }

        StartCoroutine(_ThrowSpecialEnemy(priortyIndex));
    }

    /// <summary>
    /// Spawns every not-yet-spawned enemy whose priortyIndex equals index, half a second apart,
    /// pausing the spline for seven seconds at each one.
    /// </summary>
    IEnumerator _ThrowSpecialEnemy(int index)
    {
        yield return new WaitForSeconds(0);


        //Spawn Order
        foreach (var _enemy in specialEnemy.Enemies)
        {
            // The instantiate flag is set on spawn, so reaching the same index again spawns
            // nothing new.
            if (_enemy.priortyIndex.Equals(index) && !_enemy.instantiate)
            {
                _splineMove.Pause(7f);

                // An enum's hash code is its underlying value, so Left_1 to Right_2 select
                // spawnPoint 0 to 3, and the array needs four entries.
                int side = _enemy.spawnSide.GetHashCode();

                GameObject _copySp = Instantiate(specialEnemy.specialEnemyPrefab, specialEnemy.spawnPoint[side].position, specialEnemy.spawnPoint[side].rotation);
                // Spawned inactive so that type and rope point are set before the copy's
                // components run Awake and OnEnable on activation.
                _copySp.SetActive(false);
                _enemy.instantiate = true;

                VALSANO.Enemy.SpecialEnemyAI _special = _copySp.GetComponent<VALSANO.Enemy.SpecialEnemyAI>();
                if (_special)
                {
                    _special.type = _enemy.enemyType;
                    if (_enemy.enemyType.Equals(VALSANO.Type.Commando))
                    {
                        // Commandos stay parented to their spawn point and also get it as their
                        // rope jump point.
                        _copySp.transform.parent = specialEnemy.spawnPoint[side];
                        _special.ropeJumpPoint = specialEnemy.spawnPoint[side];
                    }
                
                
                // Activation and the count both sit inside the SpecialEnemyAI check, so a prefab
                // without that component stays inactive and uncounted.
                _copySp.SetActive(true);

                currentEnemy++;
                print("Curent Enemy :" + currentEnemy);
                yield return new WaitForSeconds(0.5f);
                }
            }
        }


        StopCoroutine("_ThrowSpecialEnemy");
    }

    /// <summary>
    /// Chooses what an action does: drop special enemies, fire, or nothing.
    /// </summary>
    public enum HeliType
    {
        SpecialEnemy,
        Fire,
        None
    }

    /// <summary>
    /// SWS means actions come from WorkOnSWS calls; Time means they come from the repeating
    /// delayTime coroutine.
    /// </summary>
    public enum WorkOn
    {
        SWS,
        Time
    }

    [System.Serializable]
    public class Engine
    {
        public bool isDestory;
        public AudioClip destroySound;
        public float power;                                         //Engine Power
        public float currentPower;                                //Current Engine Power
        public Image powerBar;
        public GameObject fireParticle;
    }

    /// <summary>
    /// Of these values, only None is checked in this class, and it makes the helicopter ignore
    /// damage.
    /// </summary>
    public enum HeliDestroyType
    {
        None,
        SpecialType,
        EnemiesType,
        Normal
    }

    [System.Serializable]
    public class SpecialEnemy
    {
        public GameObject specialEnemyPrefab;
        public Transform[] spawnPoint;
        public Enemy[] Enemies;
    }

    /// <summary>
    /// One scheduled drop. priortyIndex picks the step that spawns it, spawnSide picks the spawn
    /// point, and instantiate marks it as spawned.
    /// </summary>
    [System.Serializable]
    public class Enemy
    {
        public string name;
        public bool instantiate;
        public int priortyIndex;
        public VALSANO.Type enemyType;
        public SpawnSide spawnSide;
    }

    public enum SpawnSide
    {
        Left_1,
        Left_2,
        Right_1,
        Right_2
    }

    /// <summary>
    /// range limits both the choice of the player as target and the length of the firing ray.
    /// </summary>
    [System.Serializable]
    public class FireGameObject
    {
        public GameObject bulletPrefab;
        public GameObject firePoint;
        public float range;
        public AudioClip fireSound;
    }

}
