/*
 * Drives a NavMesh monster that wanders between random patrol points and chases the player once it
 * has a clear line of sight. FixedUpdate refreshes the sight flag with two linecasts and, for each
 * zone the monster stands in, flags a camera index in GlobalVariables.needCameraUpdate. Update
 * reads the sight flag to retarget the agent, latch the chase state and set the agent's speed.
 * Both methods need a non-empty destinations array and assigned eye transforms.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Animatronic : MonoBehaviour
{
    public Transform [] destinations;
    public GlobalVariables globalVariables;
    public Transform player;
    public Transform rightEye;
    public Transform leftEye;

    private NavMeshAgent agent;
    private Transform tr;
    private Transform myDestination;
    public GameObject legL;
    public GameObject legR;

    private int destinationNumber;
    private int speed = 3;
    private bool isViewBlocked = true;
    /// <summary>
    /// Set true the first frame the view is clear and cleared only when the monster reaches its
    /// target, so the fast chase speed continues after sight is lost.
    /// </summary>
    private bool isPlayerFindByMonster;

    void Start()  {
        // Random.Range with int bounds excludes the upper bound, giving 0..Length-1. With an empty
        // array it yields 0, and the lookup below throws.
        destinationNumber = UnityEngine.Random.Range(0, destinations.Length);
        tr = GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        // A separate scene object serves as the moving target, so patrol transforms keep their
        // positions.
        myDestination = new GameObject("MonsterDestination").transform;
        myDestination.position = destinations[destinationNumber].position;
        agent.destination = myDestination.position;


    }

    void Update()  {
        if (!isViewBlocked)
        {
            // myDestination is the monster's own target, so the chase moves it and no patrol point.
            myDestination.position = player.position;
            agent.destination = myDestination.position;
        }
        if (isPlayerFindByMonster == false)
            isPlayerFindByMonster = !isViewBlocked;
        // The arrival test is an open 4 by 4 box on x and z around the target and ignores height.
        // For example, a target at (10, 0, 5) counts as reached anywhere with 8 < x < 12 and 3 < z
        // < 7.
        if (tr.position.x > myDestination.position.x - 2 && tr.position.x < myDestination.position.x + 2 && tr.position.z > myDestination.position.z - 2 && tr.position.z < myDestination.position.z + 2)
        {
            // When a chase reaches its target, the latch is cleared and a new patrol point is
            // chosen. If the view is still clear, the next Update latches it again and retargets
            // the player.
            if (isPlayerFindByMonster == true)
            {
                destinationNumber = UnityEngine.Random.Range(0, destinations.Length);
                myDestination.position = destinations[destinationNumber].position;
                isPlayerFindByMonster = false;
                agent.destination = myDestination.position;
            }
            else { 
            destinationNumber = UnityEngine.Random.Range(0, destinations.Length);
            if(destinationNumber == destinations.Length)
                destinationNumber = 0;
            myDestination.position = destinations[destinationNumber].position;
            agent.destination = myDestination.position;
            }            
        }
        // While the latch is set, speed 15 and angular speed 300 are rewritten every frame.
        // Otherwise the agent uses speed (3) and 180.
        if(isPlayerFindByMonster == true)
        {
            agent.speed = 15;
            agent.angularSpeed = 300;
        }
        else { 
        agent.speed = speed;
        agent.angularSpeed = 180;
        }
    }

    private void FixedUpdate() {
        // The third argument is the layer mask 9 (binary 1001, layers 0 and 3), not layer number
        // 9. The result is true when something blocks a ray.
        isViewBlocked = Physics.Linecast(new Vector3(tr.position.x, tr.position.y + 2, tr.position.z), new Vector3(rightEye.position.x, rightEye.position.y + 2, rightEye.position.z), 9) ||
            Physics.Linecast(new Vector3(tr.position.x, tr.position.y + 2, tr.position.z), new Vector3(leftEye.position.x, leftEye.position.y + 2, leftEye.position.z), 9);
        // Each test marks one camera index when the monster is inside an axis-aligned x/z box with
        // open bounds. The boxes overlap: at x 0, z 40 both index 0 (x -28..9, z 36..54) and index
        // 2 (x -11..11, z 19..45) are set. Flags are only raised here; Cameras clears them.
        if (tr.position.x > -28 && tr.position.x < 9 && tr.position.z > 36 && tr.position.z < 54)
            globalVariables.needCameraUpdate[0] = true;
        if (tr.position.x > -28 && tr.position.x < -9 && tr.position.z > 12 && tr.position.z < 37)
            globalVariables.needCameraUpdate[1] = true;
        if (tr.position.x > -11 && tr.position.x < 11 && tr.position.z > 19 && tr.position.z < 45)
            globalVariables.needCameraUpdate[2] = true;
        if (tr.position.x > 8.5f && tr.position.x < 28 && tr.position.z > 12 && tr.position.z < 47)
            globalVariables.needCameraUpdate[3] = true;
        if (tr.position.x > 12 && tr.position.x < 28 && tr.position.z > 28 && tr.position.z < 54)
            globalVariables.needCameraUpdate[4] = true;
    }
}
