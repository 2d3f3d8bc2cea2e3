/*
 * Plays the wheel-and-ball animation for a given winning number. SpinWheelSeq1 starts a coroutine
 * that spins the wheel, slows the ball in three timed steps and waits for it to reach the winner's
 * placeholder. It then fixes the ball there and has GameR show the result, the power bonus and the
 * winning highlight before closing the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WheelR1 : MonoBehaviour
{
  
    /// <summary>
    /// Indexed by the winning number itself, not by its position in numbers.
    /// </summary>
    public Transform[] placeHolders;
    public int[] numbers = { 0, 28, 9, 26, 30, 11, 7, 20, 32, 17, 5, 22, 34, 15, 3, 24, 36, 13, 1, 37, 27, 10, 25, 29, 12, 8, 19, 31, 18, 6, 21, 33, 16, 4, 23, 35, 14, 2 };
    public BallR ball;
    public Transform ballStartPos;

    public int target;
    public float distance;

 
    public void StartWheelSpin(int speed)
    {
        // speed is the number of seconds for one full turn, so 3 spins faster than 6.
        LeanTween.rotateAroundLocal(gameObject, Vector3.back, 360, speed).setLoopType(LeanTweenType.animationCurve);             
    }
    public void StopWheelSpin()
    {
        ball.gameObject.SetActive(false);
        LeanTween.cancel(gameObject);
    }
    public void ResetWheel()
    {
    }
    public void SpinWheelSeq1(string luckyNo, int totalWin, int bonusValue)
    {

        StartCoroutine(startRotation(luckyNo, totalWin, bonusValue));

    }
    IEnumerator startRotation(string luckyNo, int totalWin, int powerBonus)
    {
        UIManager.Instance.game.GetComponent<GameR>().wheelSpinning = true;

        StartWheelSpin(3);
        int index = int.Parse(luckyNo);

        Transform target_T = placeHolders[index];
        ball.transform.position = ballStartPos.position;
        ball.gameObject.SetActive(true);
        // Parenting the ball to the wheel makes it turn with the wheel while it moves.
        ball.transform.SetParent(transform);
        ball.enabled = true;
        ball.SetBallParameters(450f, 450f, 6f);
        ball.gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);
        ball.SetBallParameters(400f, 400f, 5f);
        yield return new WaitForSeconds(1.5f);
        ball.SetBallParameters(350f, 350f, 4.5f);
        yield return new WaitForSeconds(1f);

        distance = Vector3.Distance(target_T.position, ball.transform.position);

        // Checked once a frame; the ball counts as landed once it is within 0.8 units of the
        // target.
        while (distance > .8)
        {
            distance = Vector3.Distance(target_T.position, ball.transform.position);
            yield return null;
        }

        Debug.Log("Distance between ball and target " + Vector3.Distance(target_T.position, ball.transform.position));
        // The ball component is disabled and the ball is snapped into the target, so it stops
        // moving.
        ball.transform.SetParent(target_T);
        ball.enabled = false;
        ball.transform.localPosition = Vector3.zero;
        StartWheelSpin(6);
        UIManager.Instance.game.GetComponent<GameR>().UpdateResultWheel(luckyNo);
        UIManager.Instance.game.GetComponent<GameR>().UpdatePowerSpinImg(powerBonus);
        UIManager.Instance.game.GetComponent<GameR>().HighLightWonNumber(luckyNo, totalWin);
        yield return new WaitForSeconds(1);
        UIManager.Instance.game.GetComponent<GameR>().OpenPanel(false);
        UIManager.Instance.UpdateStatusMsg(Constants.PLACE_YOUR_BETS);

    }
}
