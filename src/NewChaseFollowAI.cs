/*
 * Drives a chase car each frame toward a target by turning this object's transform and writing
 * speed, steer and aim values into the PoliceCarController on the same object. While a linecast to
 * the target is clear, or for a while after sight is lost, it aims at a point predicted from the
 * target's position and velocity, then at the last seen position. Otherwise it follows a route
 * over the shared array AllWayPoints.allWPStatic: it takes the nearest visible waypoints around
 * target and car and runs a recursive best-first search by XZ Manhattan distance. Search state is
 * kept on the waypoint objects themselves and is reset before each search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewChaseFollowAI : MonoBehaviour {

    /// <summary>
    /// Cached transform, used for every position and rotation change.
    /// </summary>
    Transform tr;
    Rigidbody rb;

    /// <summary>
    /// Controller on the same object; it receives target, targetSpeed, steer, heroCarNearBy and
    /// targetPointChase from this script.
    /// </summary>
    PoliceCarController vp;

    public Transform target;
    /// <summary>
    /// The target from the previous frame; when it differs, InitializeTarget refreshes the cached
    /// rigidbody and waypoint for a target swapped from outside.
    /// </summary>
    Transform targetPrev;
    /// <summary>
    /// Rigidbody on the target's root, used to lead the aim point by its velocity; when null, the
    /// raw target position is used.
    /// </summary>
    Rigidbody targetBody;

    /// <summary>
    /// World point the car currently steers toward: a predicted target point, the last seen
    /// position, or a waypoint position.
    /// </summary>
    Vector3 targetPoint;
    Vector3 lastTargetSeenPosition = new Vector3(0, 0, 0);
    bool targetVisible;
    bool nextTargetVisibleStatus = true;
    bool targetIsWaypoint;
    [Tooltip("Percentage of maximum speed to drive at")]
    [Range(0, 1)]
    public float speed = 1f;
    public float followDistance;
    bool close;
    VehicleWaypoint targetWaypoint;
    float initialSpeed;
    float prevSpeed;
    float brakeTime;
    [Tooltip("Time limit in seconds which the vehicle is stuck before attempting to reverse")]
    public float stopTimeReverse = 1f;
    [Tooltip("Duration in seconds the vehicle will reverse after getting stuck")]
    public float reverseAttemptTime = 1f;
    [Tooltip("How many times the vehicle will attempt reversing before resetting, -1 = no reset")]
    public int resetReverseCount = 1;
    [Tooltip("Seconds a vehicle will be rolled over before resetting, -1 = no reset")]
    public float rollResetTime = 3;

    /// <summary>
    /// The ten waypoints nearest the target, filled by getNearestPointList in ascending XZ
    /// distance; unfilled slots stay null.
    /// </summary>
    VehicleWaypoint[] nearestPointHPList = new VehicleWaypoint[10];

    /// <summary>
    /// The same kind of list as the one above, filled by getNearestPointList1 around this car.
    /// </summary>
    VehicleWaypoint[] nearestPointPPList = new VehicleWaypoint[10];
    /// <summary>
    /// Set after a waypoint is picked in the out-of-sight branch and cleared while the target is
    /// chased. While it is false, getNextTargetPoint first heads straight for a nearby visible
    /// waypoint without searching.
    /// </summary>
    bool targetSET = false;

    /// <summary>
    /// vp must be assigned before InitializeTarget runs, because that method writes vp.target.
    /// </summary>
    void Start () {

        tr = transform;
        rb = GetComponent<Rigidbody>();
        vp = GetComponent<PoliceCarController>();

        // Kept so speed can return to its Inspector value.
        initialSpeed = speed;

        // Starting at its own position means that if the target is not seen on the first frame,
        // the point is already within 5 units and a waypoint route is requested at once.
        targetPoint = transform.position;
        counterToCheckheroCarStatus = 0;
        InitializeTarget();
    }

    [Tooltip("Mask for which objects can block the view of the target")]
    public LayerMask viewBlockMask;
    Vector3 dirToTarget;
    float lookDot;
    float steerDot;
    float stoppedTime;
    float reverseTime;
    int reverseAttempts;
    float rolledOverTime;
    /// <summary>
    /// Keeps the car chasing the last seen position after sight is lost, until it is within 5 units
    /// or lastSeenCounter runs out.
    /// </summary>
    bool lastTargetSeen = false;
    /// <summary>
    /// Frames left to chase the remembered position; reset to 2400 on each sighting and reduced by
    /// one per frame while chasing it.
    /// </summary>
    int lastSeenCounter = 0;
    bool heroCarSeenStatus = false;
    /// <summary>
    /// The visibility linecasts run only when this is a multiple of ten; Start sets it to 0.
    /// </summary>
    int counterToCheckheroCarStatus = 0;

    void Update () {

        // A zero deltaTime, such as under a zero time scale, skips the whole frame.
        if (Time.deltaTime != 0)
        {
            if (target)
            {
                if (target != targetPrev)
                {
                    InitializeTarget();
                }
                targetPrev = target;

                targetIsWaypoint = false;


                // heroCarSeenStatus holds the latest linecast result between checks.
                if (counterToCheckheroCarStatus%10 == 0)
                {
                    targetVisible = !Physics.Linecast(tr.position, target.position, viewBlockMask);
                    heroCarSeenStatus = targetVisible;
                }
                
                // Full speed is the default for the frame; the steps below may halve it or set it
                // to zero.
                if (!vp.STOP_ACCELERATION && !vp.heroCarNearBy)
                    vp.targetSpeed = vp.maxSpeed;

                // The chase branch runs while the target is seen or still remembered; the else
                // branch follows waypoints.
                if (heroCarSeenStatus || targetIsWaypoint || (!heroCarSeenStatus && lastTargetSeen))
                {
                    // Cases 0 and 1 lean 0.1 units to the target's right or left, cases 2 and 3
                    // add no side offset, and any other value leads by half a second of velocity.
                    // Example for case 2: a target at (0,0,0) facing +z and moving 10 units/s
                    // along z gives (0,0,1) + (0,0,10) = (0,0,11).
                    switch (vp.hitPosition)
                    {
                        case 0:
                            // Aims slightly to one side of the target, one unit ahead, plus one
                            // second of its velocity; hitPosition picks the side.
                            targetPoint = (targetBody) ? (target.position + (target.right.normalized) * 0.1f) + target.forward.normalized * 1f + targetBody.velocity * 1f : target.position;
                            break;

                        case 1:
                            targetPoint = (targetBody) ? (target.position - (target.right.normalized) * 0.1f) + target.forward.normalized * 1f + targetBody.velocity * 1f : target.position;
                            break;

                        case 2:

                            targetPoint = (targetBody) ? target.position + target.forward.normalized * 1f + targetBody.velocity * 1f : target.position;
                            break;
                        case 3:
                            targetPoint = (targetBody) ? target.position + target.forward.normalized * 1f + targetBody.velocity * 1f : target.position;
                            break;
                        default:
                            targetPoint = (targetBody) ? target.position + targetBody.velocity * 0.5f : target.position;
                            break;
                    }

                    // Cleared so that when sight is lost later, getNextTargetPoint first tries the
                    // nearest visible waypoint.
                    targetSET = false;

                    // Remembered, unseen target: the aim point is replaced by the last seen
                    // position. Example: car at (3,0,1) and point at origin gives 3 + 1 = 4 < 5,
                    // so the memory is dropped.
                    if(!heroCarSeenStatus && lastTargetSeen)
                    {
                        targetPoint = lastTargetSeenPosition;
                        lastSeenCounter--;
                        if((Mathf.Abs(tr.position.x - targetPoint.x) + Mathf.Abs(tr.position.z - targetPoint.z)) < 5 || lastSeenCounter <= 0)
                        {
                            lastTargetSeen = false;
                        }
                    }

                    if (heroCarSeenStatus)
                    {
                        lastTargetSeenPosition = target.position;
                        lastTargetSeen = true;
                        lastSeenCounter = 100 * 24;
                    }

                    if (!vp.STOP_ACCELERATION)
                    {
                        if (vp.startCounter <= 0)
                        {
                            // Flattening y keeps the car level. The slerp rate scales with
                            // currentSpeed/maxSpeed, so a car at half speed turns at deltaTime*2.5
                            // and a stopped car does not turn.
                            dirToTarget = targetPoint - transform.position;
                            dirToTarget.y = 0;
                            tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(dirToTarget.normalized * Time.deltaTime, GlobalControl.worldUpDir), Time.deltaTime * 5 * (vp.currentSpeed / vp.maxSpeed));
                            // A |dot| below 0.9 means the heading is off by more than about 26
                            // degrees, so speed is halved. The absolute value makes a reversed
                            // heading count as aligned.
                            if (Mathf.Abs(Vector3.Dot(dirToTarget.normalized, tr.forward)) < 0.9f && !vp.heroCarNearBy)
                            {
                                vp.targetSpeed = vp.maxSpeed / 2;
                            }
                        }
                    }

                    float targetBodySpeed = (targetBody) ? targetBody.velocity.magnitude : 0;
                    // Squared-distance threshold of 50*speed + 600, checked against both the aim
                    // point and the target. Example: a target moving at 20 units/s gives
                    // 1000*20/20 + 600 = 1600, which is about 40 units.
                    if ((tr.position - targetPoint).sqrMagnitude < ((1000 * (targetBodySpeed) / 20 + 600) ) || ((tr.position - target.position).sqrMagnitude < (((1000 * (targetBodySpeed)) / 20 + 600))))
                    {
                        float sqrDistanceToTarget = (tr.position - target.position).sqrMagnitude;

                        // A dot above 0.95 means this car lies within about 18 degrees of straight
                        // ahead of the target. It then stops and sets heroCarNearBy, which
                        // suppresses the full-speed default and the halving above.
                        if (Vector3.Dot(target.root.forward, (tr.position - target.position).normalized) > 0.95f)
                        {
                            vp.targetSpeed = 0;
                            vp.heroCarNearBy = true;
                        }
                        else
                        {
                            vp.heroCarNearBy = false;
                        }

                        prevDistance = sqrDistanceToTarget;
                    }
                    else
                    {
                        vp.heroCarNearBy = false;
                    }
                        
                }
                else
                {
                    vp.heroCarNearBy = false;
                    // Reaching the current waypoint, within 5 units by XZ Manhattan distance,
                    // triggers a new route step.
                    if((Mathf.Abs(tr.position.x - targetPoint.x) + Mathf.Abs(tr.position.z - targetPoint.z)) < 5)
                    {
                        getNextTargetPoint();
                        targetSET = true;
                        nextTargetVisibleStatus = true;
                    }else   
                    {
                        if (counterToCheckheroCarStatus % 10 == 0)
                        {
                            // If the current waypoint is blocked from view, the next lines replace
                            // it.
                            nextTargetVisibleStatus = !Physics.Linecast(tr.position, targetPoint, viewBlockMask);
                        }
                        if(!nextTargetVisibleStatus)
                        {
                            getNextTargetPoint();
                            targetSET = true;
                            nextTargetVisibleStatus = true;
                        }
                    }

                    if (!vp.STOP_ACCELERATION)
                    {
                        if (vp.startCounter <= 0)
                        {
                            Vector3 targetPointDir = targetPoint - transform.position;
                            targetPointDir.y = 0;
                            // The extra 0.01 lets a stopped car still turn slowly: at zero speed
                            // the rate is deltaTime*0.05.
                            tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(targetPointDir.normalized * Time.deltaTime, GlobalControl.worldUpDir), Time.deltaTime * 5 * (vp.currentSpeed / vp.maxSpeed + 0.01f));

                            if (Mathf.Abs(Vector3.Dot(targetPointDir.normalized, tr.forward)) < 0.9f)
                            {
                                vp.targetSpeed = vp.maxSpeed / 2;
                            }
                        }
                    }
                }


                // Published so the collision handlers can choose a turn direction relative to the
                // aim point.
                vp.targetPointChase = targetPoint;
                // While acceleration is stopped, startCounter is held at 20. Afterwards it drops
                // by one per frame to 0, and rotation waits for 0, so steering resumes 20 frames
                // after a stop ends.
                if (vp.STOP_ACCELERATION)
                {
                    vp.startCounter = 20;
                    if (vp.startCounter > 20)
                    {
                        vp.startCounter = 20;
                    }
                }
                else
                {
                    vp.startCounter--;
                    if (vp.startCounter < 0)
                    {
                        vp.startCounter = 0;
                    }
                }




                // if target is a waypoint, pass waypoint when close enough
                if (targetIsWaypoint)
                {
                    // Stays false because Update resets it earlier, so this waypoint
                    // pass never runs.
                    if ((tr.position - target.position).sqrMagnitude <= targetWaypoint.radius * targetWaypoint.radius)
                    {
                        target = targetWaypoint.nextPoint.transform;
                        targetWaypoint = targetWaypoint.nextPoint;

                        prevSpeed = speed;
                        speed = Mathf.Clamp01(targetWaypoint.speed * initialSpeed);
                        // The ratio of old to new speed; a ratio of 1 or less means no braking.
                        // Example: 1 to 0.5 gives 2.
                        brakeTime = prevSpeed/speed;
                        if (brakeTime <= 1)
                        {
                            brakeTime = 0;
                        }
                    }
                }
                else // if target is not waypoint revert to initial speed
                {
                    speed = initialSpeed;
                }

                // The exponent passed is 1 when the target is more than about 4.47 units away
                // (squared distance above 20) and 2 when closer. Absolute value times Mathf.Sign
                // keeps the sign of steerDot.
                vp.steer = Mathf.Abs(F.PowNatural(steerDot, (((tr.position - target.position).sqrMagnitude) > 20 ? 1 : 2))) * Mathf.Sign(steerDot);
            }
        }
    }



    /// <summary>
    /// Clears the stuck and reverse counters, then waits one physics step.
    /// </summary>
    IEnumerator ReverseReset()
    {
        reverseAttempts = 0;
        reverseTime = 0;
        stoppedTime = 0;
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// After one physics step, keeps only the yaw, lifts the car one unit and zeroes its
    /// velocities, so it drops back upright.
    /// </summary>
    IEnumerator ResetRotation()
    {
        yield return new WaitForFixedUpdate();

        // drop, reset rotation
        tr.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        tr.Translate(Vector3.up, Space.World);
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Caches the target root's rigidbody and the target's waypoint component and mirrors the
    /// target into vp. A null target changes nothing, so the old caches stay.
    /// </summary>
    public void InitializeTarget()
    {
        if (target)
        {
            targetBody = target.root.GetComponent<Rigidbody>();
            targetWaypoint = target.GetComponent<VehicleWaypoint>();

            vp.target = target;
            if (targetWaypoint)
            {
                prevSpeed = targetWaypoint.speed;
            }
        }
    }

    private int justLiketat = 0;
    private float prevDistance = 0;

    /// <summary>
    /// Picks the first of the ten waypoints nearest the target that has a clear line from the
    /// target, falling back to the nearest one; it does the same around the car. It expects
    /// allWPStatic to hold at least one waypoint.
    /// </summary>
    public void getNextTargetPoint()
    {
        getNearestPointList(target.position);

        VehicleWaypoint hPoint = nearestPointHPList.Length > 0 ? nearestPointHPList[0] : null;
        for (int j = 0; j < nearestPointHPList.Length; j++)
        {
            if (nearestPointHPList[j] && !Physics.Linecast(target.position, nearestPointHPList[j].transform.position, viewBlockMask))
            {
                hPoint = nearestPointHPList[j];
                break;
            }
        }


        getNearestPointList1(tr.position);

        VehicleWaypoint pPoint = nearestPointPPList.Length > 0 ? nearestPointPPList[0] : null;
        for (int j = 0; j < nearestPointHPList.Length; j++)
        {
            if (nearestPointPPList[j] && !Physics.Linecast(tr.position, nearestPointPPList[j].transform.position, viewBlockMask))
            {
                pPoint = nearestPointPPList[j];
                break;
            }
        }

        // While targetSET is false and the car-side waypoint is over 5 units away, it becomes the
        // aim point directly and no search runs.
        if (!targetSET)
        {
            if ((Mathf.Abs(tr.position.x - pPoint.transform.position.x) + Mathf.Abs(tr.position.z - pPoint.transform.position.z)) > 5)
            {
                targetPoint = pPoint.transform.position;
                return;
            }
        }

        // Search fields persist on the shared waypoint objects, so every waypoint is reset before
        // a new search.
        for(int i = 0;i < AllWayPoints.allWPStatic.Length;i++)
        {
            AllWayPoints.allWPStatic[i].gCost = -1;
            AllWayPoints.allWPStatic[i].hCost = -1;
            AllWayPoints.allWPStatic[i].sorted = false;
        }
        // The goal gets hCost 0, which ends the recursion in getSHortestPath.
        hPoint.hCost = 0;
        pPoint.gCost = 0;

        for (int j = 0; j < AllWayPoints.allWPStatic.Length; j++)
        {
            // Any other waypoint sharing the goal's x and z also gets hCost 0, and would end the
            // search too. Example: a waypoint at (10,0,5) and a goal at (2,0,1) give 8 + 4 = 12.
            AllWayPoints.allWPStatic[j].hCost = hCost(AllWayPoints.allWPStatic[j], hPoint);
            AllWayPoints.allWPStatic[j].parentPoint = null;
        }

        // The search returns the best neighbour of the car-side waypoint, which is the first step
        // of the route; it returns pPoint itself when pPoint is the goal or a dead end.
        targetPoint = getSHortestPath(pPoint,pPoint).transform.position;
    }

    /// <summary>
    /// Marks a as visited and gives each neighbour a's gCost plus the edge length, taking
    /// parenthood when the neighbour is new or the path via a is cheaper. It then picks the child
    /// with the lowest gCost+hCost. Recursing into a child replaces its hCost with its cost to the
    /// goal, so selection repeats until the minimum stops changing.
    /// </summary>
    public VehicleWaypoint getSHortestPath(VehicleWaypoint a,VehicleWaypoint parent)
    {
        a.sorted = true;
        if (a.hCost == 0)
        {
            return a;
        }

        // A null entry ends the neighbour list.
        for(int i = 0;i < a.surroundingPoints.Length;i++)
        {
            if(a.surroundingPoints[i] == null)
            {
                break;
            }
            if(a.surroundingPoints[i].parentPoint == null && !a.surroundingPoints[i].sorted)
            {
                a.surroundingPoints[i].gCost = a.gCost + hCost(a,a.surroundingPoints[i]);
                a.surroundingPoints[i].parentPoint = a;
            }
            else if(a.parentPoint != a.surroundingPoints[i] && a.surroundingPoints[i].gCost > (a.gCost + hCost(a, a.surroundingPoints[i])))
            {
                a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);
                a.surroundingPoints[i].parentPoint = a;
            }            
        }

        VehicleWaypoint minLoop = null;
        VehicleWaypoint minOne = null;
        do
        {
            for (int i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                {
                    break;
                }
                if (a != a.surroundingPoints[i].parentPoint)
                {
                    continue;
                }
                if (minLoop == null)
                {
                    minLoop = a.surroundingPoints[i];
                    minOne = a.surroundingPoints[i];
                }
                if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < minLoop.gCost + minLoop.hCost)
                {
                    minLoop = a.surroundingPoints[i];
                }
            }


            // With no child, a is marked as a dead end with hCost 9999999, which makes its own
            // parent rank it last.
            if (minLoop == null)
            {
                a.hCost = 9999999f;
                return a;
            }

            if (!minLoop.sorted)
            {
                getSHortestPath(minLoop, a);
            }

            minOne = minLoop;

            for (int i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                {
                    break;
                }
                if (a != a.surroundingPoints[i].parentPoint)
                {
                    continue;
                }
                if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < minOne.gCost + minOne.hCost)
                {
                    minOne = a.surroundingPoints[i];
                }
            }

        } while (minLoop != minOne);

        // a's hCost becomes the remaining distance through its best child, so callers higher up
        // compare path costs rather than straight-line estimates.
        a.hCost = hCost(a, minOne) + minOne.hCost;

        return minOne;
    }

    public static float hCost(VehicleWaypoint a,VehicleWaypoint b)
    {
        // XZ Manhattan distance that ignores height. Example: (0,0,0) to (3,5,-4) gives 3 + 4 = 7.
        return Mathf.Abs(a.transform.position.x - b.transform.position.x) + Mathf.Abs(a.transform.position.z - b.transform.position.z);

    }

    /// <summary>
    /// Linear scan that keeps the first waypoint with the smallest XZ distance, so ties go to the
    /// earlier index; an empty array returns null.
    /// </summary>
    public VehicleWaypoint getNearestPoint(Vector3 position)
    {
        float minValue = -1;
        VehicleWaypoint returnObject = null;
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            if(i == 0)
            {
                returnObject = AllWayPoints.allWPStatic[i];
                minValue =  Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }else if(minValue > (Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z)))
            {
                        returnObject = AllWayPoints.allWPStatic[i];
                        minValue = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
        }
        return returnObject;
    }

    /// <summary>
    /// Keeps the ten smallest distances in ascending order, starting from sentinels of 9999999. A
    /// new entry goes into the first slot whose value exceeds it, and later entries shift down
    /// while the last drops off. Example: inserting 5 into [2,5,9,…] picks index 2, after the
    /// existing 5.
    /// </summary>
    public void getNearestPointList(Vector3 position)
    {
        float[] minValue = {
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f
        };
        int totalCount = 10;
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            float calculatedValue = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            if (minValue[totalCount - 1] > calculatedValue)
            {
                int insertIndex = totalCount - 1;
                for (int j = totalCount - 2; j >= 0; j--)
                {
                    if (minValue[j] > calculatedValue)
                    {
                        insertIndex = j;
                    }
                }
                for (int j = totalCount - 1; j > insertIndex; j--)
                {
                    nearestPointHPList[j] = nearestPointHPList[j - 1];
                    minValue[j] = minValue[j - 1];
                }
                nearestPointHPList[insertIndex] = AllWayPoints.allWPStatic[i];
                minValue[insertIndex] = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
        }
    }

    /// <summary>
    /// Same insertion as getNearestPointList, but it fills the car-side list.
    /// </summary>
    public void getNearestPointList1(Vector3 position)
    {
        float[] minValue = {
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f,
            9999999f
        };
        int totalCount = 10;
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            float calculatedValue = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            if (minValue[totalCount - 1] > calculatedValue)
            {
                int insertIndex = totalCount - 1;
                for (int j = totalCount - 2; j >= 0; j--)
                {
                    if (minValue[j] > calculatedValue)
                    {
                        insertIndex = j;
                    }
                }
                for (int j = totalCount - 1; j > insertIndex; j--)
                {
                    nearestPointPPList[j] = nearestPointPPList[j - 1];
                    minValue[j] = minValue[j - 1];
                }
                nearestPointPPList[insertIndex] = AllWayPoints.allWPStatic[i];
                minValue[insertIndex] = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
        }
    }
}
