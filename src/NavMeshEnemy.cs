/*
 * Drives one enemy along a path of node transforms on a NavMesh and switches it between idle,
 * patrol, attack and hurt states every frame. Start collects and sorts the path nodes, sets up
 * animation layers, and sets size, walk speed and attack reach from MenuManager.menuLevelSelect.
 * Update measures the distance to the player and calls the handler for the current state; attacks
 * and hurt reactions run as coroutines, guarded by the inAttack and inPain flags so only one of
 * each runs at a time. Pause, idle and death arrive as static GameEventManager events, and sounds
 * and death effects go out by SendMessage to other components on the same object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NavMeshEnemy : MonoBehaviour
{
    /// <summary>
    /// Nodes set in the inspector are kept; an empty list is filled from the path object in Start,
    /// and either way the list is then sorted.
    /// </summary>
    public List<Transform> nodes = new List<Transform>();       // Enemy node list
    public enum State { IDLE, PATROL, ATTACK, HURT, DIE };      // Enemy states
    public State state = State.PATROL;                          // Enemy state
    public enum PatrolType { LOOP, PINGPONG, ONCE };
    public PatrolType patrolType = PatrolType.ONCE;
    public bool rndIdleInPatrol = true;
    /// <summary>
    /// Passed to GameObject.FindWithTag, so the path object must carry a tag equal to this string.
    /// </summary>
    public string pathName;
    /// <summary>
    /// When set, the first arrival at a node removes nodes[0] from the list, once.
    /// </summary>
    public bool removeStartNode;
    public Color pathColor;
    /// <summary>
    /// Recomputed on every PatrolPath call.
    /// </summary>
    public float nodeDistance = 999999f;
    public float enemyHuntDistance = 0.2f;
    public bool enemyCanAttack = true;
    public float enemyAttackDistance = 0.2f;
    public float moveSpeed = 0.5f;
    public float turnSpeed = 120;
    public float moveAnimSpeed = 1.0f;
    public float hurtAnimSpeed = 1.0f;
    public float hitAnimSpeed = 1.0f;

    /// <summary>
    /// Used with the int overload of Random.Range, whose upper bound is exclusive, so the timers
    /// get 5 to 9 whole seconds.
    /// </summary>
    private int min = 5;
    private int max = 10;
    private Transform target;
    private float idleTime;
    private float lookTime;
    private float playerDistance;
    /// <summary>
    /// Arrival radius for a node; the agent's own stoppingDistance is zero, so this check decides
    /// when a node is reached.
    /// </summary>
    private float nearestNodePosition = 0.2f;
    private int currentWaypoint;
    /// <summary>
    /// Walking direction through the node list for PINGPONG: +1 forward, -1 backward.
    /// </summary>
    private int direction = 1;
    /// <summary>
    /// Set while the Attack or ApplyDamage coroutine runs, so Update does not start a second copy
    /// each frame.
    /// </summary>
    private bool inAttack;
    private bool inPain;
    private Vector3 nodeVector;
    private Animation aController;
    private Transform tfm;
    private NavMeshAgent agent;
    private bool isPaused;

    
    // Draw the nodes
    void OnDrawGizmos()
    {
        // Each node except the last gets a sphere, and each consecutive pair of nodes is joined by
        // a line.
        Gizmos.color = pathColor;
        for (int i = 0; i < nodes.Count - 1; i++)
        {
            Gizmos.DrawWireSphere(nodes[i].position, 0.35f);
            Gizmos.DrawLine(nodes[i].position, nodes[i + 1].position);
        }
    }

    // Add event listeners
    private void OnEnable()
    {
        // These events are static, so every enabled enemy receives each broadcast; unsubscribing
        // in OnDisable keeps disabled or destroyed enemies from receiving them.
        GameEventManager.EntityBehaviorSetIdle += OnSetEntityIdle;
        GameEventManager.EntityDeath += OnSetEntityDeath;
        GameEventManager.GamePause += OnPauseGame;
        GameEventManager.GameUnPause += OnUnPauseGame;
    }

    // Remove event listeners
    private void OnDisable()
    {
        GameEventManager.EntityBehaviorSetIdle -= OnSetEntityIdle;
        GameEventManager.EntityDeath -= OnSetEntityDeath;
        GameEventManager.GamePause -= OnPauseGame;
        GameEventManager.GameUnPause -= OnUnPauseGame;
    }

    // Do initializations
    void Awake()
    {
        tfm = transform;
    }
	
	// Do initializations
	void Start ()
    {
        // Find the target
        target = GameObject.FindWithTag("Player").GetComponent<Transform>();

        // Find the path transform
        if (nodes.Count <= 0)
        {
            // Throws if no object has this tag, since go is used without a check.
            GameObject go = GameObject.FindWithTag(pathName);
            // GetComponentsInChildren returns the root's own Transform and all descendants, not
            // just direct children.
            Transform[] nodeTransforms = go.GetComponentsInChildren<Transform>();
            for (int i = 0; i < nodeTransforms.Length; i++)
            {
                // Skip the path root so that only its descendants become nodes.
                if (go.transform != nodeTransforms[i])
                {
                    nodes.Add(nodeTransforms[i]);
                }
            }
        }

        // Organize the nodes
        nodes = ArrayHelper.SortTransformsList(nodes);

        // Top level component
        aController = gameObject.GetComponent<Animation>();

        // Animations
        aController["idle"].layer = 0;
        // Idle and walk loop on layer 0; get_hit and attack play once on layer 1, which takes
        // priority over layer 0 while they play.
        aController["idle"].wrapMode = WrapMode.Loop;
        aController["walk"].layer = 0;
        aController["walk"].wrapMode = WrapMode.Loop;

        aController["get_hit"].layer = 1;
        aController["get_hit"].wrapMode = WrapMode.Once;
        aController["get_hit"].speed = hurtAnimSpeed;

        aController["attack"].layer = 1;
        aController["attack"].wrapMode = WrapMode.Once;
        aController["attack"].speed = hitAnimSpeed;

        // Select agents
        agent = GetComponent<NavMeshAgent>();
        // Requires at least one node; an empty list fails here.
        agent.destination = nodes[0].position;

        // Set size, attack, attack distance and speed per level
        switch (MenuManager.menuLevelSelect)
        {
            // Each level case sets walk animation speed, movement speed and attack reach; for
            // example, level 1 gives walk speed 0.01 + 0.25 + 1.0 = 1.26 with the default
            // moveAnimSpeed, and moveSpeed 0.36.
            case 1:
                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.25f +  moveAnimSpeed;

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    // Instantiate appends "(Clone)" to names, so only spawned copies of these
                    // prefabs are rescaled; any other name keeps its scale.
                    tfm.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }

                // Replaces the inspector value of moveSpeed; the same holds for
                // enemyAttackDistance.
                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.35f;
                enemyAttackDistance = 2.5f;
                break;
            case 2:
                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.30f +  moveAnimSpeed;

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.30f;
                enemyAttackDistance = 2.6f;
                break;
            case 3:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                }

                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.35f +  moveAnimSpeed;

                // Level 3 example: moveSpeed = 0.03 + 0.80 = 0.83.
                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.80f;
                enemyAttackDistance = 1.6f;
                break;
            case 4:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                }

                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.40f +  moveAnimSpeed;

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.60f;
                enemyAttackDistance = 1.8f;
                break;
            case 5:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }

                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.55f +  moveAnimSpeed;

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.55f;
                enemyAttackDistance = 1.1f;
                break;
            case 6:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }

                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.55f + moveAnimSpeed;

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.55f;
                enemyAttackDistance = 1.1f;
                break;
            case 7:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)" || tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                }

                aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.45f +  moveAnimSpeed;

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.80f;
                enemyAttackDistance = 2.85f;
                break;
            case 8:

                // Adjust sizes
                if (tfm.name == "NewMaleZombie01(Clone)")
                {
                    tfm.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    // At level 8 this model's walk animation uses 1.5 times moveAnimSpeed: 0.08 +
                    // 0.45 + 1.5 = 2.03, against 1.53 for the others.
                    aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.45f + (moveAnimSpeed * 1.5f);
                }
                if (tfm.name == "NewMaleZombie02(Clone)")
                {
                    tfm.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.45f + moveAnimSpeed;
                }
                if (tfm.name == "NewFemaleZombie(Clone)")
                {
                    tfm.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    aController["walk"].speed = (MenuManager.menuLevelSelect * 0.01f) + 0.45f +  moveAnimSpeed;
                }

                moveSpeed = (MenuManager.menuLevelSelect * 0.01f) + 0.65f;
                enemyAttackDistance = 1.5f;
                break;
            // Any other level value keeps the inspector's moveSpeed and attack distance and the
            // clip's own walk speed.
            default:
                break;
        }

        // Agent settings
        agent.velocity = new Vector3(agent.velocity.x, agent.velocity.y - 20, agent.velocity.z);
        agent.angularSpeed = turnSpeed;
        // Zero stopping distance makes the agent drive fully onto each node, so the 0.2 arrival
        // check in PatrolPath is reached.
        agent.stoppingDistance = 0f;

        // Time delay before looking around
        idleTime = UnityEngine.Random.Range(min, max);
    }
	
	// Check distance to player
	void Update ()
    {
        // Do nothing if the game is paused
        if (isPaused)
            return;

        // Get the player distance
        playerDistance = Vector3.Distance(tfm.position, target.transform.position);

        // Set enemy state
        switch (state)
        {
            case State.IDLE:
                Idle();
                break;
            // Patrol only switches to ATTACK when enemyCanAttack is set; once in ATTACK the flag
            // is not checked again.
            case State.PATROL:
                Patrolling();

                // Check to attack
                if (playerDistance < enemyAttackDistance && enemyCanAttack)
                    state = State.ATTACK;

                break;
            // The enemy repeats the attack after each cooldown while the player is in reach, and
            // goes back to patrol once the player is out of it.
            case State.ATTACK:

                // Check to see if already attacking first
                if (!inAttack)
                {
                    // Distance is checked only between attacks, so the player leaving mid-attack
                    // does not stop the coroutine already running.
                    if (playerDistance < enemyAttackDistance)
                        StartCoroutine(Attack());
                    else
                        state = State.PATROL;
                }

                break;
            // No code in this class sets HURT; it is entered only when code elsewhere assigns the
            // public state field.
            case State.HURT:

                // Check to see if already hurt first
                if (!inPain)
                {
                    StartCoroutine(ApplyDamage());
                }
                break;
        }

        // If patrolling allow AI to look around
        if (state == State.PATROL || state == State.IDLE)
        {
            // Runs after the state handlers, so a state it sets takes effect on the next frame.
            if (rndIdleInPatrol)
                RandomIdleInWalk();
        }
	}

    // Idle enemy animations and agent navigation
    void Idle()
    {
        // Zero speed halts the agent but keeps its destination, so patrol resumes toward the same
        // node.
        agent.speed = 0f;

        // Idle
        if (!aController.IsPlaying("idle"))
            aController.CrossFade("idle", 0.2f);
    }
    
    // Patrolling enemy animations and agent navigation
    void Patrolling()
    {
        // Walking Anim
        if (!aController.IsPlaying("walk"))
            aController.CrossFade("walk");

        // Set again each frame because Idle sets the speed to zero.
        agent.speed = moveSpeed;
        agent.angularSpeed = turnSpeed;

        PatrolPath();
        agent.destination = nodeVector;
    }

    // Attack enemy animations and agent navigation
    IEnumerator Attack()
    {
        // Set before the first yield so the next Update sees the attack as running.
        inAttack = true;

        // Attack animation
        yield return StartCoroutine(AttackPlayer());
        
    }

    // Play attack animation and attack player
    IEnumerator AttackPlayer()
    {
        // Attack Anim
        if (!aController.IsPlaying("attack"))
            aController.CrossFade("attack", 0.2f);

        // Damage lands at 70% of the attack clip, for example after 0.7 s for a 1 s clip.
        yield return new WaitForSeconds(aController["attack"].length * 0.7f);

        // Get red screen
        GameObject cScreen = GameObject.FindGameObjectWithTag("RedScreen");

        // Play red screen effect
        GameEventManager.TriggerUISpriteColor(cScreen, 0.5f, new Color(1, 0, 0, 0.392f), new Color(1, 0, 0, 0.0f));

        // Apply health damage
        GameEventManager.TriggerGameLivesUpdate(-1);

        // Play an audio cue
        SendMessage("OnPlayEnemyHitSound", SendMessageOptions.DontRequireReceiver);

        // Stops the agent during the cooldown; state stays ATTACK, so Patrolling does not run and
        // the agent stays stopped until state returns to PATROL.
        Idle();

        // Add a bit of a delay before attacking again
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 4));

        // The cooldown above uses the int overload, so it lasts 1, 2 or 3 whole seconds; clearing
        // the flag lets Update start the next attack or go back to patrol.
        inAttack = false;
        yield return null;
    }

    // Navigate the path list
    void PatrolPath()
    {
        // Calculate node distance
        nodeDistance = Vector3.Distance(nodes[currentWaypoint].position, tfm.position);

        if (nodeDistance < nearestNodePosition)
        {
            // Check for path start removal
            if (removeStartNode)
            {
                removeStartNode = false;
                // This runs once. Removing index 0 shifts the remaining nodes down by one, and so
                // does the index, so the next node is the original second one.
                nodes.RemoveAt(0);
                currentWaypoint--;
            }

            // Patrol logic
            switch (patrolType)
            {
                case PatrolType.LOOP:
                    currentWaypoint++;
                    // Wraps around; with 4 nodes, index 3 advances to 4 and is reset to 0.
                    if (currentWaypoint == nodes.Count)
                        currentWaypoint = 0;
                    break;
                case PatrolType.PINGPONG:
                    // After a flip both blocks run in the same call: with 4 nodes, 3 becomes 4,
                    // direction flips, and the index steps back to 3, so the enemy moves on to 2
                    // at the next arrival. At the low end, 1 becomes 0 and direction flips to
                    // forward.
                    if (direction == 1)
                    {
                        currentWaypoint++;
                        if (currentWaypoint == nodes.Count)
                            direction = -1;
                    }
                    if (direction == -1)
                    {
                        currentWaypoint--;
                        if (currentWaypoint == 0)
                            direction = 1;
                    }
                    break;
                // The index stops at the last node, so the enemy stays on it from then on.
                case PatrolType.ONCE:
                    currentWaypoint++;
                    if (currentWaypoint == nodes.Count)
                        currentWaypoint--;
                    break;
            }
        }

        // Read on every call, so a changed index takes effect right away.
        nodeVector = nodes[currentWaypoint].position;
    }

    // Provides random pauses while walking
    void RandomIdleInWalk()
    {
        // Two timers take turns: lookTime counts down while the enemy walks and then starts an
        // idle period, and idleTime counts down while it stands and then starts a walk. Start sets
        // only idleTime, so the first period, 5 to 9 s, runs with state PATROL, and the first idle
        // begins after a further 5 to 9 s.
        if (lookTime > 0f && idleTime <= 0f)
        {
            lookTime -= Time.deltaTime;

            if (lookTime <= 0f)
            {
                idleTime = UnityEngine.Random.Range(min, max);
                state = State.IDLE;
            }
        }
        if (idleTime > 0f && lookTime <= 0f)
        {
            idleTime -= Time.deltaTime;

            if (idleTime <= 0f)
            {
                lookTime = UnityEngine.Random.Range(min, max);
                state = State.PATROL;
            }
        }

    }

    // Logic for hurt state
    public IEnumerator ApplyDamage()
    {
        // Set first so Update does not start another copy while the hurt clip plays.
        inPain = true;

        if (!aController.IsPlaying("get_hit"))
            aController.CrossFade("get_hit");

        SendMessage("OnPlayEnemyRandomHurtSound", SendMessageOptions.DontRequireReceiver);

        // Waits for the full get_hit clip before choosing the next state.
        yield return new WaitForSeconds(aController["get_hit"].length);

        // Uses the player distance stored by the most recent Update.
        if (playerDistance < enemyAttackDistance)
        {
            state = State.ATTACK;
        }
        else
        {
            state = State.PATROL;
        }

        inPain = false;
    }

    // Event to trigger when entity is set to dead
	public void OnSetEntityDeath()
    {
        // Setting inPain stops a HURT state from starting ApplyDamage during death; state itself
        // is left as it was.
        inPain = true;
        aController.CrossFade("get_hit");

        // Play death sound
        SendMessage("OnPlayEnemyDeathSound", SendMessageOptions.DontRequireReceiver);

        // Play death effect
        SendMessage("OnPlayEnemyDeathEffect", SendMessageOptions.DontRequireReceiver);
    }

    // For Debugging
    private void RotateTowards(Transform target)
    {
        // Turn the enemy to face the target
        Quaternion rotation = Quaternion.LookRotation(tfm.position - target.position);
        // Slerp clamps t to 1, so at 120 degrees and any frame of about 8 ms or longer this turns
        // to the target rotation in one step.
        tfm.rotation = Quaternion.Slerp(tfm.rotation, rotation, turnSpeed * Time.deltaTime);
        // Keeps only the yaw so the enemy stays upright.
        tfm.localEulerAngles = new Vector3(0, tfm.localEulerAngles.y, 0);
    }

    // Set enemy to idle state
    public void OnSetEntityIdle()
    {
        // RandomIdleInWalk keeps running in IDLE when rndIdleInPatrol is set, so its timers can
        // later switch the enemy back to PATROL.
        state = State.IDLE;
    }

    // Behavior on pausing the game
    public void OnPauseGame()
    {
        // Only stops Update from calling the state handlers; coroutines already running and the
        // agent's current speed are not changed here.
        isPaused = true;
    }

    // Behavior on unpausing the game
    public void OnUnPauseGame()
    {
        isPaused = false;
    }
}
