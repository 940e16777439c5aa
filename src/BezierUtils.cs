/*
 * Evaluates quadratic Bézier curves and samples them into arrays of points.
 */
using UnityEngine;

public class BezierUtils
{
    // 贝塞尔曲线算法
    public static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float _t = (1 - t);
        float tt = t * t;
        // The weights are (1-t)², 2(1-t)t and t². At t = 0.5 the result is 0.25·p0 + 0.5·p1 +
        // 0.25·p2.
        return _t * _t * p0 + 2 * _t * t * p1 + tt * p2;
    }

    //计算贝赛尔曲线点
    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        for (int i = 1; i <= segmentNum; i++)
        {
            //贝塞尔曲线算法
            path[i-1] = CalculateQuadraticBezierPoint(i / (float)segmentNum, startPoint, controlPoint, endPoint);
        }
        return path;
    }
}
