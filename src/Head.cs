/*
 * Controls a rider's head. It turns and advances the rider along its local up axis, carries the
 * pump and, for bots, the AI object with it, and turns a trigger contact with another rider's pike
 * into this rider's death and a kill for that rider. While the rider's ghost flag is set, contacts
 * are ignored, so an enabled rider gets a grace period. For bots a timed wait ends it; for
 * ENEMY_PLAYER_RIDER riders a fade-blink ends it. Movement.Move calls UpdateMe every frame after
 * placing the head, and Rider reads GetNextDelta and the trail renderer held here.
 */
using System.Collections;
using UnityEngine;

public class Head : MonoBehaviour
{
    #region Const
    /// <summary>
    /// Scale at which the pump has scale 1. Start divides the rider's referenceScale by it, so the
    /// head and the pump grow together.
    /// </summary>
    public const float startScale = 0.43f;
    #endregion

    #region Fields
    // Public
    public Rider rider;
    /// <summary>
    /// Read only for BOT_PLAYER_RIDER riders, here in UpdateMe and in Rider.ControlSprint. Nothing
    /// in this class assigns it.
    /// </summary>
    public RiderAI baseAI;
    public Transform tr;
    public TrailRenderer trailRenderer;
    // Private
    private IEnumerator coroutineIBlinkPikeSpriteRenderer;
    #endregion

    #region Main
    /// <summary>
    /// Caches the transform, the parent Rider and the trail before anything else uses them, since
    /// every other method here relies on tr and rider. The ghost flag is raised only once the rider
    /// has its data entity, and for bots the timed grace period starts at once.
    /// </summary>
    private void OnEnable()
    {
        tr = transform;
        rider = tr.GetComponentInParent<Rider>();
        trailRenderer = GetComponent<TrailRenderer>();

        if (rider != null && rider.riderDataEntity != null)
        {
            rider.isGhost = true;

            if (rider.riderDataEntity.riderType.Equals(BaseRiderType.BOT_PLAYER_RIDER))
            {
                StartCoroutine(IOffIsGhost());
            }
        }
    }

