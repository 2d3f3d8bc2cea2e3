/*
 * Only holds an inspector-set array of integer points; no behaviour.
 */
using UnityEngine;

public class BallPath : MonoBehaviour
{

    public int[] availablePoints;

}
