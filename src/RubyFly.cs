/*
 * Ends a flying ruby animation in one of two ways. It shrinks and removes the object, crediting
 * one ruby or none, or it hides its visuals and pays a claimed amount out over about a second in a
 * coroutine. The coroutine records the starting balance and the claim, so OnDestroy can credit
 * what is unpaid if the object goes away before the payout ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RubyFly : MonoBehaviour
{
    private int startBallance;
    private int claimAmount;
    private bool isDestroyed;
    public void OnMoveCompleteWithoutCreditBalance()
    {
        iTween.ScaleTo(gameObject, Vector3.zero, 0.15f);
        Destroy(gameObject, 0.15f);
    }
    public void OnMoveComplete()
    {
        iTween.ScaleTo(gameObject, Vector3.zero, 0.15f);
        Destroy(gameObject, 0.2f);
        CurrencyController.CreditBalance(1);
    }

    public void OnMoveCompleteWithCountRuby(int ruby)
    {
        HideAllImagesAndSprites();
        StartCoroutine(ClaimEffect(ruby));

    }

    public void HideAllImagesAndSprites()
    {
        var sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in sprites)
        {
            sprite.enabled = false;
        }

        var images = gameObject.GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            image.enabled = false;
        }

        var texts = gameObject.GetComponentsInChildren<Text>();
        foreach (var text in texts)
        {
            text.enabled = false;
        }
    }

    private IEnumerator ClaimEffect(int ruby)
    {
        startBallance = CurrencyController.GetBalance();
        claimAmount = ruby;
        float allTime = 1f;
        float minTimeDelay = 0.1f;

        int rubyAtOnce = 1;
        // The payout is spread over one second: with ruby 5 the delay is 0.2 s and count is 5, so
        // one ruby is paid per step.
        float timeDelay = allTime / ruby;

        int count = Mathf.CeilToInt(allTime / timeDelay);

        int deltaRuby = 0;

        // Above 20 rubies each step would be shorter than 0.05 s, so it switches to ten steps of
        // 0.1 s and credits the remainder at once. For 205 rubies that is 20 per step plus 5 up
        // front.
        if (timeDelay < 0.05f)
        {
            timeDelay = minTimeDelay;
            rubyAtOnce = Mathf.FloorToInt(ruby * timeDelay);

            count = Mathf.FloorToInt(allTime / timeDelay);
            deltaRuby = ruby - rubyAtOnce * count;
            
            if (deltaRuby > 0)
            {
                CurrencyController.CreditBalance(deltaRuby);
            }
        }


        for (int i = 0; i < count; i++)
        {
            CurrencyController.CreditBalance(rubyAtOnce);
            yield return new WaitForSeconds(timeDelay);
        }

        // Marks a normal finish so OnDestroy does not credit again.
        isDestroyed = true;
        Destroy(gameObject);

    }

    private void OnDestroy()
    {
        if (isDestroyed == false)
        {
            int currentBallance = CurrencyController.GetBalance();
            int deltaBallance = currentBallance - startBallance;

            // Credits only the part of the claim the balance has not gained since the coroutine
            // began. Balance changes made elsewhere in that time also count toward the claim.
            int missingAmount = claimAmount - deltaBallance;

            if (missingAmount > 0)
            {
                CurrencyController.CreditBalance(missingAmount);
            }
        }
        
    }

}
