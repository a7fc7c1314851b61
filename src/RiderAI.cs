/*
 * Steers a bot rider by rewriting its public direction and sprint fields from timed coroutines and
 * 2D trigger callbacks. OnEnable picks a BotProfile from the rider's settings asset and then
 * starts five loops: roaming turns, sprint rolls, a border check, an idle countdown and a
 * chase-phase toggle. Most behaviour is gated on one shared condition, actively chasing a live
 * target, which suppresses roaming, sprint rolls and head and food reactions. The border check
 * ignores that gate and can override a chase. Sharp turns are softened by rotating the new heading
 * 40–60 degrees around the old one.
 */
using System.Collections;
using UnityEngine;

public class RiderAI : MonoBehaviour
{
    public Vector2 direction;
    public bool sprint;

    public Rider rider;
    public Transform tr;

    public BotProfile botProfile;

    public float leftTimeToDoNothing;
    public Rider targetRider;
    public float leftTimeToDoChaseTargetRider;
    public bool chaseTargetRiderState;
    private Vector3 previousDir = new Vector3(-1, -1, -1);

    /// <summary>
    /// Per-bot tuning; the chance fields are read as Random.Range(0, N) == 0, so N = 4 gives a 1 in
    /// 4 chance and N = 1 is certain. The timer fields are in seconds.
    /// </summary>
    [System.Serializable]
    public struct BotProfile
    {
        [Header("Шанс спринта, когда (sprintPoints > 0.4f)")]
        public int SPRINT_CHANCE_WHEN_A_LOT_OF_POINTS;

        [Header("Шанс спринта, когда RealEscape")]
        public int SPRINT_CHANCE_WHEN_ESCAPE;
        [Header("Шанс спринта, когда (sprintPoints < 0.4f)")]
        public int SPRINT_CHANCE_WHEN_FEW_POINTS;
        [Header("Шанс гнаться для атаки")]
        public int CHASE_CHANCE_WHEN_ATTACK;
        [Header("Время погони за целью")]
        public int INIT_TIME_TODO_CHASE_TARGET_RIDER;
        [Header("Время ожидания погони за целью")]
        public int INIT_TIME_TODO_CHASE_TARGET_RIDER_WAIT;
        [Header("Время бездействесия")]
        public float INIT_TIME_TODO_NOTHING;
        /// <summary>
        /// doNothing is an int but lands in a float field, so the idle time can only be set to
        /// whole seconds here.
        /// </summary>
        public void SetValues(int sprint, int escape, int lowPoints, int chaseForAttack, int chaseTargetTime, int chaseTargetTimeWait, int doNothing) {
            SPRINT_CHANCE_WHEN_A_LOT_OF_POINTS = sprint;
            SPRINT_CHANCE_WHEN_ESCAPE = escape;
            SPRINT_CHANCE_WHEN_FEW_POINTS = lowPoints;
            CHASE_CHANCE_WHEN_ATTACK = chaseForAttack;
            INIT_TIME_TODO_CHASE_TARGET_RIDER = chaseTargetTime;
            INIT_TIME_TODO_CHASE_TARGET_RIDER_WAIT = chaseTargetTimeWait;
            INIT_TIME_TODO_NOTHING = doNothing;
        }
    }

    public void SetBotProfile_Random() {
        // The int overload excludes its maximum, so this picks only middle profiles: with 7
        // profiles it returns index 3, 4 or 5, never the first three or the last.
        int idx = Random.Range(3, rider.riderScriptableObject.listBotProfile.Count - 1);
        botProfile = rider.riderScriptableObject.listBotProfile[idx];
    }
    /// <summary>
    /// The profile list is used in three groups: indices 0–2, the middle range 3 to Count−2, and
    /// the last entry. The rider field must already be set, since the list is read through it.
    /// </summary>
    private void SetBotProfile() {
        int idx = 0;

        if (!Prefs.firstMoneyN) {
            idx = Random.Range(0, 3);
        }
        else {
            // With firstMoneyN set, the split is 30% first three, 25% last, 45% middle.
            float rndChance = Random.value;
            if (rndChance < 0.3f) {
                idx = Random.Range(0, 3);
            }
            else if (rndChance >= 0.3f && rndChance < 0.55f) {
                idx = (rider.riderScriptableObject.listBotProfile.Count - 1);
            }
            else {
                idx = Random.Range(3, rider.riderScriptableObject.listBotProfile.Count - 1);
            }
        }

        // для Team и King зависимо должны вести себя боты как игрок
        if (AllGameSceneManager.CurrentMode == GameMode.KING  || 
            AllGameSceneManager.CurrentMode == GameMode.TEAM) {
            idx = (rider.riderScriptableObject.listBotProfile.Count - 1);
        }
        
        botProfile = rider.riderScriptableObject.listBotProfile[idx];
    }

