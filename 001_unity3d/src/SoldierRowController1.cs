/*
 * Drives one moving row of up to eight soldiers along an FWPath from one tower to another.
 * StartLeaving must run first: it seeds the walk state from runningPath, spawns pooled soldier
 * objects as children, assigns each soldier its slot, and starts ObstacleAvoidance on a repeating
 * timer. After that, each Update advances the row node by node. It steps through a node's split
 * segments (spreading soldiers apart and then regrouping them), sends the arrival and tower-entry
 * targets near the end, and finally hands the row to its ArmyController before destroying it. The
 * row's local +y axis points along the current segment, so "ahead" is +y and soldiers trail at
 * negative y.
 */
using System.Collections.Generic;
using UnityEngine;

//兵阵移动Controller

public class SoldierRowController1 : MonoBehaviour
{ 
    /// <summary>
    /// Number of slots in a row. The spacing always divides by 8 and centres on slot 3.5, even when
    /// fewer soldiers exist, so a short row keeps the same spacing as a full one.
    /// </summary>
    private int MAXCOUNT = 8;  
    private int MINCOUNT = 1;  

    private int _soldierCount;  

    private int _armyId;  

    private FWUIFactionColor _faction;  

    private GameObject _fromTower;  

    private GameObject _targetTower;  

    private ArmyController _armyController;  

    private FWUISoldierRow _soldierRowInfo;  

    /// <summary>
    /// Path distance the row must cover before fromTower is asked to append one more row to the
    /// army; it is scaled with the screen.
    /// </summary>
    public float rowIntervalDiatance = 60 * AdjustScreenHandler.ScreenScale;
    /// <summary>
    /// Stays true until the AppendRowToArmy request has been sent, so the request happens once per
    /// row.
    /// </summary>
    private bool flag = true;


    public float movePathSpeed;  
    public float groupDefaultWidth;  
    public float groupWidth;  
    private float initXGap;  

    /// <summary>
    /// Centre slot index, set in StartLeaving to (8 - 1) / 2 = 3.5; slot i sits at (i - half) * gap
    /// across the row.
    /// </summary>
    private float half;  


    public float initYGap;  

    private FWPathNode _target;  

    /// <summary>
    /// Set by arriving() once three quarters of the path is walked; together with entering it gates
    /// the single EnterTower call.
    /// </summary>
    private bool _arriving;  
    public FWPath runningPath;  

    /// <summary>
    /// Progress bookkeeping: total walked, distance into the current node, current node index,
    /// split index and distance walked within split segments.
    /// </summary>
    private FWWalkingState walkState = new FWWalkingState();  

    private FWRowState rowState;  
    public float shrinkSpeed;  
    public float rotateSpeed;  
    private bool internalRotate;  

    private Quaternion _targetQuaternion;  

    private FWSplitData currentSplitData;  

    private bool entering;  

    /// <summary>
    /// Multiplier for the tower-entry radius and the ray height. Start sets it to 1; if Start
    /// returns early on a bad count, it keeps its field default.
    /// </summary>
    private float zoomScale;  

    private float _forecastDistance;  

    /// <summary>
    /// Cached straight-line distance to targetTower; Update refreshes it only while the army is not
    /// in its occurringSpeed mode.
    /// </summary>
    private float _targetDistance;  

    // Use this for initialization

    private void Awake()
    {
        _soldierRowInfo = new FWUISoldierRow();
    }

    void Start()
    {
        // Only 1 to 8 soldiers are accepted. On a bad count, only a log line is written and the
        // flags below stay at their defaults.
        if (_soldierCount > MAXCOUNT || _soldierCount < MINCOUNT)  {
            Debug.Log("Invalid Soldier Count! " + _soldierCount);
            return;
        }
        entering = false;
        zoomScale = 1f;
    }

