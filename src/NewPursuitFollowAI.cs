/*
 * Steers a pursuit car along a graph of VehicleWaypoint nodes by handing the current waypoint's
 * position to the car controller as its chase point. Each running frame it moves on to
 * target.nextPoint once the car is within 8 units, and a null next point stops the car. When the
 * controller has a checkpoint trigger, the first target comes from
 * RoutesDetails.destinationWayPoint. In that mode a reset request from the controller runs
 * ResetCar, which hops three random neighbours, moves the car, restores health and pays a reward.
 * getNextTargetPoint runs a recursive best-first search over AllWayPoints.allWPStatic, storing
 * costs and parent/child links on the shared waypoint objects themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewPursuitFollowAI : MonoBehaviour
{
    Transform tr;
    Rigidbody rb;
    pursuitCarController vp;
    public VehicleWaypoint target;
    VehicleWaypoint targetPrev;
    /// <summary>
    /// The two waypoints ResetCar most recently left; each neighbour pick skips both, so a reset
    /// does not step straight back.
    /// </summary>
    VehicleWaypoint endlessTargetPrev1;
    VehicleWaypoint endlessTargetPrev2;
    Rigidbody targetBody;
    public VehicleWaypoint targetPoint;
    bool targetVisible;
    bool targetIsWaypoint;
    VehicleWaypoint targetWaypoint;
    public pursuitSetOfWayPoints[] targetsWayPointPath;
    /// <summary>
    /// Defaults to 0, so Start chooses from the first path set.
    /// </summary>
    int targetWaypointReachedIndex;
    public float followDistance;

    /// <summary>
    /// Static, so it is shared by every instance; each Start sets it back to 0, and ResetCar
    /// increments it before using it as the reward multiplier.
    /// </summary>
    public static int noOfPursuitCarDestroyed;

    bool close;
    float initialSpeed;
    float prevSpeed;
    float brakeTime;

    bool targetSET = false;

    [Tooltip("Percentage of maximum speed to drive at")]
    [Range(0f, 1f)]
    public float speed = 1f;
    [Tooltip("Time limit in seconds which the vehicle is stuck before attempting to reverse")]
    public float stopTimeReverse = 1f;
    [Tooltip("Duration in seconds the vehicle will reverse after getting stuck")]
    public float reverseAttemptTime = 1f;
    [Tooltip("How many times the vehicle will attempt reversing before resetting, -1 = no reset")]
    public int resetReverseCount = 1;
    [Tooltip("Seconds a vehicle will be rolled over before resetting, -1 = no reset")]
    public float rollResetTime = 3f;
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
    /// Never read or written.
    /// </summary>
    int justLiketat=0;

    /// <summary>
    /// Caches components, resets the shared destroy counter and reads the waypoint speed. Without a
    /// checkpoint trigger it replaces target with a random option from the current path set.
    /// </summary>
    void Start()
    {
        tr = transform;
        rb = GetComponent<Rigidbody>();
        vp = GetComponent<pursuitCarController>();
        initialSpeed = speed;
        noOfPursuitCarDestroyed = 0;
        InitializeTarget();
        if (vp.ckPtTriggerPursuit == null)
        {
            // Bounds check: with index 0 this needs at least one path set.
            if (targetsWayPointPath.Length >= targetWaypointReachedIndex + 1)
            {
                if (targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length > 0)
                {
                    // The int overload of Random.Range excludes its upper bound, so any option may
                    // be picked.
                    target = targetsWayPointPath[targetWaypointReachedIndex].pointOptions[Random.Range(0, targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length)];
                }
            }
        }
    }

    void Update()
    {
        // A paused game (timeScale 0) skips all steering and reset handling.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (Game.gameState != GameState.Running)
        {
            return;
        }

        if (vp.ckPtTriggerPursuit != null)
        {
            if (target == null)
            {
                target = RoutesDetails.destinationWayPoint;
                // Both history entries start as the same waypoint, so the first reset only has to
                // avoid that one.
                endlessTargetPrev2 = target;
                endlessTargetPrev1 = target;
                targetPoint = target;
            }
            if (vp.resetCar)
            {
                ResetCar();
                // Cleared right after ResetCar so one request causes exactly one reset.
                vp.resetCar = false;
            }
        }

        // In checkpoint mode a null target was just refilled above; otherwise the car stays at
        // whatever speed was last set, which is 0 after the route ends.
        if (target == null)
        {
            return;
        }

        // Squared distance avoids a square root. Height is included, e.g. offsets 6, 0, 3 give
        // 36+9=45, which is under 64, so the car advances.
        float sqrDist = (target.transform.position - tr.position).sqrMagnitude;
        vp.targetPointChase = target.transform.position;
        vp.targetSpeed = 120;

        // The 8-unit radius means the car never has to hit a waypoint exactly before moving on.
        if (sqrDist < 8 * 8)
        {

            target = target.nextPoint;

            if (target == null)
            {
                vp.targetSpeed = 0;
                return;
            }
        }
    }
    IEnumerator ReverseReset()
    {
        reverseAttempts = 0;
        reverseTime = 0f;
        stoppedTime = 0f;
        yield return new WaitForFixedUpdate();
        if ((Mathf.Abs(transform.position.x - targetPoint.transform.position.x) + Mathf.Abs(tr.position.z - targetPoint.transform.position.z)) > 50)
        {
        }
    }
    /// <summary>
    /// Waits one physics step, keeps only the yaw, lifts the car 1 unit and zeroes both velocities,
    /// so it lands upright instead of tumbling.
    /// </summary>
    IEnumerator ResetRotation()
    {
        yield return new WaitForFixedUpdate();
        tr.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
        tr.Translate(Vector3.up, Space.World);
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Looks up the VehicleWaypoint on the target's object and copies its speed into prevSpeed; a
    /// null target leaves everything unchanged.
    /// </summary>
    public void InitializeTarget()
    {
        if (target)
        {
            targetWaypoint = target.GetComponent<VehicleWaypoint>();
            if (targetWaypoint)
            {
                prevSpeed = targetWaypoint.speed;
            }
        }
    }

    /// <summary>
    /// The search goes from the waypoint nearest the car to the current target, and the result
    /// becomes targetPoint.
    /// </summary>
    public void getNextTargetPoint()
    {
        VehicleWaypoint mDestination = target;
        VehicleWaypoint mSource = getNearestPoint(tr.position);

        int i;
        for (i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            // Clears the per-waypoint search state, because it lives on shared objects and would
            // otherwise leak between searches.
            AllWayPoints.allWPStatic[i].gCost = -1;
            AllWayPoints.allWPStatic[i].hCost = -1;
            AllWayPoints.allWPStatic[i].sorted = false;
        }

        mDestination.hCost = 0;
        mSource.gCost = 0;

        for (i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            // Manhattan distance to the destination is the heuristic. The destination gets 0,
            // which is the goal test, and so does any waypoint at the same x and z.
            AllWayPoints.allWPStatic[i].hCost = hCost(AllWayPoints.allWPStatic[i], mDestination);
            AllWayPoints.allWPStatic[i].parentPoint = null;
            AllWayPoints.allWPStatic[i].childPoint = null;
        }

        // Returns the chosen first step from the source, or the source itself if it is already the
        // goal or has no usable neighbour.
        VehicleWaypoint nextPoint=getSHortestPath(mSource, mSource);

        targetPoint = nextPoint;
    }

    /// <summary>
    /// Marks a visited and relaxes its neighbours. Unvisited, unclaimed ones take gCost through a
    /// and a as parent; others are re-parented if a offers a cheaper gCost. It then explores the
    /// child with the least g+h and rewrites a.hCost as the cost to the goal through that child.
    /// The parent parameter is not read.
    /// </summary>
    public VehicleWaypoint getSHortestPath(VehicleWaypoint a, VehicleWaypoint parent)
    {
        a.sorted = true;
        if(a.hCost == 0)
        {

            return a;
        }

        int i=0;
        for (i = 0; i < a.surroundingPoints.Length; i++)
        {
            // A null entry ends the neighbour list; any entries after it are ignored.
            if (a.surroundingPoints[i] == null)
                break;
            if ((a.surroundingPoints[i].parentPoint == null) && (a.surroundingPoints[i].sorted == false))
            {
                a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);
                a.surroundingPoints[i].parentPoint = a;
            }
            else if ((a.parentPoint != a.surroundingPoints[i]) && (a.surroundingPoints[i].gCost > (a.gCost + hCost(a, a.surroundingPoints[i]))))
            {
                a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);
                a.surroundingPoints[i].parentPoint = a;
            }

        }
        VehicleWaypoint min1, min2;
        min1 = null;
        min2 = null;
        do
        {
            for (i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                    break;
                // Only neighbours whose parent is a are candidates, so a node claimed by another
                // branch is skipped.
                if (a != a.surroundingPoints[i].parentPoint)
                    continue;
                if (min1 == null)
                {
                    min1 = a.surroundingPoints[i];
                    min2 = a.surroundingPoints[i];
                }
                if ((a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost) < (min1.gCost + min1.hCost))
                {
                    min1 = a.surroundingPoints[i];
                }
            }

            // A dead end gets a huge hCost so its parent's rescan steers away from it; a itself is
            // returned.
            if (min1 == null)
            {
                a.hCost = 9999999f;
                return a;
            }
            // The recursive call rewrites min1.hCost, which can make a sibling cheaper. The rescan
            // below then picks the new minimum. The loop repeats until the best child is stable,
            // e.g. B at 30 turns out a dead end and C at 37 wins.
            if (!min1.sorted)
                getSHortestPath(min1, a);

            min2 = min1;
            for (i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                    break;
                if (a != a.surroundingPoints[i].parentPoint)
                    continue;
                if ((a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost) < (min2.gCost + min2.hCost))
                {
                    min2 = a.surroundingPoints[i];
                }
            }

        } while (min1 != min2);

        // a's estimate becomes the edge cost plus the child's estimate, e.g. 10 + 20 = 30, and
        // childPoint records the chosen route.
        a.hCost = hCost(a, min2) + min2.hCost;

        a.childPoint = min2;
        return min2;
    }


    /// <summary>
    /// Manhattan distance in the x-z plane, ignoring height. For example, (0,0) to (3,4) gives 7.
    /// It serves as both the heuristic and the edge cost.
    /// </summary>
    public static float hCost(VehicleWaypoint a, VehicleWaypoint b)
    {
        return (Mathf.Abs(a.transform.position.x - b.transform.position.x) + Mathf.Abs(a.transform.position.z - b.transform.position.z));
    }

    /// <summary>
    /// A linear scan where ties keep the earlier waypoint; an empty list returns null.
    /// </summary>
    public VehicleWaypoint getNearestPoint(Vector3 position)
    {
        float minDis = 0;
        VehicleWaypoint point = null;

        for (int a = 0; a < AllWayPoints.allWPStatic.Length; a++)
        {
            if (a == 0)
            {
                point = AllWayPoints.allWPStatic[a];
                minDis = Mathf.Abs(position.x - AllWayPoints.allWPStatic[a].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[a].transform.position.z);
            }
            else if (minDis > (Mathf.Abs(position.x - AllWayPoints.allWPStatic[a].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[a].transform.position.z)))
            {
                point = AllWayPoints.allWPStatic[a];
                minDis = Mathf.Abs(position.x - AllWayPoints.allWPStatic[a].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[a].transform.position.z);
            }
        }
        return point;
    }

    /// <summary>
    /// Keeps the 10 nearest waypoints sorted by Manhattan distance. With fewer than 10 waypoints
    /// the trailing slots stay null.
    /// </summary>
    public VehicleWaypoint[] getNearestPointList(Vector3 position)
    {
        float[] disList = new float[10] { 9999999f, 9999999f, 9999999f, 9999999f, 9999999f,
                                            9999999f, 9999999f, 9999999f, 9999999f, 9999999f};
        int noOfNearestPoints = 10;
        VehicleWaypoint[] point = new VehicleWaypoint[noOfNearestPoints];

        for (int a = 0; a < AllWayPoints.allWPStatic.Length; a++)
        {
            float currentDist = Mathf.Abs(position.x - AllWayPoints.allWPStatic[a].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[a].transform.position.z);
            // A quick reject when the point is no closer than the current tenth entry.
            if (disList[noOfNearestPoints - 1] > currentDist)
            {
                int gotPosIndex = noOfNearestPoints - 1;
                // Finds the lowest slot whose distance exceeds the new one, so equal distances go
                // after existing entries. For example, [2,5,9] with 4 gives slot 1.
                for (int i = noOfNearestPoints - 2; i >= 0; i--)
                {
                    if (disList[i] > currentDist)
                    {
                        gotPosIndex = i;
                    }
                }
                // Shifts entries right to make room, dropping the farthest one.
                for (int i = noOfNearestPoints - 1; i > gotPosIndex; i--)
                {
                    point[i] = point[i - 1];
                    disList[i] = disList[i - 1];
                }

                point[gotPosIndex] = AllWayPoints.allWPStatic[a];
                disList[gotPosIndex] = Mathf.Abs(position.x - AllWayPoints.allWPStatic[a].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[a].transform.position.z);

            }
        }
        return point;
    }

    /// <summary>
    /// Takes three hops from target, each to a random neighbour that is not null and not one of the
    /// two most recent waypoints. If the random pick fails, it falls back to the first acceptable
    /// neighbour, or to element 0 if none is acceptable. The car is placed on the second hop and
    /// drives toward the third.
    /// </summary>
    private void ResetCar()
    {
        noOfPursuitCarDestroyed++;
        int rndInt = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[rndInt];
        }
        else
        {
            rndInt = 0;
            for (; rndInt < target.surroundingPoints.Length; rndInt++)
            {
                if (rndInt == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }

                if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[rndInt];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;


        // Second hop; its waypoint is where the car is placed.
        rndInt = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[rndInt];
        }
        else
        {
            rndInt = 0;
            for (; rndInt < target.surroundingPoints.Length; rndInt++)
            {
                if (rndInt == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }

                if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[rndInt];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;


        transform.position = target.transform.position;


        // Third hop; its waypoint becomes the next target to drive toward.
        rndInt = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[rndInt];
        }
        else
        {
            rndInt = 0;
            for (; rndInt < target.surroundingPoints.Length; rndInt++)
            {
                if (rndInt == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }

                if (target.surroundingPoints[rndInt] && target.surroundingPoints[rndInt] != endlessTargetPrev1 && target.surroundingPoints[rndInt] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[rndInt];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;

        // Restores the controller's driving state after the explosion and syncs the health bar to
        // the new value.
        vp.healthPursuitCar = 2;
        vp.hitCounter = 0;
        vp.STOP_ACCELERATION = false;
        vp.carExploded = false;
        GameTimer.instance.AddExtraTimePursuit();
        vp.healthSlider.value = vp.CurrentHealthRatio;
        // The counter was incremented at the top, so the first reset pays 1× the rounded time and
        // the third reset at 42.6 s pays 3×43=129.
        int reward = noOfPursuitCarDestroyed * (Mathf.RoundToInt(GameTimer.instance.currentTime));
        ScoreVelrinorManager.instance.AddCheckpointMoney(reward);
    }

}