    private void OnEnable() {
        tr = transform;
        // Both caches must be filled before SetBotProfile and the coroutines run, because they all
        // read rider and tr.
        rider = transform.GetComponentInParent<Rider>();

        // The profile has to be chosen before the coroutines start, because
        // ICheckLeftTimeToDoNothing reads INIT_TIME_TODO_NOTHING on its first step.
        SetBotProfile();

        StartCoroutine(IChangeDirectionRandomlyForRoaming());
        StartCoroutine(ISprintRandomly());
        StartCoroutine(ICheckForBorder());

        StartCoroutine(ICheckLeftTimeToDoNothing());
        StartCoroutine(ICheckChaseTargetRider());
    }
    /// <summary>
    /// Starts a full chase phase. The default state of true marks the bot as chasing, and
    /// OnTriggerEnter2D relies on this when it locks onto a head.
    /// </summary>
    public void SetTargetRider(Rider newTargetRider, bool state = true) {
        targetRider = newTargetRider;
        chaseTargetRiderState = state;
        leftTimeToDoChaseTargetRider = botProfile.INIT_TIME_TODO_CHASE_TARGET_RIDER;
    }
    /// <summary>
    /// The timer starts at 0, so the first tick after 0.5 s flips the state from false to true and
    /// arms a chase phase with no target yet. After that the bot alternates: with chase 10 and wait
    /// 5, it spends 10 s able to chase, then 5 s not. Every flip drops the target.
    /// </summary>
    private IEnumerator ICheckChaseTargetRider() {
        float waitTime = 0.5f;
        while (true) {
            yield return new WaitForSeconds(waitTime);

            leftTimeToDoChaseTargetRider -= waitTime;
            if (leftTimeToDoChaseTargetRider <= 0f) {

                if (chaseTargetRiderState) {
                    leftTimeToDoChaseTargetRider = botProfile.INIT_TIME_TODO_CHASE_TARGET_RIDER_WAIT;
                }
                else {
                    leftTimeToDoChaseTargetRider = botProfile.INIT_TIME_TODO_CHASE_TARGET_RIDER;
                }

                chaseTargetRiderState = !chaseTargetRiderState;
                targetRider = null;
            }

            // While a live target exists, the bot re-aims at its head every half second and
            // sprints on a coin flip. This takes over from the roaming and sprint loops, which
            // stand down under the same condition.
            if (chaseTargetRiderState && targetRider != null && targetRider.dieing == false) {
                Chase(targetRider.Head.tr);
                sprint = Random.Range(0, 2) == 0;
            }
        }
    }
    private IEnumerator ICheckLeftTimeToDoNothing() {
        float waitTime = 0.2f;
        // The random start offsets bots so they do not all become reactive at the same moment.
        leftTimeToDoNothing = Random.Range(0f, botProfile.INIT_TIME_TODO_NOTHING);
        
        while (true) {
            yield return new WaitForSeconds(waitTime);

            // The counter stops once it is at or below zero and may end slightly negative, which
            // still counts as ready.
            if (leftTimeToDoNothing > 0f) {
                leftTimeToDoNothing -= waitTime;
            }
        }
    }
    /// <summary>
    /// True once the idle countdown has run out. OnTriggerStay2D then reacts to a head and resets
    /// the countdown.
    /// </summary>
    private bool IsICanAvoidAttack() {
        return leftTimeToDoNothing <= 0f;
    }
    private void ResetLeftTimeToDoNothing() {
        leftTimeToDoNothing = botProfile.INIT_TIME_TODO_NOTHING;
    }