    void Update()
    {

        // The last node's end has been reached (see the else branch below): the row is handed to
        // the army and then destroyed together with its soldiers.
        if (walkState.walked >= walkState.distance)  
        {
            if (_armyController != null) {
                _armyController.EnterRow(gameObject);
            }
            DestroySelf();
            return;
        }
        
        // The forecast is half a second of travel at movePathSpeed. For example, a speed of 120
        // gives a forecastDistance of 60.
        if (!_armyController.occurringSpeed)
        {
            _forecastDistance = movePathSpeed * 0.5f;
            _targetDistance = Vector3.Distance(transform.position, targetTower.transform.position);
        }

        // Fires at most once, and only after arriving(), when the row is within 43 * zoomScale of
        // the target tower.
        if (_arriving && !entering && _targetDistance <= 43f * zoomScale)
        {
            entering = true;
            EnterTower();
        }

        // Eases toward the rotation set through targetQuaternion, and stops once the remaining
        // angle is under one degree.
        if (internalRotate)  
        {
            if (Quaternion.Angle(transform.rotation, _targetQuaternion) < 1)
            {
                internalRotate = false;
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, _targetQuaternion, Time.deltaTime * rotateSpeed);
            }
        }

        // Step toward the current node's end, with length movePathSpeed * deltaTime; the direction
        // is recomputed each frame from the current position.
        Vector3 movement = movePathSpeed * Time.deltaTime * (_target.endPos - transform.position).normalized;
        float moveDist = movement.magnitude;  

        // This step would overshoot the node. Only the node's remaining length is credited, the
        // row snaps to the end point, and the frame ends before any split or arrival checks run.
        if (walkState.currentNodeWalk + moveDist >= _target.distance)   
        {
            walkState.walked += _target.distance - walkState.currentNodeWalk;  
            transform.position = _target.endPos;  
            if (walkState.hasNext())  
            {
                walkState.currentIndex++;  
                setTarget();  
                // Split progress is reset only when the new node has splits; otherwise splitWalked
                // keeps counting from the previous node.
                if (walkState.current.splits.Count != 0)  
                {
                    walkState.splitWalked = 0f;  
                    currentSplitData = walkState.current.splits[0];  
                }
            }
            else 
            {
                // Forcing walked to the full distance makes the next Update take the hand-over
                // branch at the top.
                walkState.walked = walkState.distance;
            }
            return;  
        }

        walkState.walked += moveDist;  
        walkState.currentNodeWalk += moveDist;  
        walkState.splitWalked += moveDist;  

        transform.Translate(movement, Space.World);  

        // One-time request, made after the row has covered rowIntervalDiatance, for the source
        // tower to send the next row.
        if (walkState.walked >= rowIntervalDiatance && flag)
        {
            Debug.Log("111111111");
            fromTower.GetComponent<TowerController>().AppendRowToArmy(1);
            flag = false;
        }

