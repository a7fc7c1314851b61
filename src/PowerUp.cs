using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A power-up, coin or diamond on the field. The rider whose head touches it gets it, and it flies
/// to that head before PowerUpManager removes it.
/// </summary>
public class PowerUp : MonoBehaviour
{
    #region Fields
    public PowerUpDataEntity powerUpDataEntity;

    public float moveTime = 0.2f;

    private bool isTaken;
    #endregion

    #region Main
    public void Init(PowerUpDataEntity powerUpDataEntity)
    {
        this.powerUpDataEntity = powerUpDataEntity;
        isTaken = false;
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (isTaken || !obj.transform.CompareTag("Head")) return;

        Rider rider = obj.transform.GetComponentInParent<Rider>();
        if (rider == null || rider.dieing) return;

        isTaken = true;
        rider.ApplyPowerUp(powerUpDataEntity);
        PowerUpManager.Instance.Remove(rider.Head.tr, this);
    }

    public void MoveStartCoroutine(Transform target, Action<ulong> done)
    {
        StartCoroutine(IMove(target, done));
    }

    /// <summary>
    /// Moves to the target over moveTime, or until the target is gone, then calls done with its id.
    /// </summary>
    private IEnumerator IMove(Transform target, Action<ulong> done)
    {
        GetComponent<CircleCollider2D>().enabled = false;

        Vector3 start = transform.position;
        float t = 0;
        while (t < moveTime && target != null)
        {
            t += Time.deltaTime;
            transform.position = Vector3.Lerp(start, target.position, t / moveTime);
            yield return null;
        }

        done(powerUpDataEntity.id);
    }
    #endregion
}