    private IEnumerator ISprintRandomly() {
        float waitTime = 5;
        while (true) {
            // Skipped while chasing a live target, so the chase loop's coin-flip sprint is not
            // overwritten. A skipped roll keeps the previous sprint value for another 5 s.
            bool canDoIt = (chaseTargetRiderState && targetRider != null && targetRider.dieing == false) == false;
            if (canDoIt) {
                if (rider.sprintPoints > 0.4f) {
                    sprint = Random.Range(0, botProfile.SPRINT_CHANCE_WHEN_A_LOT_OF_POINTS) == 0;
                }
                else {
                    sprint = Random.Range(0, botProfile.SPRINT_CHANCE_WHEN_FEW_POINTS) == 0;
                }
            }
            yield return new WaitForSeconds(waitTime);
        }
    }
    /// <summary>
    /// When skipped, waitTime keeps its last random value, so the next check comes after that same
    /// delay.
    /// </summary>
    private IEnumerator IChangeDirectionRandomlyForRoaming() {
        float waitTime = 5;
        while (true) {
            bool canDoIt = (chaseTargetRiderState && targetRider != null && targetRider.dieing == false) == false;
            if (canDoIt) {
                previousDir = direction;
                waitTime = Random.Range(1f, 9f);
                // A random point in a radius-180 sphere; the z part is dropped when it is stored
                // in the Vector2 direction.
                direction = Random.insideUnitSphere * 180f;
                float turnAngle = Vector3.Angle(previousDir, direction);
                // A turn of more than 100 degrees from the previous heading is bent 40–60 degrees
                // about the z axis, around the old heading.
                if (turnAngle > 100) {
                    Vector3 rotatedDirection = RotatePointAroundPivot(direction, previousDir, new Vector3(0, 0, Random.Range(40f, 60f)));
                    direction = new Vector2(rotatedDirection.x, rotatedDirection.y);
                }
            }
            yield return new WaitForSeconds(waitTime);
        }
    }

