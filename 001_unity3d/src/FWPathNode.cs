/*
 * Works out where a marching column must split around towers along one straight segment.
 * analyseNode casts a ray along the segment on the Tower layer and, for each tower hit other than
 * targetTower, builds an FWSplitData. It records the span the tower's circle covers, a signed side
 * offset and whether Obstacle boxes block either side. For each open side it adds 21 column widths
 * sampled across the circle, trimmed where other colliders stand. distance must be set first,
 * since it bounds the ray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FWPathNode
{
    public int index = 0;
    public Vector3 startPos = Vector3.zero;
    public Vector3 endPos = Vector3.zero;
    public float distance = 0;
    public GameObject targetTower;
    /// <summary>
    /// analyseNode appends to this list without clearing it, so a second call adds another set of
    /// entries.
    /// </summary>
    public List<FWSplitData> splits = new List<FWSplitData>();

    public FWPathNode()
    {
    }


    /**
     * 分析是否须分兵
     */
    public void analyseNode(bool isEnd)
    {
        Vector3 diff = endPos - startPos;

        Ray ray = new Ray(startPos, diff);
        // The first raycast sees only the Tower layer; Obstacle boxes are found by tag instead.
        int layerMask = 1 << LayerMask.NameToLayer("Tower");

        RaycastHit[] hits = Physics.RaycastAll(ray, distance, layerMask);

        Vector3 obstacleCenter;
        Vector3 differ;
        GameObject[] obstacles = null;
        if (hits.Length != 0)
        {
            obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        }
        foreach (RaycastHit hit in hits)
        {
            // A tower's centre is its transform position, or its SphereCollider centre converted
            // to world space when it has one.
            obstacleCenter = hit.collider.gameObject.transform.position;
            SphereCollider oneSphere = hit.collider.gameObject.GetComponent<SphereCollider>();
            if (oneSphere != null)
            {
                obstacleCenter = hit.collider.gameObject.transform.TransformPoint(oneSphere.center);
            }
            if (hit.collider.gameObject == targetTower)
            {
                continue;
            }
            // The z sign of the path direction crossed with the offset to the centre tells which
            // side of the path the centre lies on; it signs shiftDistance and splitPosInRow.
            differ = obstacleCenter - startPos;
            differ = Vector3.Cross(diff, differ);

            // calculate the center of intersect circle
            //朝向上某点到建筑物中心点的投影
            float d = Vector3.Dot((obstacleCenter - hit.point), diff.normalized);
            float dis = (obstacleCenter - hit.point).magnitude;
            float faceHeight = dis * dis - d * d;
            float circleR = Mathf.Sqrt(Mathf.Abs(faceHeight));


            // 计算圆上两交点
            Vector3 circleStartPos = diff.normalized * (d - dis) + hit.point;
            Vector3 circleEndPos = diff.normalized * (d + dis) + hit.point;

            bool leftHasObstacle = false;
            bool rightHasObstacle = false;

            if (obstacles != null)
            {
                foreach (var one in obstacles)
                {
                    BoxCollider boxCollider = one.GetComponent<BoxCollider>();
                    if (boxCollider != null)
                    {
                        Vector3 size = boxCollider.size;

                        // 计算四个点
                        Vector3 up_left = one.transform.TransformPoint(new Vector3(-size.x / 2.0f, size.y / 2.0f, 0));
                        Vector3 below_left = one.transform.TransformPoint(new Vector3(-size.x / 2.0f, -size.y / 2.0f, 0));
                        Vector3 up_right = one.transform.TransformPoint(new Vector3(size.x / 2.0f, size.y / 2.0f, 0));
                        Vector3 below_right = one.transform.TransformPoint(new Vector3(size.x / 2.0f, -size.y / 2.0f, 0));

                        // 生成线
                        Vector2[] lines = {up_left , below_left , below_right , up_right , up_left};

                        // dis is truncated for the radius, so 5.9 gives 5.
                        FWCircle circle = new FWCircle(obstacleCenter, (int) dis);
                        bool hasIntercrossionValue;
                        Vector3 circleCenter;
                        List<Vector2> intercrossions = GraphicIntercrossTool.LinesIntersectCircle(lines, circle, out circleCenter,
                            out hasIntercrossionValue);
                        // 求交点
                        if (hasIntercrossionValue)
                        {
                            foreach (var value in intercrossions)
                            {
                                // Each intersection, crossed against the path direction, sets a
                                // side flag: negative z marks right, anything else left. Flags
                                // gather over every box, so both sides can end up blocked.
                                Vector3 differ2 = Vector3.Cross(diff, circleCenter - (Vector3) value);
                                if (differ2.z < 0)
                                {
                                    rightHasObstacle = true;
                                }
                                else
                                {
                                    leftHasObstacle = true;
                                }
                            }
                        }
                    }
                }
            }

            if (!float.IsNaN(circleR))
            {
                FWSplitData data = new FWSplitData();
                // With the example centre above a +x path, differ.z is positive, so shiftDistance
                // is -4.
                data.shiftDistance = circleR * (differ.z < 0 ? 1 : -1);
                //--------\_______________/--------
                //            _|______|_ 
                //         _/|     |     |\_ 
                //________/--|-----|-----|--\_______
                //_________/-|-----|-----|-/________
                //------?--\_______________/--------
                //       0  ^
                //        ?=0,分兵位于临界值情况。须个别考虑处理
                //        <0时，取+
                //        >0时，取-

                if (rightHasObstacle)
                {
                    // A blocked side pins splitPosInRow to 1000 or -1000 in place of the signed
                    // offset; right is checked first, so when both are blocked it is 1000.
                    data.splitPosInRow = 1000;
                }
                else if (leftHasObstacle)
                {
                    data.splitPosInRow = -1000;
                }
                else
                {
                    data.splitPosInRow = circleR * (differ.z < 0 ? 1 : -1);
                }

                // These are unsigned distances from the segment start, so a span beginning before
                // the start still gives a positive startInNode.
                data.startInNode = (startPos - circleStartPos).magnitude;
                data.endInNode = (startPos - circleEndPos).magnitude;

                data.middleInNode = (data.startInNode + data.endInNode)/2;
                data.r = dis;

                int i;

                // Twenty intervals give 21 samples running exactly across the diameter; dis 5 puts
                // them 0.5 apart.
                float interval = 2*dis/20;
                data.SplitingInterval = interval;

                // Widths scale with screen width against 2048 pixels: at 2048 a row of 8 soldiers
                // and 7 gaps is 28·8 + 20·7 = 364 wide, at 1024 half that.
                float split_width = 28 * Screen.width / 2048f;
                float split_interval_width = 20 * Screen.width / 2048f;
                float leftRightLength = split_width * 8 + split_interval_width * 7;

                Vector3 dir = diff.normalized;
                Vector3 centerAtStartPoint = obstacleCenter - (dir * dis);

                var leftSplitList = new List<FWSplitingInfo>();
                if (!leftHasObstacle)
                {
                    Vector3 leftDir = Vector3.Cross(new Vector3(0, 0, 1), obstacleCenter - centerAtStartPoint).normalized;
                    // Half the row width plus the signed shift, divided by one soldier plus one
                    // gap, then rounded. At 2048 wide with shift -4: (182 - 4) / 48 = 3.71, plus
                    // 0.5 truncates to 4. A shift at or below -182 gives 0, and a large positive
                    // shift can exceed 8.
                    int soldierCount =
                        (int) (Mathf.Max(leftRightLength/2 + data.shiftDistance, 0)/(split_width + split_interval_width) + 0.5f);
                    data.leftSoldierCount = soldierCount;
                    for (i = 0; i < 21; i++)
                    {
                        FWSplitingInfo splitingInfo = new FWSplitingInfo();
                        float addongLength = i*interval;
                        // Half-chord of the circle at this sample: 0 at both ends and dis in the
                        // middle; with dis 5 and i = 4, sqrt(25 - 9) = 4.
                        float distanceToCircleBound =
                            Mathf.Sqrt(Mathf.Max(Mathf.Pow(dis, 2) - Mathf.Pow(dis - addongLength, 2), 0));
                        float columnsWidth = (soldierCount == 0
                            ? 0
                            : soldierCount*split_width + (soldierCount - 1)*split_interval_width);

                        Vector3 point = centerAtStartPoint + dir*addongLength;
                        point = new Vector3(point.x, point.y, 0);
                        float rayLength = distanceToCircleBound + columnsWidth;
                        if (rayLength > 0)
                        {
                            // This raycast has no layer mask, so any collider but the current
                            // tower counts; each hit cuts columnsWidth to the free space past the
                            // circle edge, never below 0 or above the planned width.
                            RaycastHit[] hits2 = Physics.RaycastAll(point, leftDir, rayLength);
                            foreach (var oneHit in hits2)
                            {
                                if (oneHit.collider != null && oneHit.collider.gameObject != hit.collider.gameObject)
                                {
                                    columnsWidth = Mathf.Min(
                                        Mathf.Max(Vector3.Distance(oneHit.point, point) - distanceToCircleBound, 0),
                                        columnsWidth);
                                }
                            }
                        }

                        splitingInfo.Length = columnsWidth;
                        splitingInfo.distanceToCircleBound = distanceToCircleBound;
                        leftSplitList.Add(splitingInfo);
                    }
                }
                else
                {
                    // A blocked side gets zero soldiers and keeps an empty list of samples.
                    data.leftSoldierCount = 0;
                }
                data.leftSplitInfos = leftSplitList;

                var rightList = new List<FWSplitingInfo>();
                if (!rightHasObstacle)
                {
                    Vector3 rightDir = Vector3.Cross(obstacleCenter - centerAtStartPoint, new Vector3(0, 0, 1)).normalized;
                    // The right side takes whatever the left side leaves of 8 soldiers, and its
                    // width is sized for that many.
                    data.rightSoldierCount = 8 - data.leftSoldierCount;
                    // data.rightSoldierCount itself goes negative when the left count passes 8;
                    // only this local copy is clamped, for the widths.
                    int soldierCount = Mathf.Max(data.rightSoldierCount, 0);
                    for (i = 0; i < 21; i++)
                    {
                        FWSplitingInfo splitingInfo = new FWSplitingInfo();
                        float addongLength = i*interval;
                        float distanceToCircleBound =
                            Mathf.Sqrt(Mathf.Max(Mathf.Pow(dis, 2) - Mathf.Pow(dis - addongLength, 2), 0));
                        float columnsWidth = (soldierCount == 0
                            ? 0
                            : soldierCount*split_width + (soldierCount - 1)*split_interval_width);

                        Vector3 point = centerAtStartPoint + dir*addongLength;
                        point = new Vector3(point.x, point.y, 0);
                        float rayLength = distanceToCircleBound + columnsWidth;
                        if (rayLength > 0)
                        {
                            RaycastHit[] hits2 = Physics.RaycastAll(point, rightDir, rayLength);
                            foreach (var oneHit in hits2)
                            {
                                if (oneHit.collider != null && oneHit.collider.gameObject != hit.collider.gameObject)
                                {
                                    columnsWidth = Mathf.Min(
                                        Mathf.Max(Vector3.Distance(oneHit.point, point) - distanceToCircleBound, 0),
                                        columnsWidth);
                                }
                            }
                        }

                        splitingInfo.Length = columnsWidth;
                        splitingInfo.distanceToCircleBound = distanceToCircleBound;
                        rightList.Add(splitingInfo);
                    }
                }
                else
                {
                    data.rightSoldierCount = 0;
                }
                data.rightSplitInfos = rightList;
                splits.Add(data);
            }
        }

        splits.Sort((data1, data2) => data1.startInNode.CompareTo(data2.startInNode));
    }
}
