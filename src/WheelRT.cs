/*
 * Animates the wheel and the ball for a winning number given as a string. SpinWheelSeq1 builds
 * three rings of waypoints (outer, move and placeholder), each starting at the winner's position
 * in numbers and wrapping around the arrays. It reverses them so the placeholder ring ends on the
 * winner, then chains LeanTween moves so the ball drops ring by ring into that pocket. SpinWheel
 * is a separate sequence: the ball circles the outer path, the wheel slows in steps, and
 * SpinWheel1 places Ball1 straight onto the winner. The wheel transform and wheelImage are tweened
 * in pairs so that they turn as one.
 */
using System.Collections;

using System.Collections.Generic;
using Aptitude;
using UnityEngine;

public class WheelRT : MonoBehaviour
{

    /// <summary>
    /// Pocket order around the wheel; placeHolders is indexed by the number, and paths by the
    /// position in this array.
    /// </summary>
    public int[] numbers = { 0, 28, 9, 26, 30, 11, 7, 20, 32, 17, 5, 22, 34, 15, 3, 24, 36, 13, 1, 37, 27, 10, 25, 29, 12, 8, 19, 31, 18, 6, 21, 33, 16, 4, 23, 35, 14, 2 };
    public Transform[] placeHolders;

    public Transform Ball;
    public Transform Ball1;

    public Transform[] paths;
    public Transform[] outerPaths;

    public List<Transform> pointssss = new List<Transform>();
    public int target;
    public int[] pathIndex;

    public Vector3[] finalPath;


    /// <summary>
    /// Filled by SpinWheel1 with numbers, paths and placeholders in reverse pocket order, each
    /// sized for 38 positions.
    /// </summary>
    private int[] reverseNumbers = new int[38];

    private Transform[] reversePath = new Transform[38];
    private Transform[] reversePlaceHolder = new Transform[38];

    public GameObject wheelImage;


    /// <summary>
    /// When ticked in the Inspector, the next OnDrawGizmos call previews a spin.
    /// </summary>
    public bool createPaths;
    public string winNum;

    public List<Transform> placeHolderPathR = new List<Transform>();
    public List<Transform> movePathR = new List<Transform>();
    public List<Transform> outerPathR = new List<Transform>();