    private IEnumerator ICheckForBorder() {
        while (true) {

            // Values 1, 2 and 3 of 0..3 pass, so a bot outside the inset border turns toward the
            // center 3 times in 4 each second. This runs even during a chase.
            if (IsNearBorder() && Random.Range(0, 4) != 0) {
                EscapeToCenter();
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private float GetBorderRadius() {
        // The 15-unit inset makes the bot count as near the border before it reaches the manager's
        // radius.
        return BorderBoxManager.Instance.Radius - 15f;
    }
    private bool IsNearBorder() {
        return MathUtils.PointInsideFullBox(tr.position, GetBorderRadius()) == false;
    }

    private Vector3 CorrectionOfDirection(Vector3 dir) {
        Vector3 vec = Vector3.zero;
        if (previousDir.x > 0) {
            vec += new Vector3(Mathf.Abs(dir.x) * (-1), 0, 0);
        }
        else {
            vec += new Vector3(Mathf.Abs(dir.x), 0, 0);
        }
        if (previousDir.y > 0) {
            vec += new Vector3(0, Mathf.Abs(dir.y) * (-1), 0);
        }
        else {
            vec += new Vector3(0, Mathf.Abs(dir.y), 0);
        }

        previousDir = vec;
        return vec;
    }
    /// <summary>
    /// A rival's head (not a teammate's in TEAM) staying in range makes the bot attack if it has
    /// more points, or the rival's head is closer than 5 units, or a CHASE_CHANCE_WHEN_ATTACK roll
    /// succeeds. Otherwise it flees. Either way, the idle timer resets to its full value, which
    /// rate-limits these reactions.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collider2DObj) {
        // While a live target is being chased, contact with other heads is ignored.
        bool canDoIt = (chaseTargetRiderState && targetRider != null && targetRider.dieing == false) == false;
        if (!canDoIt) {
            return;
        }

        Transform trObj = collider2DObj.transform;
        
        if (IsICanAvoidAttack() && trObj.CompareTag("Head")) {
            Rider riderObj = trObj.GetComponentInParent<Rider>();
            // The id comparison skips the bot's own head, which can sit inside its own trigger.
            if (riderObj != null && rider.riderDataEntity.id != riderObj.riderDataEntity.id) {

                // для комманд
                if (AllGameSceneManager.CurrentMode == GameMode.TEAM && rider.riderDataEntity.riderTeamId == riderObj.riderDataEntity.riderTeamId) {
                    return;
                }

                if (rider.points > riderObj.points) {
                    Chase(trObj);
                    sprint = true;
                }
                else if (Vector2.Distance(rider.Head.tr.position, riderObj.Head.tr.position) < 5) {
                    Chase(trObj);
                    sprint = true;
                }
                else if (Random.Range(0, botProfile.CHASE_CHANCE_WHEN_ATTACK) == 0) {
                    Chase(trObj);
                    sprint = true;
                }
                else {
                    RealEscape(trObj);
                }

                ResetLeftTimeToDoNothing();
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collider2DObj) {
        bool canDoIt = (chaseTargetRiderState && targetRider != null && targetRider.dieing == false) == false;
        if (!canDoIt) {
            return;
        }

        Transform trObj = collider2DObj.transform;
        // Food counts only when MathUtils.IsIn90Gradus accepts it relative to this bot. The head
        // check below still runs afterwards in the same call.
        if (trObj.CompareTag("Food") && MathUtils.IsIn90Gradus(trObj.gameObject, gameObject)) {
            Chase(trObj);
        }


        //Если укусить и нет активных целей, то можно РАСКАТАТЬ !!!
        if (trObj.CompareTag("Head") && chaseTargetRiderState && targetRider == null) {
            Rider riderObj = trObj.GetComponentInParent<Rider>();
            if (riderObj != null && !riderObj.dieing && rider.riderDataEntity.id != riderObj.riderDataEntity.id) {


                // для комманд
                if (AllGameSceneManager.CurrentMode == GameMode.TEAM && rider.riderDataEntity.riderTeamId == riderObj.riderDataEntity.riderTeamId) {
                    return;
                }



                SetTargetRider(riderObj);
                Chase(trObj);
                sprint = true;
            }
        }

        
    }

    private void RealEscape(Transform obj) {
        previousDir = direction;
        // Points straight away from the threat, before any sharp-turn bending.
        direction = (tr.position - obj.position);
        float turnAngle = Vector3.Angle(previousDir, direction);
        if (turnAngle > 100) {
            Vector3 rotatedDirection = RotatePointAroundPivot(direction, previousDir, new Vector3(0, 0, Random.Range(40f, 60f)));
            direction = new Vector2(rotatedDirection.x, rotatedDirection.y);
        }
        sprint = Random.Range(0, botProfile.SPRINT_CHANCE_WHEN_ESCAPE) == 0;
    }
    private void EscapeToCenter() {
        previousDir = direction;
        // Aims at the world origin, which this code takes as the arena center, then always rotates
        // 40–60 degrees around the previous heading, whatever the turn angle.
        direction = (Vector3.zero - tr.position);
        Vector3 rotatedDirection = RotatePointAroundPivot(direction, previousDir, new Vector3(0, 0, Random.Range(40f, 60f)));
        direction = new Vector2(rotatedDirection.x, rotatedDirection.y);
    }

    private void Chase(Transform obj, bool doRandomRotating = false) {
        previousDir = direction;
        direction = (obj.position - tr.position);


        if (doRandomRotating) {
            int randomSign = Random.value < 0.5f ? -1 : 1;
            Vector3 rotatedDirection = RotatePointAroundPivot(direction, previousDir, new Vector3(0, 0, randomSign * (Random.Range (30f, 60f) )));
            direction = new Vector2(rotatedDirection.x, rotatedDirection.y);
        }


        float turnAngle = Vector3.Angle(previousDir, direction);
        // A random sign lets a sharp chase turn bend either way, unlike the roaming and escape
        // softening, which always rotate the same way.
        if (turnAngle > 100) {
            int randomSign = Random.value < 0.5f ? -1 : 1;
            Vector3 rotatedDirection = RotatePointAroundPivot(direction, previousDir, new Vector3(0, 0, randomSign * Random.Range(40f, 60f)));
            direction = new Vector2(rotatedDirection.x, rotatedDirection.y);
        }
    }

    /// <summary>
    /// Rotates point around pivot by the negated Euler angles. For example, point (1,0,0), pivot 0
    /// and angles (0,0,90) give Euler(0,0,−90) applied to (1,0,0), which is (0,−1,0).
    /// </summary>
    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
        Vector3 offset = point - pivot;
        offset = Quaternion.Euler(-angles) * offset;
        point = offset + pivot;
        return point;
    }


    /// <summary>
    /// Draws the previous heading in white and the current one in red, both from the bot's
    /// position.
    /// </summary>
    public void DebugDraw() {
        Debug.DrawLine(tr.position, tr.position + previousDir, Color.white);
        Debug.DrawLine(tr.position, (Vector2)tr.position + direction, Color.red);
    }
    public void DebugDraw_TargetRider() {
        if (targetRider != null && targetRider.Head != null && targetRider.dieing == false) {
            Debug.DrawLine(tr.position, targetRider.Head.tr.position, rider.riderDataEntity.setProfile.color);
        }
    }
    /// <summary>
    /// Only the target line is drawn each frame, in the rider's set colour.
    /// </summary>
    public void Update() {
        DebugDraw_TargetRider();
    }
}
