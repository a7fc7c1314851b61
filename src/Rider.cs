/*
 * Holds one rider's state and drives it each frame. The state covers movement stats copied from a
 * RiderScriptableObject, points and kills, a sprint meter in [0..1], and the ghost and dieing
 * flags that Head checks on contact. Init must come before Start, which reads riderDataEntity for
 * the heading and sprint rates. UpdateMe syncs position, points and kills into riderDataEntity,
 * lets ControlSprint pick the speed multiplier and trail length, then calls Movement.Move. A
 * coroutine started in OnEnable refills or drains the meter on its own timer, and the death
 * routines take the rider out of play.
 */
using System.Collections;
using UnityEngine;

// Base script for all riders
public class Rider : MonoBehaviour
{
    #region Fields
    public RiderScriptableObject riderScriptableObject;
    
    public float speed;
    public float rotatingSpeed;
    /// <summary>
    /// Current multiplier used by Head's movement methods. ControlSprint sets it to 1 or to
    /// originalSpeedMultiplier.
    /// </summary>
    public float _speedMultiplier;
    public float originalSpeedMultiplier;

    public int points;
    public int kills;

    public Head Head;
    public RiderDataEntity riderDataEntity;

    /// <summary>
    /// Either flag makes Head ignore pike contacts with this rider. dieing also stops UpdateMe from
    /// moving it and lets each death routine run only once.
    /// </summary>
    public bool isGhost;
    public bool dieing;
    public bool jump;
    
    public Movement riderMovement;
    public RiderPump riderPump;
    public Equipment equipment;
    public Transform NameTextTr;
    public TextMesh NameTextTextMesh;

    /// <summary>
    /// The trail's time changes by 0.04 per ControlSprint call, growing while sprinting and
    /// shrinking toward 0 otherwise.
    /// </summary>
    private const float trailTimeStep = 0.04f;
    private const float trailMaxTime = 0.5f;

    private bool stateStartBigger;
    private bool stateDoubleGrow;
    private bool stateExtraMagnet;

    /// <summary>
    /// Points a START_BIGGER rider begins with: the scriptable object's bonus plus its
    /// startingPoints.
    /// </summary>
    private int startPoints_StartBigger_PowerUp;

    [Header("All Colliders")]
    public BoxCollider2D boxCollider2D_Head;
    public CircleCollider2D circleCollider2D_RiderPump;
    public CircleCollider2D circleCollider2D_AI;

    /// <summary>
    /// Head.Start scales the head by this value, and the pump by this value divided by
    /// Head.startScale.
    /// </summary>
    public float referenceScale = 0.43f;

    [Header("Sprint consts")]
    public float allRecoveryTime = 20;
    public float allSpendingTime = 3;

    public float sprintDelayTime = 1;
    public float singleRiderSprintDelayTime = 0.1f;

    public float amountOneValueRecovery = 0.1f;
    public float amountOneValueSpend = 0.2f;

    [Header("Current sprint points ([0..1])")]
    public float sprintPoints = 1;

    /// <summary>
    /// Last visibility seen by UpdateMe, so colliders are switched only when it changes.
    /// </summary>
    public bool previousIsInViewableRect = true;

    public UserPowerUpData userPowerUpData = new UserPowerUpData();
    #endregion

    #region Init Fields Methods
    public float SpeedMultiplier
    {
        get
        {
            return _speedMultiplier;
        }
        set
        {
            _speedMultiplier = value;
        }
    }

    public void InitByRiderScriptableObject()
    {
        speed = riderScriptableObject.speed;
        rotatingSpeed = riderScriptableObject.rotatingSpeed;
        _speedMultiplier = riderScriptableObject.speedMultiplier;
        
        originalSpeedMultiplier = riderScriptableObject.originalSpeedMultiplier;
        
        points = riderScriptableObject.points;

        startPoints_StartBigger_PowerUp = riderScriptableObject.startPoints_StartBigger_PowerUp + riderScriptableObject.startingPoints;
    }

    /// <summary>
    /// Must run before Start. It places the head and the label at the entity's position, with the
    /// same z of -10 and 3-unit label offset that Movement uses.
    /// </summary>
    public void Init(RiderDataEntity dataEntity)
    {
        InitByRiderScriptableObject();

        riderDataEntity = dataEntity;

        Head.tr.position = new Vector3(dataEntity.position.x, dataEntity.position.y, -10);
        NameTextTr.position = new Vector3(dataEntity.position.x, dataEntity.position.y + 3, -10);
    }

    /// <summary>
    /// The axis turns the head gradually. jump is the sprint request read by ControlSprint and the
    /// sprint coroutine.
    /// </summary>
    public void UpdateInputData(InputDataEntity inputDataEntity)
    {
        Head.Rotate(inputDataEntity.axis);
        jump = inputDataEntity.jump;
    }

