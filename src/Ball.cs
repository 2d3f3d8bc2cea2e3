/*
 * Moves a ball along an ordered list of path nodes at constant speed, one node at a time, then
 * pins it to a target. While moveBall is set, Update cancels any LeanTween on the object and calls
 * MoveBall, which heads for movePath[currentNodeID] and calls ChangeDestNode on arrival. Past the
 * last node, ChangeDestNode clears moveBall and sets fixPos, and from then on Update places the
 * ball on target each frame that no tween runs on it.
 */
using UnityEngine;
public class Ball : MonoBehaviour
{
    public Transform target;
    public bool moveBall;
    public Transform[] movePath;
    public int currentNodeID;
    public bool longPath;
    public bool startPosFix;

    public float reachDis = 0.1f;
    public float speed = 1;
    public float alternateSpeed = 2;
    public float rotSpeed = 10;
    public bool fixPos;

    public void MoveBall()
    {
        if (startPosFix)
        {
            transform.localPosition = movePath[0].localPosition;
            startPosFix = false;
        }

        Vector3 offsetPoint = movePath[currentNodeID].position - transform.position;
        if (currentNodeID <= 24)
        {
            longPath = false;
        }

        // Squared distances avoid a square root; with reachDis 0.1 the ball counts as arrived
        // within 0.01 squared units.
        if (offsetPoint.sqrMagnitude > reachDis * reachDis)
        {
            offsetPoint = offsetPoint.normalized;

            transform.Translate(offsetPoint * speed * Time.deltaTime, Space.World);
        }
        else
        {
            Debug.Log(currentNodeID + " offset max" + offsetPoint.sqrMagnitude);
            ChangeDestNode();
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, reachDis);
    }
    void ChangeDestNode()
    {
        currentNodeID++;
        Debug.Log(currentNodeID+" nodesC");

        if (currentNodeID == movePath.Length)
        {
            moveBall = false;
            fixPos = true;
        }

    }

    void Update()
    {
        if (moveBall)
        {
            LeanTween.cancel(gameObject);
            MoveBall();
        }
        if (fixPos)
        {
            if (!LeanTween.isTweening(gameObject))
            {
                LeanTween.cancel(gameObject);
                transform.position = target.position;
            }
        }

    }

}
