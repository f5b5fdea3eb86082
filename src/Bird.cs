/*
 * Moves a bird toward one of two preset points and destroys it once that move ends. Each move call
 * cancels the running mover and waiter first, so a hit move replaces a simple move without the old
 * one destroying the bird.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour {
    public Vector2 endPos;
    public Vector2 endPosHit;

    public IEnumerator ieCurMover;
    public IEnumerator ieCurWaiter;


    public void DoSimpleMove () {
        if (ieCurMover != null)
        {
            StopCoroutine(ieCurMover);
        }

        // The mover is only created here and not started. IeMove starts it, so it runs as a nested
        // coroutine that StopCoroutine(ieCurMover) can cancel.
        ieCurMover = Solrevan.StaticParams.MoveToCorrectPlaceTowards(transform, endPos, Random.Range(0.3f, 1.5f));

        if (ieCurWaiter != null)
        {
            StopCoroutine(ieCurWaiter);
        }

        ieCurWaiter = IeMove();
        StartCoroutine(ieCurWaiter);
    }


    private IEnumerator IeMove()
    {
        // Destroy runs only after the mover finishes. Stopping this waiter in DoHitMove keeps an
        // abandoned move from destroying the bird.
        yield return StartCoroutine(ieCurMover);
        Destroy(gameObject);
    }

    public void DoHitMove()
    {
        if (ieCurMover != null)
        {
            StopCoroutine(ieCurMover);
        }

        ieCurMover = Solrevan.StaticParams.MoveToCorrectPlaceTowards(transform, endPosHit,  Random.Range(1.5f, 2.5f));

        if (ieCurWaiter != null)
        {
            StopCoroutine(ieCurWaiter);
        }

        ieCurWaiter = IeMove();
        StartCoroutine(ieCurWaiter);
    }
}