    public void UpdateUserGameData(UserGameData userGameData)
    {
        this.stateStartBigger = userGameData.stateStartBigger;
        this.stateDoubleGrow = userGameData.stateDoubleGrow;
        this.stateExtraMagnet = userGameData.stateExtraMagnet;

        // Only ENEMY_PLAYER_RIDER applies START_BIGGER here.
        if (riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
        {
            InitializeApplyPowerUp();
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Takes equipment from the head, sizes the pike from the starting score, and sets the pump's
    /// eating radius and the initial heading.
    /// </summary>
    public void Start()
    {
        equipment = Head.tr.GetComponent<Equipment>();
        equipment.Init(this);

        equipment.pike.SetLenght(GetScore());

        CircleCollider2D pumpCollider = riderPump.GetComponent<CircleCollider2D>();
        pumpCollider.radius = riderScriptableObject.startRadiusFoodEating;

        Head.tr.up = riderDataEntity.direction;

        amountOneValueRecovery = 1 / allRecoveryTime;
        amountOneValueSpend = 1 / allSpendingTime;

        if (riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
        {
            // The player ticks every singleRiderSprintDelayTime, and each tick's amount is scaled
            // by the same ratio, so the per-second rate stays the same. With the defaults, 0.05
            // per 1 s becomes 0.005 per 0.1 s, and 0.33 per 1 s becomes about 0.033 per 0.1 s.
            // Both amounts divide by the old sprintDelayTime, so they are computed before it is
            // overwritten.
            float playerDelay = singleRiderSprintDelayTime;
            float recoveryPerTick = playerDelay * amountOneValueRecovery / sprintDelayTime;
            float spendPerTick = playerDelay * amountOneValueSpend / sprintDelayTime;
            sprintDelayTime = playerDelay;
            amountOneValueRecovery = recoveryPerTick;
            amountOneValueSpend = spendPerTick;
        }
    }

    private void OnEnable()
    {
        // The first wait starts here, before Start, so the first tick uses the unmodified
        // sprintDelayTime; later waits read the current value. Deactivating the GameObject stops
        // the coroutine, and each OnEnable starts a new one.
        StartCoroutine(AddOneValueSprintPoints());
    }

    public void UpdateMe()
    {
        // Outside KING and TEAM modes, riders outside the viewable rect have their colliders
        // switched off.
        if (AllGameSceneManager.CurrentMode != GameMode.KING && AllGameSceneManager.CurrentMode != GameMode.TEAM)
        {
            bool isInViewableRect = ViewabilityUtilities.isInViewableRectByCameraPosition(Head.tr.position);

            if (previousIsInViewableRect != isInViewableRect)
            {
                SetEnableStateColliders(isInViewableRect);
                previousIsInViewableRect = isInViewableRect;
            }
        }

        if (!dieing)
        {
            // Copied before Move, so the entity holds the position from before this frame's step.
            riderDataEntity.position = Head.tr.position;
            riderDataEntity.points = points;
            riderDataEntity.kills = kills;

            ControlSprint();
            riderMovement.Move();
        }
    }

    /// <summary>
    /// Counts only points above startingPoints, while GetScoreWithStartSize counts all points.
    /// CounterManager combines either one with kills.
    /// </summary>
    public int GetScore()
    {
        return CounterManager.Instance.GetScoreResult(GetPointsOfPlayer(), kills);
    }

    public int GetScoreWithStartSize()
    {
        return CounterManager.Instance.GetScoreResult(GetPointsOfPlayerWithStartSize(), kills);
    }

    public int GetPointsOfPlayer()
    {
        return points - riderScriptableObject.startingPoints;
    }
    public int GetPointsOfPlayerWithStartSize()
    {
        return points;
    }

    public void AddPoints(int val)
    {        
        int newPoints = points;

        // Double Grow doubles every gain, so AddPoints(5) adds 10.
        if (stateDoubleGrow)
        {
            newPoints += 2 * val;
        }
        else
        {
            newPoints += val;
        }

        SetPoints(newPoints);
    }

    public void MinusPoints(int val)
    {
        SetPoints(points - val);
    }

    private void SetPoints(int val)
    {
        points = val;
    }

    protected void ControlSprint()
    {
        // An almost empty meter forces normal speed and clears jump, so the coroutine switches
        // from draining to refilling.
        if (sprintPoints <= 0.01f)
        {
            SpeedMultiplier = 1;
            jump = false;
        }
        else
        {
            if (riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
            {
                // Player
                if (jump)
                {
                    SpeedMultiplier = originalSpeedMultiplier;
                }
                else
                {
                    SpeedMultiplier = 1;
                }
            }
            else
            {
                // Bot
                jump = Head.baseAI.sprint;

                if (Head.baseAI.sprint)
                {
                    SpeedMultiplier = originalSpeedMultiplier;
                }
                else
                {
                    SpeedMultiplier = 1;
                }
            }

        }

        // The trail grows only while the multiplier differs from 1 by 0.01 or more.
        bool isModeNormal = Mathf.Abs(SpeedMultiplier - 1) < 0.01f;

        if (isModeNormal)
        {
            if (Head.trailRenderer.time > 0)
            {
                Head.trailRenderer.time -= trailTimeStep;
                if (Head.trailRenderer.time < 0)
                {
                    Head.trailRenderer.time = 0;
                }
            }
        }
        else
        {
            if (Head.trailRenderer.time < trailMaxTime)
            {
                // Can finish one step past the limit, for example about 0.48 to 0.52.
                Head.trailRenderer.time += trailTimeStep;
            }
        }
    }

    /// <summary>
    /// Spawns an effect at the head in the profile's colour, hides the pump and removes the rider
    /// from the player or bot manager. A border death skips the food.
    /// </summary>
    public void DeathRoutine(bool isBorder = false)
    {
        if (dieing)
        {
            return;
        }

        dieing = true;
        TempElementsManager.Instance.SpawnInPosiotion(Head.tr.position, riderDataEntity.setProfile.color);
        riderPump.gameObject.SetActive(false);

        if (riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
        {
            PlayerManager.Instance.Remove();
        }
        else if (riderDataEntity.riderType.Equals(BaseRiderType.BOT_PLAYER_RIDER))
        {
            BotManager.Instance.RemoveById(riderDataEntity.id);
        }

        if (!isBorder)
        {
            // Food is generated at 0.1 s, before the destroy at 0.2 s, because Invoke does not run
            // on a destroyed object.
            Invoke(nameof(I_GenerateFood), 0.1f);

            MyDestroy(gameObject, 0.2f);
        }
        else
        {
            MyDestroy(gameObject);
        }
    }

    private void I_GenerateFood()
    {
        FoodManager.Instance.GenerateFoodByRider(this);
    }

    /// <summary>
    /// Sets dieing and hides the pump, but spawns no effect or food and leaves the managers
    /// untouched.
    /// </summary>
    public void DeathRoutineHard()
    {
        if (dieing)
        {
            return;
        }

        dieing = true;
        riderPump.gameObject.SetActive(false);

        MyDestroy(gameObject);
    }

    private void MyDestroy(GameObject go, float time = 0)
    {
        // Destoy only for player (not bot)
        if (riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
        {
            Destroy(go, time);
        }
    }
    #endregion

    #region PowerUp

    /// <summary>
    /// Sets the entity copy as well, so both hold the new points before the next sync.
    /// </summary>
    public void InitializeApplyPowerUp()
    {
        if (stateStartBigger)
        {
            riderDataEntity.points = startPoints_StartBigger_PowerUp;
            points = startPoints_StartBigger_PowerUp;
        }
    }

    public void ApplyPowerUp(PowerUpDataEntity powerUpDataEntity)
    {
        // Only START_BIGGER is matched; every other type falls to default.
        switch (powerUpDataEntity.powerup)
        {
            // Start Bigger
            case PowerUpDataEntity.POWERUPTYPE.START_BIGGER: userPowerUpData.startBigger += powerUpDataEntity.value; break;
            default:
                break;
        }

        userPowerUpData.Clear();
    }

    /// <summary>
    /// One tick per sprintDelayTime. It refills by amountOneValueRecovery while not jumping and
    /// below 1, and drains while jumping and above 0. One refill step can pass 1, for example 0.98
    /// + 0.05 = 1.03.
    /// </summary>
    public IEnumerator AddOneValueSprintPoints()
    {
        while (true)
        {
            yield return new WaitForSeconds(sprintDelayTime);

            if (!jump && sprintPoints < 1.0f)
            {
                sprintPoints += amountOneValueRecovery;
            }
            else if (jump && sprintPoints > 0f)
            {
                MinusOneValueToSprintPoints();
            }
        }
    }

    /// <summary>
    /// Clamps the meter at 0.
    /// </summary>
    public void MinusOneValueToSprintPoints()
    {
        if (sprintPoints > 0)
        {
            float value = sprintPoints - amountOneValueSpend;
            sprintPoints = value > 0 ? value : 0;
        }
    }

    /// <summary>
    /// Switches the head, pump and AI colliders together.
    /// </summary>
    public void SetEnableStateColliders(bool value)
    {
        boxCollider2D_Head.enabled = value;
        circleCollider2D_RiderPump.enabled = value;
        circleCollider2D_AI.enabled = value;
    }

    #endregion
}
