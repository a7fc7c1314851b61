/*
 * Lets a rider eat food: when a food collider enters its trigger and MathUtils.IsIn90Gradus
 * accepts it relative to the rider's head, the food is claimed, its collider is switched off, the
 * rider gains its rounded value and, if a pike is equipped, the pike length is set from the new
 * score. FoodManager then removes the food. Nothing is eaten while the game-over screen is open.
 */
using UnityEngine;

public class RiderPump : MonoBehaviour
{
    public Transform tr;
    public Rider rider;

    private void OnEnable() {
        tr = transform;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        OnEnter(other);
    }
    /// <summary>
    /// Public, so it can also be called with a collider directly, bypassing the trigger.
    /// </summary>
    public void OnEnter(Collider2D other) {
        //Not eating while rider die
        if (UiGameOver.Instance.IsOpen)
            return;

        if (other.transform.CompareTag("Food")) {
            Food food = other.transform.GetComponentInParent<Food>();
            if (food == null)
                return;

            if (food.beingEat)
                return;

            if (MathUtils.IsIn90Gradus(rider.Head.gameObject, other.gameObject))
            {
                // The flag and the disabled collider together stop a second pump from claiming the
                // same food before removal.
                food.beingEat = true;
                other.enabled = false;

                rider.AddPoints(Mathf.RoundToInt(food.foodDataEntity.value));

                if (rider.equipment != null && rider.equipment.pike != null) {
                    rider.equipment.pike.SetLenght(rider.GetScore());
                }

                FoodManager.Instance.Remove(rider.Head.transform, food);
            }
        }
    }
}
