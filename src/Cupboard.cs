/*
 * Lets the player click a cupboard to get inside and click again to step out, using coroutines
 * that swing two doors around side hinges and move the player. OnMouseUpAsButton toggles
 * playerInCupboard and starts DoorsOpen or DoorsClose, while isEnded blocks further clicks until
 * the running coroutine finishes. Each coroutine locks movement and rotation through
 * GlobalVariables and writes Player.rotX directly, which Player applies even while rotation is
 * locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cupboard : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public bool playerInCupboard;
    public bool checkingForClick;
    public bool isEnded;
    public Transform door1;
    public Transform door2;
    public Transform cupboard;
    public Transform player;
    private Vector3 pointDoor1;
    private Vector3 pointDoor2;
    private void Start()
    {
        isEnded = true;
        // The hinge points sit 0.55 units to each side of the doors, in world space as RotateAround
        // takes them.
        pointDoor1 = new Vector3(door1.position.x + 0.55f, door1.position.y, door1.position.z);
        pointDoor2 = new Vector3(door2.position.x - 0.55f, door2.position.y, door2.position.z);
    }
    private void Update()
    {
        // Player.OnTriggerStay sets this while the player stays inside the CupboardTrigger child,
        // and it is cleared here every frame.
        checkingForClick = false;
    }

    void OnMouseUpAsButton()
    {
        if (Input.GetMouseButtonUp(0) && isEnded == true)
        {
            playerInCupboard = !playerInCupboard;
            if (playerInCupboard)
            {
                StartCoroutine(DoorsOpen());
            }
            else
            {
                StartCoroutine(DoorsClose());
            }
        }
    }
    /// <summary>
    /// The door angles net out across both coroutines. Opening turns door1 +80 then -50 and door2
    /// -80 then +80, leaving door1 30 degrees ajar and door2 shut. Closing turns door1 +50 and
    /// door2 -80, then both back by 80, which returns each door to 0.
    /// </summary>
    IEnumerator DoorsOpen()
    {
        float angle = 80;
        float playerPositionX = player.position.x;
        float playerPositionZ = player.position.z;
        globalVariables.canPlayerMove = false;
        globalVariables.canPlayerRotate = false;
        isEnded = false;
        float maxI = 5.0f;
        for (int i = 0; i < maxI; i++)
        {
            door1.RotateAround(pointDoor1, Vector3.down, angle / maxI);
            door2.RotateAround(pointDoor2, Vector3.down, -angle / maxI);
            // Step i sets x to start + (cupboard.x - start) * (i + 1) / 5, so the fifth step lands
            // exactly on the cupboard's x.
            player.position = new Vector3((cupboard.position.x - playerPositionX) / maxI * (i + 1) + playerPositionX, player.position.y, player.position.z);
            yield return new WaitForSeconds(.01f);
        }
        playerPositionX = player.position.x;
        playerPositionZ = player.position.z;
        maxI = 7.0f;
        for (int i = 0; i < maxI; i++)
        {
            // Because of Mathf.Abs, z always increases, covering the distance to cupboard z - 1 in
            // seven equal steps. Meanwhile rotX falls by 180/7 per step, turning the player
            // around.
            player.position = new Vector3(player.position.x, player.position.y, Mathf.Abs(cupboard.position.z - 1 - playerPositionZ) / maxI * (i + 1) + playerPositionZ);
            player.GetComponent<Player>().rotX += -180 / maxI;
            yield return new WaitForSeconds(.01f);
        }
        maxI = 7.0f;
        for (int i = 0; i < maxI; i++)
        {
            door1.RotateAround(pointDoor1, Vector3.down, -(angle - 30) / maxI);
            door2.RotateAround(pointDoor2, Vector3.down, angle / maxI);
            yield return new WaitForSeconds(.01f);
        }
        globalVariables.canPlayerMove = true;
        globalVariables.canPlayerRotate = true;
        isEnded = true;
    }
    IEnumerator DoorsClose()
    {
        float angle = 80;
        float playerPositionX = player.position.x;
        float playerRotX = player.GetComponent<Player>().rotX;
        globalVariables.canPlayerMove = false;
        globalVariables.canPlayerRotate = false;
        isEnded = false;
        float maxI = 3.0f;
        for (int i = 0; i < maxI; i++)
        {
            door1.RotateAround(pointDoor1, Vector3.down, (angle - 30) / maxI);
            door2.RotateAround(pointDoor2, Vector3.down, -angle / maxI);
            // Interpolates rotX from its stored value to -180. At i = 2 the value is playerRotX -
            // (playerRotX + 180), which is -180.
            player.GetComponent<Player>().rotX = -(playerRotX + 180) / maxI * (i + 1) + playerRotX;
            player.position = new Vector3((cupboard.position.x - playerPositionX) / maxI * (i + 1) + playerPositionX, player.position.y, player.position.z);
            yield return new WaitForSeconds(.01f);
        }
        maxI = 7.0f;
        for (int i = 0; i < maxI; i++)
        {
            // Backs the player out 3 units along -z in seven equal steps.
            player.position = new Vector3(player.position.x, player.position.y, player.position.z - 3 / maxI);
            yield return new WaitForSeconds(.01f);
        }
        // A single 80 degree turn shuts both doors at once instead of over several frames.
        door1.RotateAround(pointDoor1, Vector3.down, -angle);
        door2.RotateAround(pointDoor2, Vector3.down, angle);
        globalVariables.canPlayerMove = true;
        globalVariables.canPlayerRotate = true;
        isEnded = true;
    }
}
