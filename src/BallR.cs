/*
 * Moves the object each frame around an ellipse in its parent's space, with radii width and
 * height, at speedBall radians per second; at 5, one lap takes about 1.26 seconds.
 */
using UnityEngine;

public class BallR : MonoBehaviour
{
    public float speedBall = 5.0f;
    public float width = 200f;
    public float height = 200f;
    float counter;

    public void SetBallParameters(float w, float h, float s)
    {
        width = w;
        height = h;
        speedBall = s;
    }

    void Update()
    {
        counter += Time.deltaTime * speedBall;
        float x = Mathf.Cos(counter) * width;
        float y = Mathf.Sin(counter) * height;
        float z = 0;
        transform.localPosition = new Vector3(x, y, z);

    }

}