    /// <summary>
    /// Reads riderDataEntity without a null check, so the rider must be initialised by now.
    /// ENEMY_PLAYER_RIDER riders leave the ghost state through the blink coroutine, and bots leave
    /// it through IOffIsGhost.
    /// </summary>
    private void Start()
    {
        tr.localScale = new Vector3(rider.referenceScale, rider.referenceScale, rider.referenceScale);

        // Head and pump scale equality
        float scalePump = rider.referenceScale / Head.startScale;
        // With referenceScale 0.43 the pump gets scale 1, and with 0.86 it gets scale 2.
        rider.riderPump.tr.localScale = new Vector3(scalePump, scalePump, scalePump);

        if (rider.riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
        {
            StartCoroutine(IBlinkAllSpriteRenderer());
        }
        else if (rider.riderDataEntity.riderType.Equals(BaseRiderType.BOT_PLAYER_RIDER))
        {
            rider.isGhost = true;
            StartCoroutine(IOffIsGhost());
        }
    }
    #endregion

    #region Actions

    public void SetColor(Color color)
    {
        trailRenderer.material.color = color;
    }

    /// <summary>
    /// Runs after Movement.Move has placed the head. A dying rider's pump and AI object stay where
    /// they were.
    /// </summary>
    public void UpdateMe()
    {
        if (!rider.dieing)
        {
            // For bot
            if (rider.riderDataEntity.riderType.Equals(BaseRiderType.BOT_PLAYER_RIDER))
            {
                // The bot turns gradually toward the direction its AI chose. The AI object is then
                // carried to the head, so its next decision starts from here.
                Rotate(baseAI.direction);
                baseAI.tr.position = tr.position;
            }
            // For all riders
            rider.riderPump.tr.position = tr.position;
        }
    }

    /// <summary>
    /// Offset is the unit up vector times speed × deltaTime × SpeedMultiplier. For example, speed
    /// 10, deltaTime 0.02 and multiplier 2 give 0.4 units forward. The two methods below return the
    /// same offset without the position, and its length.
    /// </summary>
    public Vector3 GetNextPosition()
    {
        return tr.position + tr.up * rider.speed * Time.deltaTime * rider.SpeedMultiplier;
    }

    public Vector3 GetNextDeltaPath()
    {
        return tr.up * rider.speed * Time.deltaTime * rider.SpeedMultiplier;
    }

    public float GetNextDelta()
    {
        return rider.speed * Time.deltaTime * rider.SpeedMultiplier;
    }

    /// <summary>
    /// Turns a fraction of the way toward the direction each frame. A zero vector keeps the current
    /// heading.
    /// </summary>
    public void Rotate(Vector2 direction)
    {
        if (direction != Vector2.zero)
        {
            // Atan2 measures from +x, but the head moves along its up axis, so 90 degrees are
            // subtracted. Direction (1, 0) gives -90, which points the up axis at +x.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            // Unity clamps the Slerp factor to [0,1], so a rotatingSpeed × deltaTime of 1 or more
            // turns fully in one frame.
            tr.rotation = Quaternion.Slerp(tr.rotation, q, rider.rotatingSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Same angle as Rotate, but applied at once without smoothing.
    /// </summary>
    public void RotateNow(Vector2 direction)
    {
        if (direction != Vector2.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
            tr.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        OnEnter(other.transform);
    }

    /// <summary>
    /// Only a Pike-tagged collider of a different, living, non-ghost rider counts. Colliders tagged
    /// AI are ignored, and a ghost on either side lets the hit pass through.
    /// </summary>
    private void OnEnter(Transform other)
    {
        if (other == null)
        {
            return;
        }

        // Look, rider and rider creator
        if (rider == null || rider.dieing || rider.isGhost)
        {
            return;
        }
        
        // The hit collider may be a child of the other rider, so its Rider is searched up the
        // hierarchy. Objects with no Rider above them are ignored.
        var otherRider = other.GetComponentInParent<Rider>();

        if (otherRider == null || otherRider.dieing || other.CompareTag("AI") || otherRider.isGhost)
        {
            return;
        }

        // Enter in pike
        if (rider != otherRider && other.CompareTag("Pike"))
        {
            // In team mode a teammate's pike does no harm.
            if (AllGameSceneManager.CurrentMode == GameMode.TEAM && rider.riderDataEntity.riderTeamId == otherRider.riderDataEntity.riderTeamId)
            {
                return;
            }

            // The player's killer is named, unless the game-over screen is already open.
            if (!UiGameOver.Instance.IsOpen && rider.riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
            {
                UiGameOver.EnemyKilledYouString = otherRider.riderDataEntity.name;
            }

            // The killer is credited before this rider dies.
            AddKillsAndUpdateForRider(otherRider);
            Die(false);
        }
    }

    /// <summary>
    /// Does nothing unless the rider's scriptable object has isDead set. For ENEMY_PLAYER_RIDER the
    /// score is stored before DeathRoutine removes the rider, and then the game-over screen checks
    /// whether to open. isBorder is passed on, so a border death leaves no food.
    /// </summary>
    public void Die(bool isBorder)
    {
        if (rider.riderScriptableObject.isDead)
        {
            // Setting counter score for the player
            if (rider.riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER))
            {
                CounterManager.Instance.score = PlayerManager.Instance.singleRider.GetScore();
            }

            rider.DeathRoutine(isBorder);
            UiGameOver.Instance.CheckGameOver();
        }
    }

    /// <summary>
    /// A null killer is skipped. Besides updating the counters, the killer's own Head blinks its
    /// pike.
    /// </summary>
    private void AddKillsAndUpdateForRider(Rider killer)
    {
        if (killer != null)
        {
            killer.kills++;

            // Counters kill and killed characters
            CounterManager.Instance.UpdateKills(killer);
            CounterManager.Instance.UpdateKilledCharacters(rider, killer);

            killer.Head.StartCoroutine_IBlinkPikeSpriteRenderer();
        }
    }

    /// <summary>
    /// Changes only alpha and keeps each colour's RGB, on every child sprite and on the trail
    /// material.
    /// </summary>
    private void SetAlpha(float alpha)
    {
        SpriteRenderer[] allSpriteRenderer = GetComponentsInChildren<SpriteRenderer>();

        foreach (var item in allSpriteRenderer)
        {
            var color = item.color;
            color.a = alpha;
            item.color = color;
        }

        Color colorTail = trailRenderer.material.color;
        colorTail.a = alpha;
        trailRenderer.material.color = colorTail;
    }

    /// <summary>
    /// Fades head sprites and trail between 1 and 0.3 in steps of 0.08 per frame. The range check
    /// runs before the step, so alpha goes just past a bound (1 → … → 0.28). On the next frame it
    /// is snapped back to the bound, its direction flips and one reversal is counted. Eight
    /// reversals give four dips and rises, about 80 frames, and the eighth leaves alpha at 1.
    /// </summary>
    private IEnumerator IBlinkAllSpriteRenderer()
    {
        int countBlink = 8;

        float alphaStep = 0.08f;
        float minAlpha = 0.3f;

        bool dirAscending = false;
        float alpha = dirAscending ? minAlpha : 1;

        while (countBlink > 0)
        {
            yield return new WaitForEndOfFrame();

            if (alpha >= minAlpha && alpha <= 1)
            {
                if (dirAscending)
                {
                    alpha += alphaStep;
                }
                else
                {
                    alpha -= alphaStep;
                }
            }
            else
            {
                if (dirAscending)
                {
                    alpha = 1;
                }
                else
                {
                    alpha = minAlpha;
                }

                dirAscending = !dirAscending;
                --countBlink;
            }

            SetAlpha(alpha);
        }

        // The rider may be gone by the time the blink ends.
        if (rider != null)
        {
            rider.isGhost = false;
        }
    }

    /// <summary>
    /// Grace period of about one second, counted in 0.2 s waits. After it, pike contacts count
    /// again for this rider.
    /// </summary>
    private IEnumerator IOffIsGhost()
    {
        float deltaTime = 0.2f;
        float currentTime = 1f;
        while (currentTime > 0)
        {
            yield return new WaitForSeconds(deltaTime);
            currentTime -= deltaTime;
        }

        if (rider != null)
        {
            rider.isGhost = false;
        }
    }

    /// <summary>
    /// Stops the previous blink first, so two coroutines never write the pike's alpha at once and
    /// each new kill restarts the sequence.
    /// </summary>
    public void StartCoroutine_IBlinkPikeSpriteRenderer()
    {
        if (coroutineIBlinkPikeSpriteRenderer != null)
        {
            StopCoroutine(coroutineIBlinkPikeSpriteRenderer);
        }

        coroutineIBlinkPikeSpriteRenderer = IBlinkPikeSpriteRenderer();
        StartCoroutine(coroutineIBlinkPikeSpriteRenderer);
    }
    private void SetAlpha_Pike(float alpha)
    {
        // equipment is set in Rider.Start, so a blink before then, or on a rider without a pike,
        // changes nothing.
        if (rider == null || rider.equipment == null || rider.equipment.pike == null)
        {
            return;
        }

        SpriteRenderer[] allSpriteRenderer = rider.equipment.pike.GetComponentsInChildren<SpriteRenderer>();

        foreach (var item in allSpriteRenderer)
        {
            var color = item.color;
            color.a = alpha;
            item.color = color;
        }
    }

    /// <summary>
    /// Same bounce as IBlinkAllSpriteRenderer, but on the pike only and in 0.3 steps: 1, 0.7, 0.4,
    /// 0.1, snapped to 0.3, then 0.6, 0.9, 1.2, snapped to 1. Six reversals make three dips and end
    /// at alpha 1.
    /// </summary>
    private IEnumerator IBlinkPikeSpriteRenderer()
    {
        int countBlink = 6;

        float alphaStep = 0.3f;
        float minAlpha = 0.3f;

        bool dirAscending = false;
        float alpha = dirAscending ? minAlpha : 1;

        while (countBlink > 0)
        {
            yield return new WaitForEndOfFrame();

            if (alpha >= minAlpha && alpha <= 1)
            {
                if (dirAscending)
                {
                    alpha += alphaStep;
                }
                else
                {
                    alpha -= alphaStep;
                }
            }
            else
            {
                if (dirAscending)
                {
                    alpha = 1;
                }
                else
                {
                    alpha = minAlpha;
                }

                dirAscending = !dirAscending;
                --countBlink;
            }

            SetAlpha_Pike(alpha);
        }
    }
    #endregion
}
