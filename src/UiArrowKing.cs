/*
 * Points an on-screen arrow from the player's rider toward the nearest enemy in King and Team
 * modes. A coroutine asks BotManager once a second for a target. It fades the arrow in when a
 * target appears, and hides the arrow and stops itself when none is found. Meanwhile Update turns
 * the arrow's pivot every frame toward the stored target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiArrowKing : MonoBehaviour
{
    public Transform arrowPivod;
    public Transform arrow;
    public Image arrowImage;
    public Animation anim;


    /// <summary>
    /// Tracks whether the arrow is shown, so the fade plays only on the change from hidden to
    /// shown.
    /// </summary>
    public bool isOn;

    IEnumerator coroutineIGetCurrentLeaderRider;
    Rider targetRider;

    #region UnityEvents:
    private void OnEnable()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.KING ||
            AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            coroutineIGetCurrentLeaderRider = IGetCurrentLeaderRider();
            StartCoroutine(coroutineIGetCurrentLeaderRider);
        }
    }

    void OnDisable()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.KING ||
            AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            // Hides the arrow and stops polling; in other modes the coroutine was never started.
            isOn = false;
            HideArrow();
            if (coroutineIGetCurrentLeaderRider != null)
                StopCoroutine(coroutineIGetCurrentLeaderRider);
        }
    }

    void ShowArrow()
    {
        // Rewinds to the start so each show replays the whole fade.
        anim["FadeArrow"].time = 0f;
        anim["FadeArrow"].speed = 1f;
        anim.Play("FadeArrow");
    }

    void HideArrow()
    {
        Color col = arrowImage.color;
        col.a = 0f;
        arrowImage.color = col;
    }
    #endregion


    IEnumerator IGetCurrentLeaderRider()
    {
        while (true)
        {
            targetRider = BotManager.Instance.GetNearestEnemy();

            if (targetRider != null)
            {
                if (PlayerManager.Instance.singleRider != null)
                {
                    if (!isOn)
                    {
                        isOn = true;
                        ShowArrow();
                    }
                }
            }
            else
            {
                if (isOn)
                {
                    isOn = false;
                    HideArrow();
                    // Polling stops here and restarts only when the component is enabled again.
                    StopCoroutine(coroutineIGetCurrentLeaderRider);
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }


    void Update()
    {
        if (targetRider != null && PlayerManager.Instance.singleRider != null)
        {
            if (targetRider == PlayerManager.Instance.singleRider) return;

            Vector2 toTarget = targetRider.Head.tr.position - PlayerManager.Instance.singleRider.Head.tr.position;

            // Vector2.Angle gives 0 to 180 degrees without direction, so the sign comes from
            // whether the target is lower. Subtracting 90 makes 0 mean straight up: a target
            // directly right gives -90, and one directly below gives -180.
            float sign = (targetRider.Head.tr.position.y < PlayerManager.Instance.singleRider.Head.tr.position.y) ? -1.0f : 1.0f;

            Vector3 angle = new Vector3(0, 0, Vector2.Angle(Vector2.right, toTarget) * sign - 90f);

            arrowPivod.localRotation = Quaternion.Euler(angle);
        }
    }

    

}