        // With no split left on the current node or beyond, the only remaining event is arrival at
        // three quarters of the path length.
        if (walkState.split >= walkState.current.splits.Count && !walkState.hasNextSplit() && rowState == FWRowState.Walking)
        {
            if (!_arriving && walkState.walked >= walkState.startArrivingDis)   
            {
                arriving(); 
            }
        }
        else 
        {
            if (currentSplitData == null || walkState.split >= walkState.current.splits.Count)  
            {
                return;
            }
            // The split's three thresholds, measured in splitWalked, give phases: before
            // startInNode nothing happens; from startInNode to middleInNode soldiers spread; from
            // middleInNode to endInNode they regroup; from endInNode the split is finished.
            if (walkState.splitWalked >= currentSplitData.startInNode)  
            {
                if (walkState.splitWalked >= currentSplitData.middleInNode)  
                {
                    if (walkState.splitWalked >= currentSplitData.endInNode)  
                    {
                        if (rowState == FWRowState.SplitEnding)
                        {
                            // The split is counted as finished only after the regroup phase has
                            // begun, so each split passes through starting, ending and walking in
                            // that order.
                            walkState.split++;  

                            if (!walkState.hasNextSplitInCurrentNode())  
                            {
                                walkState.splitWalked = 0f;
                            }
                            else 
                            {
                                currentSplitData = walkState.current.splits[walkState.split];  
                            }
                            rowState = FWRowState.Walking;
                        }
                    }
                    else   
                    {

                        // The state check makes endSpliting run once per split instead of every
                        // frame.
                        if (rowState != FWRowState.SplitEnding)
                        {
                            rowState = FWRowState.SplitEnding;
                            endSpliting();  
                        }
                    }
                }
                else 
                {
                    // Spreading starts once per split, using the split's dividing x position and
                    // its sideways distance r.
                    if (rowState != FWRowState.SplitStarting)
                    {
                        rowState = FWRowState.SplitStarting;
                        spliting(currentSplitData.splitPosInRow, currentSplitData.r);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs on the InvokeRepeating timer. While the row walks straight, it casts rays left and
    /// right across the row and slides soldiers sideways or squeezes them to fit between obstacles.
    /// </summary>
    private void ObstacleAvoidance()
    {
        if (rowState != FWRowState.Walking)  
        {
            return;
        }

        if(soldierRowInfo == null || soldierRowInfo.soldierDic == null){
            return ;
        }

        if (_soldierRowInfo.soldierDic == null || soldierRowInfo.soldierDic.Keys.Count == 0) 
        {
            return;
        }

        // The rays reach one full row width to each side, from the centre point of the row.
        float threshold = groupWidth;  

        RaycastHit leftHit;  
        RaycastHit rightHit;  
        bool leftHitted = false;  
        bool rightHitted = false;  
        float leftHitDis = 0f;  
        float rightHitDis = 0f;  
        FWRowCompressState rowShiftSituation = FWRowCompressState.Normal;  

        // The rays start 11 * zoomScale ahead of the row origin, because +y is the direction of
        // travel.
        Vector3 Middleoffset = new Vector3(0, 11f * zoomScale, 0);
        Vector3 middle = transform.TransformPoint(Middleoffset);  
        // Only Tower and Obstacle colliders count, and the row's own start and destination towers
        // are ignored below.
        LayerMask layerMask = (1 << LayerMask.NameToLayer("Tower")) | (1 << LayerMask.NameToLayer("Obstacle"));
        Vector3 leftVector  = transform.TransformPoint(Middleoffset - new Vector3(threshold, 0, 0));  
        Vector3 rightVector = transform.TransformPoint(Middleoffset + new Vector3(threshold, 0, 0));

        if (Physics.Linecast(middle, leftVector, out leftHit, layerMask))  
        {
            if (leftHit.collider.gameObject != fromTower && leftHit.collider.gameObject != targetTower)
            {
                leftHitted = true;
                leftHitDis = Vector3.Distance(middle, leftHit.point);  
            }
        }

        if (Physics.Linecast(middle, rightVector, out rightHit, layerMask))  
        {
            if (rightHit.collider.gameObject != fromTower && rightHit.collider.gameObject != targetTower)
            {
                rightHitted = true;
                rightHitDis = Vector3.Distance(middle, rightHit.point);  
            }
        }
        // Example with threshold 80: hits at 30 left and 60 right sum to 90 ≥ 80; 30 < 40 gives
        // RightShift. Hits at 30 and 40 sum to 70 < 80 and give Compress.
        if (leftHitted && rightHitted)
        {
            if (leftHitDis + rightHitDis >= threshold)  
            {
                if (leftHitDis < threshold / 2) 
                {
                    rowShiftSituation = FWRowCompressState.RightShift;
                }
                else if (rightHitDis < threshold / 2)  
                {
                    rowShiftSituation = FWRowCompressState.LeftShift;
                }
                else 
                {
                    rowShiftSituation = FWRowCompressState.Normal;
                }
            }
            else 
            {
                // Both sides are blocked closer than one row width in total, so the whole row is
                // squeezed.
                rowShiftSituation = FWRowCompressState.Compress;
            }
        }
        else if(!leftHitted && rightHitted)
        {
            if (rightHitDis < threshold / 2)  
            {
                rowShiftSituation = FWRowCompressState.LeftShift;
            }
            else  
            {
                rowShiftSituation = FWRowCompressState.Normal;
            }
        }
        else if(leftHitted && !rightHitted)
        {
            if (leftHitDis < threshold / 2) 
            {
                rowShiftSituation = FWRowCompressState.RightShift;
            }
            else  
            {
                rowShiftSituation = FWRowCompressState.Normal;
            }
        }
        else 
        {
            rowShiftSituation = FWRowCompressState.Normal;
        }
        if (rowShiftSituation == FWRowCompressState.LeftShift)   
        { 
            
            // Shift amount is how far the right obstacle intrudes into the right half. With
            // threshold 80 and a hit at 25, every slot moves 15 to the left.
            float len = threshold / 2 - rightHitDis;  
            if (len >= 0)  
            {
                float curGap = groupWidth / (MAXCOUNT);  
                SoldierController controller = null; 
                Vector3 oldTargetPos = Vector3.zero;  
                Vector3 shiftTargetPos = Vector3.zero;  
                foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
                    controller = entry.Value.GetComponent<SoldierController>();  
                    oldTargetPos = new Vector3((GetIndexBySoldierId(controller.soldierInfo.id) - half) * curGap, controller.transform.localPosition.y, controller.transform.localPosition.z);  

                    shiftTargetPos = oldTargetPos - new Vector3(len, 0, 0);  
                    controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, shiftTargetPos, Time.deltaTime * shrinkSpeed);  
                }
            }
        }
        else if (rowShiftSituation == FWRowCompressState.RightShift)   
        { 
            
            float len = threshold / 2 - leftHitDis;  
            if (len >= 0)  
            {
                float curGap = groupWidth / (MAXCOUNT);  
                SoldierController controller = null;  
                Vector3 oldTargetPos = Vector3.zero; 
                Vector3 shiftTargetPos = Vector3.zero;  
                foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
                    controller = entry.Value.GetComponent<SoldierController> ();  
                    oldTargetPos = new Vector3 ((GetIndexBySoldierId (controller.soldierInfo.id) - half) * curGap, controller.transform.localPosition.y, controller.transform.localPosition.z);  

                    shiftTargetPos = oldTargetPos + new Vector3(len, 0, 0);  
                    controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, shiftTargetPos, Time.deltaTime * shrinkSpeed);  
                }
            }

        }
        else if (rowShiftSituation == FWRowCompressState.Compress)   
        {
            
            // Compress spreads the eight slots over the free width. A gap of 30 plus 40 gives 70 /
            // 8 = 8.75 per slot instead of groupWidth / 8.
            float totalDis = leftHitDis + rightHitDis;  
            float curGap = totalDis / (MAXCOUNT);  
            SoldierController controller = null;  
            Vector3 targetPos = Vector3.zero;  
            foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
                controller = entry.Value.GetComponent<SoldierController>();  
                targetPos = new Vector3((GetIndexBySoldierId(controller.soldierInfo.id) - half) * curGap, controller.transform.localPosition.y, controller.transform.localPosition.z);  
                controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, targetPos, Time.deltaTime * shrinkSpeed);  
            }
        }
        else if (rowShiftSituation == FWRowCompressState.Normal)  
        {
            
            float curGap = groupWidth / (MAXCOUNT);  
            SoldierController controller = null;  
            Vector3 targetPos = Vector3.zero;  
            foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
                controller = entry.Value.GetComponent<SoldierController>();  
                targetPos = new Vector3((GetIndexBySoldierId(controller.soldierInfo.id) - half) * curGap, controller.transform.localPosition.y, controller.transform.localPosition.z);  
                controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, targetPos, Time.deltaTime * shrinkSpeed);  
            }
        }

    }

    /// <summary>
    /// Call this only after runningPath, soldierCount, armyController, groupWidth and initYGap are
    /// set. It resets progress, takes the first node's first split, spawns the soldiers and starts
    /// obstacle checks.
    /// </summary>
    public void StartLeaving()
    {
        rowState = FWRowState.Walking;

        walkState.currentIndex = 0;  
        walkState.distance = runningPath.distance;  
        walkState.walked = 0f;  
        walkState.startArrivingDis = walkState.distance * 3f / 4f;  
        walkState.path = runningPath;  
        if (walkState.current.splits.Count > 0)  
        {
            currentSplitData = walkState.current.splits[0];  
        }

        setTarget();  
        
        half = (MAXCOUNT - 1) / 2f;  
        // MAXCOUNT / 2 is integer division, 4, so k_value is -1/16; it curves the spawn line
        // further back toward the row's ends.
        float k_value = - (1.0f / Mathf.Pow((float)(MAXCOUNT / 2), 2));  
        resetGap();  

        // Soldiers left of centre spawn a quarter slot further left, and those right of centre a
        // quarter slot further right.
        float backGap = initXGap / 4f;  
        for (int i = 0; i < _soldierCount; i++)  
        {
            // Each pooled soldier starts behind the row (negative y) in proportion to its slot's
            // distance from the centre, then becomes a child of the row.
            GameObject soldier = PrefabObjectPool.GetObject(new Vector3(0, -Mathf.Abs(GetIndexBySoldierId(i + 1) - half) * initYGap, 0), Quaternion.identity);  
            soldier.transform.parent = transform;  
            float distance = Mathf.Abs(GetIndexBySoldierId(i + 1) - half);  
            float xOffset = 0;  
            if (GetIndexBySoldierId(i + 1) < half)  
            {
                xOffset = -backGap;  
            }
            else if (GetIndexBySoldierId(i + 1) > half)  
            {
                xOffset = backGap;  
            }

            int id = i + 1;
            soldier.transform.localRotation = Quaternion.identity;  
            soldier.renderer.enabled = false;  
            soldier.SetActive(true);  
            SoldierController sc = soldier.GetComponent<SoldierController>();  
            // Spawn position y = -d * initYGap * (d² / 16 + 1). The outer slot 0 has d = 3.5,
            // giving about -6.18 * initYGap; slot 3 has d = 0.5, giving about -0.51 * initYGap.
            sc.bornPos = new Vector3(xOffset, -distance * initYGap * (-k_value * distance * distance + 1), 0);  
                        
            sc.soldierInfo.id = id; 
            sc.soldierInfo.faction = _faction; 
            sc.soldierInfo.armyId = _armyId;  
            sc.soldierInfo.Level = _armyController.armyInfo.soldierLevel;  
            sc.soldierInfo.type = _armyController.armyInfo.soldierType;  
            sc.ResetSoldierLevel(_armyController.armyInfo.soldierLevel);  
            resetTargetPos(sc);  
            _soldierRowInfo.soldierDic.Add(id, soldier);  
        }

        RotateToTarget();
        SetSoldiersVisibleAndRotation();  
        ResetSoldierDirection();  
        // Obstacle checks begin after 0.1 s and repeat every 0.01 s until the row object is
        // destroyed.
        InvokeRepeating("ObstacleAvoidance", 0.1f, 0.01f);  
    }

    /// <summary>
    /// Turns soldier ids into slots alternating outward from the centre: ids 1 to 8 map to slots 3,
    /// 4, 2, 5, 1, 6, 0, 7, so odd ids fill the left and even ids the right.
    /// </summary>
    private int GetIndexBySoldierId(int soldierId) { 
        soldierId--;
        if (soldierId % 2 == 0) 
        { 
            return (MAXCOUNT - 2 - soldierId) / 2; 
        } 
        else 
        { 
            return (MAXCOUNT - 1 + soldierId) / 2; 
        } 
    }

    private void SetSoldiersVisibleAndRotation()
    {
        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic)
        {
            entry.Value.transform.rotation = Quaternion.Euler(0, 0, 0);  
            entry.Value.renderer.enabled = true;  
        }
    }

    private void ResetSoldierDirection()
    {
        FWDirection leftOrRight = FWDirection.Left;
        // A segment with equal x counts as moving right.
        if (_target.startPos.x <= _target.endPos.x) {
            leftOrRight = FWDirection.Right;
        }

        SoldierController scRightOrLeft = null ;

        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {
            scRightOrLeft = entry.Value.GetComponent<SoldierController>();
            scRightOrLeft.direction = leftOrRight ;
        }
        
    }

    /// <summary>
    /// Switches to walkState's current node, zeroes node and split progress, then re-aims the row
    /// and the soldiers' facing.
    /// </summary>
    private void setTarget()
    {
        _target = walkState.current;  
        walkState.currentNodeWalk = 0f;  
        walkState.split = 0;  

        if (_target != null)  
        {
            RotateToTarget();  
            ResetSoldierDirection();  
        }
    }

    private void RotateToTarget()
    {
        Vector3 d = _target.endPos - _target.startPos;  
        // Forward stays world +z and the segment direction becomes the row's up axis, which is why
        // "ahead" is local +y throughout the class.
        Quaternion r = Quaternion.LookRotation(new Vector3(0, 0, 1), d);  

        if (walkState.currentIndex == 0)  
        {
            // The first node snaps the rotation instantly; later nodes hand the rotation to the
            // smoothing in Update.
            transform.rotation = r;  
        }
        else  
        {
            targetQuaternion = r;
        }
    }

    /// <summary>
    /// Setting this value also starts the rotation easing that Update runs.
    /// </summary>
    public Quaternion targetQuaternion
    {
        set
        {
            _targetQuaternion = value;
            internalRotate = true;  
        }
    }

    private void arriving() 
    {
        _arriving = true;  
        SoldierController soldierController = null ;  
        Vector3 targetPos = Vector3.zero;
        float zOffset = groupWidth;
        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
            soldierController = entry.Value.GetComponent<SoldierController>();  
            targetPos = soldierController.gameObject.transform.localPosition;  
            // Soldiers bend onto a circular arc of radius groupWidth curving forward. With
            // groupWidth 80, x = 0 stays at 0 and x = 30 goes to 80 - √5500 ≈ 5.84.
            soldierController.targetPos = new Vector3(targetPos.x, zOffset - Mathf.Sqrt(zOffset * zOffset - targetPos.x * targetPos.x), targetPos.z);  
            soldierController.arrivingTime = 0.5f;  
        }
    }

    private void EnterTower()
    {
        // The remaining path length divided by the speed makes soldiers converge on the row origin
        // at the moment the row reaches the end of the path.
        float t = (walkState.distance - walkState.walked) / movePathSpeed;  
        SoldierController soldierController = null;  
        
        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
            soldierController = entry.Value.GetComponent<SoldierController>();  
            soldierController.targetPos = new Vector3(0, 0, 0);  
            soldierController.arrivingTime = t;  
        }
    }

    private void spliting(float len, float dis)
    {
        SoldierController soldierController = null ; 
        Vector3 targetPos = Vector3.zero;  
        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
            soldierController = entry.Value.GetComponent<SoldierController>();  
            targetPos = soldierController.transform.localPosition;  
            // Soldiers at or left of the split line move left by dis, and the rest move right,
            // opening a gap of 2 * dis.
            if (targetPos.x <= len)   
            { 
                targetPos.x -= dis;
            } else 
            { 
                targetPos.x += dis; 
            }  
            soldierController.targetPos = targetPos;  
            // The sideways move takes as long as walking dis along the path.
            soldierController.arrivingTime = dis / movePathSpeed; 
        }
    }

    private void endSpliting()
    {
        SoldierController soldierController = null ; 
        foreach (KeyValuePair<int, GameObject> entry in _soldierRowInfo.soldierDic) {  
            soldierController = entry.Value.GetComponent<SoldierController>();  
            resetTargetPos(soldierController);  
        }
    }

    private void resetTargetPos(SoldierController soldier)
    {
        // Home slot position, (slot - 3.5) * groupWidth / 8. Id 1 (slot 3) sits half a gap left of
        // centre.
        soldier.targetPos = new Vector3((GetIndexBySoldierId(soldier.soldierInfo.id) - half) * initXGap, 0, 0);  
    }

    private void resetTargetPos(SoldierController soldier, Vector3 pos)  
    {
        soldier.targetPos = pos;  
    }

    private void resetGap()  
    {
        // Spacing depends on groupWidth, so this must run after groupWidth is set and before any
        // soldier targets are computed.
        initXGap = groupWidth / (MAXCOUNT);  
    }

    //销毁节点自身  
    public void DestroySelf()
    {
        // Each soldier is told to destroy itself and is then returned to the pool, and the
        // dictionary is emptied before the row object itself is destroyed.
        if (_soldierRowInfo != null && _soldierRowInfo.soldierDic.Count > 0)  
        {
            GameObject soldierObj = null;
            SoldierController soldierController = null;
            foreach (KeyValuePair<int, GameObject> entry in soldierRowInfo.soldierDic) {  
                soldierObj = entry.Value;  
                soldierController = soldierObj.GetComponent<SoldierController>();  
                soldierController.DestroySelf();  
                PrefabObjectPool.PutObject(soldierObj);  
            }
            soldierRowInfo.soldierDic.Clear();  
        }
        Destroy(gameObject);  
    }

    //获取士兵信息  
    public GameObject GetSoldierObj(int soldierId)  
    {
        if (_soldierRowInfo.soldierDic != null && _soldierRowInfo.soldierDic.ContainsKey(soldierId))  
        {
            return _soldierRowInfo.soldierDic[soldierId];
        }

        return null;
    }

    //移除士兵信息  
    public void RemoveSoldier(int soldierId)  
    {
        if (_soldierRowInfo.soldierDic != null && _soldierRowInfo.soldierDic.ContainsKey(soldierId))  
        {
            RemoveSoldier(_soldierRowInfo.soldierDic[soldierId]);
        }
    }

    /// <summary>
    /// Only soldiers this row holds are handled. The soldier's entry is removed first, it goes back
    /// to the pool, and the row and army counts each drop by one.
    /// </summary>
    public void RemoveSoldier(GameObject soldierObj)  
    {
        if (_soldierRowInfo.soldierDic != null && _soldierRowInfo.soldierDic.ContainsValue(soldierObj))  
        {
            SoldierController controller  = soldierObj.GetComponent<SoldierController>();  
            soldierRowInfo.soldierDic.Remove(controller.soldierInfo.id);  
            controller.DestroySelf();  
            PrefabObjectPool.PutObject(soldierObj);  
            _soldierCount--;  
            _soldierCount = Mathf.Max(0, _soldierCount);  
            armyController.ChangeSoldierCount(-1);  
            // When the last soldier is gone, the army is asked to remove this row by its row info
            // id.
            if (_soldierRowInfo.soldierDic.Count <= 0)  
            {
                armyController.RemoveSoldierRow(soldierRowInfo.id);
            }
        }
    }

    public void ResetSoldierLevel(FWUISoldierLevel level)  
    {
        GameObject soldierObj = null;
        SoldierController controller = null;
        foreach (var item in soldierRowInfo.soldierDic)
        {
            soldierObj = item.Value;
            controller = soldierObj.GetComponent<SoldierController>();
            controller.ResetSoldierLevel(level);
        } 
    }

    /// <summary>
    /// Returns the value cached by Update, which can be stale while the army's occurringSpeed is
    /// set.
    /// </summary>
    public float GetTargetDistance()  
    {
        return _targetDistance;
    }

    //预期距离
    public float forecastDistance
    {
        // Update overwrites this value with movePathSpeed * 0.5 whenever occurringSpeed is off, so
        // values set from outside last only while it is on.
        get{ 
            return _forecastDistance;
        }
        set{ 
            _forecastDistance = value;
        }
    }

    //士兵数量  
    public int soldierCount
    {
        get{
            return _soldierCount;
        }
        set{
            _soldierCount = value;
        }
    }

    //派系  
    public FWUIFactionColor faction
    {
        get{
            return _faction;
        }
        set{
            _faction = value;
        }
    }

    //士兵兵阵信息  
    public FWUISoldierRow soldierRowInfo
    {
        get{
            return _soldierRowInfo;
        }
        set{
            _soldierRowInfo = value;
        }
    }

    //起点  
    public GameObject fromTower
    {
        get{ 
            return _fromTower;
        }
        set{ 
            _fromTower = value;
        }
    }

    //终点  
    public GameObject targetTower
    {
        get{
            return _targetTower;
        }
        set{
            _targetTower = value;
        }
    }

    //军队Controller  
    public ArmyController armyController
    {
        get{
            return _armyController;
        }   
        set {
            _armyController = value;
        }
    }

    //军队Id  
    public int armyId
    {
        get
        {
            return _armyId;
        }
        set{
            _armyId = value;
        }
    }
}
