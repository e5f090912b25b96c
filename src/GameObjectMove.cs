using UnityEngine;

public class GameObjectMove : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    private Vector3 currentPos;
    public bool isMove = false;
    private float increment = 0f;
    public float incre;
    public float delay;
    private float tmpDelay;

    void Start()
    {
        // An unset step falls back to 0.03 per frame, not per second. One leg then takes about 34
        // frames.
        if (incre == 0)
        {
            incre = 0.03f;
        }
        tmpDelay = delay;
    }

    void Update()
    {
        if (isMove)
        {
            if (tmpDelay > 0)
            {
                tmpDelay -= Time.deltaTime;
            }
            else
            {
                increment += incre;
                currentPos = Vector3.Lerp(startPoint, endPoint, increment);
                transform.localPosition = currentPos;
                // Lerp clamps at 1, so endPoint is reached exactly. The endpoints then swap for
                // the return trip, and isMove must be set again to start it after the delay.
                if (transform.localPosition == endPoint)
                {
                    increment = 0f;
                    isMove = false;
                    tmpDelay = delay;
                    Vector3 tmp = startPoint;
                    startPoint = endPoint;
                    endPoint = tmp;
                }
            }
        }
    }
}
