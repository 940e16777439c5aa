/*
 * Moves the attached object along a quadratic Bézier curve that has been sampled into a list of
 * points. Init fills the list and resets the shared index. After that, one of the four move
 * methods is called repeatedly. Each call either eases the object toward the current point or,
 * once it is close enough, steps the index forward (Move) or back (Back). Because all four methods
 * share _index, a Back call continues from wherever a Move call stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BezierMove : MonoBehaviour
{
    private int _segmentNum = 50;
    private List<Vector3> _allposArry;
    private float _speed = 10;
    /// <summary>
    /// This is the arrival distance for the Local methods, in the parent's local units; desWorld
    /// below serves the World methods.
    /// </summary>
    private float desLocal = 48;
    private float desWorld = 0.35f;
    private int _index = 0;

    //控制点
    public void Init(Vector3 startPos, Vector3 controlPos, Vector3 endPos, float moveSpeed, int segmentNum = 50)
    {
        this._speed = moveSpeed;
        if (_allposArry != null)
        {
            _allposArry.Clear();
        }
        else
        {
            _allposArry = new List<Vector3>();
        }
        _segmentNum = segmentNum;
        _index = 0;
        // The loop samples t = i/segmentNum starting at i = 1, so the start point is never stored
        // and the last entry is endPos. With segmentNum 4 the points sit at t 0.25, 0.5, 0.75 and
        // 1.
        for (int i = 1; i <= _segmentNum; i++)
        {
            //贝塞尔曲线算法
            _allposArry.Add(BezierUtils.CalculateQuadraticBezierPoint(i / (float)segmentNum, startPos, controlPos, endPos));
        }
    }

    /// <summary>
    /// 向终点出发
    /// </summary>
    public void MoveSpaceWorld(Action moveComplete)
    {
        if (_allposArry == null || _allposArry.Count == 0)
        {
            Log.LogErr("没有初始化贝赛尔曲线的所有的路径点");
            return;
        }
        //文件到达指定位置 说明 到达终点
        if (Vector3.Distance(transform.position, _allposArry[_index]) <= desWorld)
        {
            _index += 1;
            // Passing the last index clamps it back to segmentNum-1 and fires the callback. Since
            // the object stays near the last point, every further call fires the callback again
            // until Init resets the index.
            if (_index > _segmentNum - 1)
            {
                _index = _segmentNum - 1;
                if (moveComplete != null)
                {
                    moveComplete();
                }
            }
        }
        else
        {
            // Each call covers the fraction speed*deltaTime of the remaining gap; for example,
            // speed 10 at 0.02 s covers 20 percent. Motion therefore slows near each point, and a
            // fraction of 1 or more snaps straight onto it.
            transform.position = Vector3.Lerp(transform.position, _allposArry[_index], _speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 撤销到原点
    /// </summary>
    public void BackSpaceWorld(Action backComplete)
    {
        if (_allposArry == null || _allposArry.Count == 0)
        {
            Debug.LogError("没有初始化贝赛尔曲线的所有的路径点");
            return;
        }
        //文件到达指定位置 说明 到达原点
        if (Vector3.Distance(transform.position, _allposArry[_index]) <= desWorld)
        {
            _index -= 1;
            // The callback fires as soon as the index drops to 0, which happens on arrival at
            // point 1. Later calls then pull the object toward point 0, the first sampled point
            // rather than startPos.
            if (_index <= 0)
            {
                _index = 0;
                if (backComplete != null)
                {
                    backComplete();
                }
            }
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, _allposArry[_index], _speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 向终点出发
    /// </summary>
    public void MoveSpaceLocal(Action moveComplete)
    {
        if (_allposArry == null || _allposArry.Count == 0)
        {
            Log.LogErr("没有初始化贝赛尔曲线的所有的路径点");
            return;
        }

        //文件到达指定位置 说明 到达终点
        if (Vector3.Distance(transform.localPosition, _allposArry[_index]) <= desLocal)
        {
            _index += 1;
            if (_index > _segmentNum - 1)
            {
                _index = _segmentNum - 1;
                if (moveComplete != null)
                {
                    moveComplete();
                }
            }
        }
        else
        {
            // This uses the same easing as the World version, but on localPosition, so the curve
            // points must be given in the parent's local space.
            transform.localPosition = Vector3.Lerp(transform.localPosition, _allposArry[_index], _speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 撤销到原点
    /// </summary>
    public void BackSpaceLocal(Action backComplete)
    {
        if (_allposArry == null || _allposArry.Count == 0)
        {
            Debug.LogError("没有初始化贝赛尔曲线的所有的路径点");
            return;
        }

        //文件到达指定位置 说明 到达原点
        if (Vector3.Distance(transform.localPosition, _allposArry[_index]) <= desLocal)
        {
            _index -= 1;
            if (_index <= 0)
            {
                _index = 0;
                if (backComplete != null)
                {
                    backComplete();
                }
            }
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, _allposArry[_index], _speed * Time.deltaTime);
        }
    }
}