    public Transform placeHolderHolder;
    public Transform movePathHolder;
    public Transform outerPathHolder;
    int gizmoNumberIndex;
    public Transform startPoint;
    // Start is called before the first frame update
    void Start()
    {


        // Idle spin: ten seconds per turn, repeating without end.
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 10).setLoopCount(-1);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 10).setLoopCount(-1);

        int i = 0;
        Vector3[] pathPositions = new Vector3[paths.Length];

        foreach (var item in paths)
        {
            pathPositions[i] = item.position;
            i++;
        }
        Reset();
    }

    void ResetWheel()
    {
        LeanTween.cancel(gameObject);
        LeanTween.cancel(wheelImage);

        // Copies wheelImage's rotation onto the wheel so the pair starts the next tween aligned.
        transform.GetComponent<RectTransform>().localRotation = wheelImage.GetComponent<RectTransform>().localRotation;
    }

    public void StartWheelSpin(int speed)
    {
        // Turns along Vector3.back, the opposite way to the idle loops; speed is the number of
        // seconds per turn.
        LeanTween.rotateAroundLocal(gameObject, Vector3.back, 360, speed).setLoopType(LeanTweenType.animationCurve);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.back, 360, speed).setLoopType(LeanTweenType.animationCurve);
    }

    public void StopWheelSpin()
    {
        Ball.gameObject.SetActive(false);
        LeanTween.cancel(gameObject);
        LeanTween.cancel(wheelImage);

    }


    private void OnDrawGizmos()
    {
        if (createPaths)
        {


            // Steps through numbers one preview at a time and wraps to the first after the last.
            if (gizmoNumberIndex >= numbers.Length)
            {
                gizmoNumberIndex = 0;
            }

            winNum = numbers[gizmoNumberIndex].ToString();
            SpinWheelSeq1(winNum);
            gizmoNumberIndex++;
            // Cleared so the preview runs once per tick of the flag rather than on every gizmo
            // redraw.
            createPaths = false;
        }
    }

    public void SpinWheelSeq1(string lucky)
    {
        Ball.gameObject.SetActive(true);
        Ball1.gameObject.SetActive(false);

        Ball1.transform.localPosition = new Vector3(0, -175, -10);

        int index = int.Parse(lucky);

        List<Vector3> placeHolderPositions = new List<Vector3>();
        List<Vector3> movePathPositions = new List<Vector3>();
        List<Vector3> outerPathPositions = new List<Vector3>();

        placeHolderPathR.Clear();
        placeHolderPositions.Clear();

        int pathIndex = 0;


        // Finds the winner's position in numbers; if the number is absent, pathIndex stays 0.
        for (int j = 0; j < numbers.Length; j++)
        {
            if (numbers[j] == index)
            {
                pathIndex = j;
            }
        }


        int k = 0, k1 = 0, l = 0;

        
        // Adds up to 36 placeholders from the winner's position to the end, then wraps from
        // position 0. Example: for a winner at position 30 it adds positions 30 to 37, and k
        // becomes 38 and resets to 0. The wrap then adds positions 0 to 27, and k becomes 28.
        for (int i = pathIndex; i < placeHolders.Length; i++)
        {
            if (placeHolderPathR.Count < 36)
            {
                placeHolderPathR.Add(placeHolders[numbers[i]]);
                placeHolderPositions.Add(placeHolders[numbers[i]].localPosition);

                k = i + 1;
            }
        }

        if (k >= 38)
        {
            k = 0;
        }
        Debug.Log(k);

        Debug.Log("Placeholder length : " + placeHolderPathR.Count + " phase 1");

        if (placeHolderPathR.Count < 36)
        {
            Debug.Log("Differance : " + (36 - placeHolderPathR.Count));

            k1 = 36 - placeHolderPathR.Count;

            for (int i = 0; i < k1; i++)
            {
                Debug.Log(i);
                placeHolderPathR.Add(placeHolders[numbers[i]]);
                placeHolderPositions.Add(placeHolders[numbers[i]].localPosition);

                k = k1;
            }

        }

        
        Debug.Log("Placeholder length : " + placeHolderPathR.Count + " phase 2");
        Debug.Log(k);

        movePathR.Clear();
        movePathPositions.Clear();
        // The move ring starts at path k, where the placeholder ring stopped. l records the
        // sibling index of the last path taken so that the outer ring starts from it.
        for (int i = k; i < paths.Length; i++)
        {
            if (movePathR.Count < 36)
            {
                movePathR.Add(paths[i]);
                movePathPositions.Add(paths[i].localPosition);
                l = paths[i].GetSiblingIndex();
            }
        }

        Debug.Log("Move Path length : " + movePathR.Count + " phase 1");

        if (movePathR.Count < 36)
        {

            k = 36 - movePathR.Count;
            for (int i = 0; i < k; i++)
            {
                movePathR.Add(paths[i]);
                movePathPositions.Add(paths[i].localPosition);
                l = paths[i].GetSiblingIndex();
            }
        }

        outerPathR.Clear();
        outerPathPositions.Clear();

        Debug.Log(l + " outer start point");
        // Same fill-and-wrap for the outer ring, starting at index l.
        for (int i = l; i < outerPaths.Length; i++)
        {
            if (outerPathR.Count < 36)
            {
                outerPathR.Add(outerPaths[i]);
                outerPathPositions.Add(outerPaths[i].localPosition);

            }
        }

        if (outerPathR.Count < 36)
        {
            l = 36 - outerPathR.Count;

            for (int i = 0; i < l; i++)
            {
                outerPathR.Add(outerPaths[i]);
                outerPathPositions.Add(outerPaths[i].localPosition);
            }
        }



        // The first entry added is the winner's placeholder, so after reversing it becomes the
        // last point of the path.
        placeHolderPathR.Reverse();
        placeHolderPositions.Reverse();
        Vector3[] placeHolderPoints = placeHolderPositions.ToArray();


        // LeanTween bezier paths read points in groups of four; the 36 points here and the 32 left
        // in each of the other rings are all multiples of four.
        LTBezierPath bezierPHPath = new LTBezierPath(placeHolderPoints);

        // Removing the first four entries before reversing drops the last four points the ball
        // would reach on this ring.
        for (int i = 0; i < 4; i++)
        {
            movePathR.RemoveAt(0);
            movePathPositions.RemoveAt(0);
        }

        movePathR.Reverse();
        movePathPositions.Reverse();

        Vector3[] movePathPoints = movePathPositions.ToArray();


        LTBezierPath bezierMPath = new LTBezierPath(movePathPoints);



        for (int i = 0; i < 4; i++)
        {
            outerPathR.RemoveAt(0);
            outerPathPositions.RemoveAt(0);
        }
        outerPathR.Reverse();
        outerPathPositions.Reverse();


        Debug.Log(outerPathPositions.Count);

        LTBezierPath bezierOPath = new LTBezierPath(outerPathPositions.ToArray());


        // Each leg uses local positions, so the ball is reparented to the ring's holder before it
        // moves along that ring.
        Ball.SetParent(outerPathHolder);

        StartWheelSpin(8);

        // Chain: the outer ring for 2 s, a 0.3 s hop to the move ring's first point, the move ring
        // for 2 s, a 0.3 s hop to the placeholder ring, then the placeholder ring for 2 s.
        LeanTween.moveLocal(Ball.gameObject, bezierOPath.pts, 2).setOrientToPath(false).setOnComplete(() =>
        {

            Ball.SetParent(movePathHolder);

            LeanTween.moveLocal(Ball.gameObject, movePathPoints[0], .3f).setOnComplete(() =>
            {
                Debug.Log("Outer path Complete");
                LeanTween.moveLocal(Ball.gameObject, bezierMPath.pts, 2).setOrientToPath(false).setOnComplete(() =>
                {
                    Ball.SetParent(placeHolderHolder);

                    LeanTween.moveLocal(Ball.gameObject, placeHolderPoints[0], .3f).setOnComplete(() =>
                    {

                        Debug.Log("Move path Complete");
                        LeanTween.moveLocal(Ball.gameObject, bezierPHPath.pts, 2).setOnComplete(() =>
                        {

                            LeanTween.cancel(Ball.gameObject);

                            // Gives the winner's placeholder to the Ball component as its target,
                            // then stops Ball1's tweens and the wheel's Animator.
                            Ball.GetComponent<Ball>().target = placeHolders[int.Parse(lucky)];
                            FixPos();
                            StartWheelSpin(8);
                            Debug.Log("spinComplete");
                        });
                    });


                });
            });

        });

    }



    public void SpinWheel(string lucky)
    {
        ResetWheel();
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 4).setLoopCount(-1);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 4).setLoopCount(-1);
        Ball.gameObject.SetActive(true);
        Ball1.gameObject.SetActive(false);
        List<Vector3> pathPoints = new List<Vector3>();

        foreach (var path in outerPaths)
        {
            pathPoints.Add(path.localPosition);
        }

        // One pass through every outer point per second, repeated four times before the slow-down
        // begins.
        LeanTween.moveSplineLocal(Ball.gameObject, pathPoints.ToArray(), 1f)
            .setOrientToPath(false)
            .setRepeat(4)
            .setOnComplete(() =>
            {
                ResetWheel();
                LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 4).setLoopCount(-1);
                LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 4).setLoopCount(-1);
                // Invoke finds SlowWheel by its name, so renaming that method means changing this
                // string too.
                Invoke("SlowWheel", 2);
                pathPoints.Clear();
                Ball.gameObject.SetActive(false);
                Ball1.gameObject.SetActive(true);
                SpinWheel1(lucky);
            });
    }

    public void SlowWheel()
    {
        StartCoroutine(SlowingWheel());
    }

    IEnumerator SlowingWheel()
    {
        ResetWheel();
        // Each step lengthens the seconds per turn (5, then 7, then 10) one second apart, ending
        // at the idle speed used in Start.
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 5).setLoopCount(-1);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 5).setLoopCount(-1);

        yield return new WaitForSeconds(1f);
        ResetWheel();
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 7).setLoopCount(-1);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 7).setLoopCount(-1);
        yield return new WaitForSeconds(1f);
        ResetWheel();
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, 10).setLoopCount(-1);
        LeanTween.rotateAroundLocal(wheelImage, Vector3.forward, 360, 10).setLoopCount(-1);


    }



    void SpinWheel1(string lucky)
    {

        List<Vector3> pathPoints = new List<Vector3>();

        int index = int.Parse(lucky);
        pointssss.Clear();

        var target = placeHolders[index];

        for (int i = 0; i < numbers.Length; i++)
        {
            // Mirrors the arrays by position: position i of the reversed arrays is position 37 - i
            // of the originals.
            reverseNumbers[i] = numbers[37 - i];
        }

        for (int i = 0; i < paths.Length; i++)
        {
            reversePath[i] = paths[37 - i];
        }

        for (int i = 0; i < placeHolders.Length; i++)
        {
            reversePlaceHolder[i] = placeHolders[reverseNumbers[i]];
        }

        // index becomes the winner's position in the reversed order.
        for (int i = 0; i < reverseNumbers.Length; i++)
        {
            if (reverseNumbers[i] == int.Parse(lucky))
            {
                index = i;
            }
        }


        int j = 0;
        // Collects the 12 positions before the winner, cycling j through 0 to 3 so that two
        // placeholders alternate with two path points. Example: index 20 walks positions 8 to 19.
        if (index > 12)
        {
            for (int i = index - 12; i < (index); i++)
            {
                if (j == 4)
                {
                    j = 0;
                }
                if (j < 2)
                {
                    pointssss.Add(reversePlaceHolder[i]);
                    
                    pathPoints.Add(reversePlaceHolder[i].localPosition);
                    j++;
                }
                else
                {
                    pointssss.Add(reversePath[i]);
                    pathPoints.Add(reversePath[i].localPosition);
                    j++;
                }
            }
        }
        else
        {
            // For positions up to 12 the walk starts at 26+index and ends at 37, then carries
            // on from position 0.
            for (int i = (26 + index); i < 38; i++)
            {
                Debug.Log(i + " i");
                if (j == 4)
                {
                    j = 0;
                }
                if (j < 2)
                {
                    pointssss.Add(reversePlaceHolder[i]);
                    pathPoints.Add(reversePlaceHolder[i].localPosition);
                    j++;
                }
                else
                {
                    pointssss.Add(reversePath[i]);
                    pathPoints.Add(reversePath[i].localPosition);

                    j++;
                }
            }
            // Example: index 5 takes positions 31 to 37 and then 0 to 4, which is again 12 points.
            for (int i = 0; i < (index); i++)
            {
                if (j == 4)
                {
                    j = 0;
                }
                if (j < 2)
                {
                    pointssss.Add(reversePlaceHolder[i]);
                    pathPoints.Add(reversePlaceHolder[i].localPosition);
                    j++;

                }
                else
                {
                    pointssss.Add(reversePath[i]);
                    pathPoints.Add(reversePath[i].localPosition);

                    j++;
                }
            }
        }



        // The winner's placeholder closes the list.
        pointssss.Add(target);
        pathPoints.Add(target.localPosition);

        // Ball1 is placed directly on the winner and turned with LookAt toward its parent.
        Ball1.position = placeHolders[int.Parse(lucky)].position;
        Ball1.LookAt(Ball1.parent, -Ball1.parent.forward);

        Ball1.gameObject.SetActive(true);
        LeanTween.cancel(Ball1.gameObject);
    }

    public void ChangeSpeed0()
    {
    }

    public void FixPos()
    {
        LeanTween.cancel(Ball1.gameObject);
        GetComponent<Animator>().enabled = false;

        Debug.Log("fix pos started");
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode, UIManager.GameType gameType)
    {
        UIManager.Instance.OpenPanel(false);

    }

    public void Reset()
    {

        // Fixed start position for Ball; both balls stay hidden until a spin shows one.
        Ball.transform.localPosition = new Vector3(-0.01501465f, 1.667f, -7.27f);
        Ball.gameObject.SetActive(false);
        Ball1.gameObject.SetActive(false);
    }
}
