/*
 * Pitches the camera with the mouse, bobs it while the player walks, and pins the transform in
 * item at itemPlace with the player's yaw. FixedUpdate advances the bob phase time according to
 * the movement flags Player publishes, and Update turns that phase into a local offset.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public Transform item;
    public Transform itemPlace;
    public Transform player;
    private Vector3 moveDirection = Vector3.zero;
    private Vector2 MinMaxY = new Vector2(-90f, 100f);
    private Rigidbody rb;
    private Transform tr;
    private Player playerScript;
    private float sensitivityY;
    private float rotY;
    private Quaternion originalRot;
    private float time;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        tr = GetComponent<Transform>();
        playerScript = player.GetComponentInParent<Player>();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        if (rb)
        {
            rb.freezeRotation = true;
        }
        originalRot = tr.localRotation;
        tr.localPosition = new Vector3(Mathf.Sin(time) / 45f, Mathf.Sin(time * 2f) / 45f + 0.61f, 0f);
    }

    void Update ()
    {
        sensitivityY = globalVariables.sensitivity;
        if (globalVariables.canPlayerRotate == true)
        {
            rotY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotY %= 360f;
            // Pitch is clamped to -90..100 degrees.
            rotY = Mathf.Clamp(rotY, MinMaxY.x, MinMaxY.y);
            Quaternion yQuaternion = Quaternion.AngleAxis(rotY, Vector3.left);
            tr.localRotation = originalRot * yQuaternion;
        }
        if (globalVariables.canPlayerMove == true)
        {
            if (globalVariables.sprintOn == true && globalVariables.playerMoving == true)
            {
                // The bob traces sin(t) sideways and sin(2t) vertically, a figure-eight around
                // height 0.61. Sprinting enlarges it from 1/45 to 1/25 sideways and 1/20
                // vertically.
                tr.localPosition = new Vector3(Mathf.Sin(time) / 25f, Mathf.Sin(time * 2f) / 20f + 0.61f, 0f);
            }
            else
            {
                tr.localPosition = new Vector3(Mathf.Sin(time) / 45f, Mathf.Sin(time * 2f) / 45f + 0.61f, 0f);
            }
            
        }
        // Whatever item refers to is moved every frame to itemPlace's x and z at a fixed world
        // height of 4.3. It keeps its x and z Euler angles and takes its yaw from Player.rotX plus
        // 45.
        item.position = new Vector3(itemPlace.position.x, 4.3f, itemPlace.position.z);
        var x = item.eulerAngles.x;
        var z = item.eulerAngles.z;
        item.rotation = Quaternion.identity;
        item.Rotate(x, playerScript.rotX + 45, z);
    }
    private void FixedUpdate()
    {
        // The phase advances on each physics step only while moving: by 0.25 when sprinting, 0.03
        // when walking slowly, or 0.1 when walking. Standing still freezes the camera at its
        // current offset.
        if (globalVariables.playerMoving)
        {
            if (globalVariables.sprintOn == true && globalVariables.playerMoving == true)
            {
                time += 0.25f;
            }
            else if (globalVariables.slowWalkingOn == true)
            {
                time += 0.03f;
            }
            else
            {
                time += 0.1f;
            }
        }
    }
}
