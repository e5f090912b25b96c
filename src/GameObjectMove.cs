/*
 * Once isMove is set, waits delay seconds and then slides the object's local position from
 * startPoint to endPoint. On arrival it stops, resets progress and the delay, and swaps the
 * endpoints, so the next activation moves it back.
 */
using UnityEngine;

public class GameObjectMove : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    private Vector3 currentPos;
    public bool isMove = false;
    private float progress = 0f;
    public float incre;
    public float delay;
    private float delayLeft;

    void Start()
    {
        // A zero step would never reach endPoint, so it defaults to 0.03.
        if (incre == 0)
        {
            incre = 0.03f;
        }
        delayLeft = delay;
    }

    void Update()
    {
        if (isMove)
        {
            if (delayLeft > 0)
            {
                delayLeft -= Time.deltaTime;
            }
            else
            {
                // Progress grows per frame, not per second; at 0.03, Lerp clamps at 1 after about
                // 34 frames.
                progress += incre;
                currentPos = Vector3.Lerp(startPoint, endPoint, progress);
                transform.localPosition = currentPos;
                if (transform.localPosition == endPoint)
                {
                    progress = 0f;
                    isMove = false;
                    delayLeft = delay;
                    Vector3 tmp = startPoint;
                    startPoint = endPoint;
                    endPoint = tmp;
                }
            }
        }
    }
}
