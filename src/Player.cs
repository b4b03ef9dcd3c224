/*
 * Turns and moves the player's body and ties lighting effects to the light state and fear in
 * GlobalVariables. Update applies yaw from rotX, moves through the CharacterController at walk,
 * slow or sprint speed, and publishes the movement flags PlayerCamera uses for head bob. A 0..100
 * percents ramp, restarted whenever the global light state flips, fades the flashlight in Update
 * and ambient occlusion in FixedUpdate. OnTriggerStay reports the player to a nearby Cupboard.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Player : MonoBehaviour
{
    public PostProcessVolume postProcessVolume;
    public GlobalVariables globalVariables;
    public Light flashLight;
    public float rotX;
    public float speed;
    public float sprintSpeed;
    public float maxFocusDistance;
    public float stepFocusDistance;
    private float percents = 100;
    private Rigidbody rb;
    private Vector3 moveDirection = Vector3.zero;
    private Transform tr;
    private CharacterController playerCharacterController;
    private bool isLightOn = true;
    private float sensitivityX;
    private Quaternion originalRot;
    private AmbientOcclusion ambientOcclusion;
    private ChromaticAberration chromaticAberration;

    void Start()
    {
        playerCharacterController = GetComponent<CharacterController>();
        rb = GetComponent<Rigidbody>();
        tr = GetComponent<Transform>();
        // The profile must contain both AmbientOcclusion and ChromaticAberration, because the
        // lines below use them without a null check.
        postProcessVolume.profile.TryGetSettings(out  ambientOcclusion);
        postProcessVolume.profile.TryGetSettings(out chromaticAberration);
        flashLight.intensity = 0.3f;
        playerCharacterController.tag = "Player";
        if (rb)
        {
            rb.freezeRotation = true;
        }
        originalRot = tr.localRotation;       
        ambientOcclusion.active = true;
        chromaticAberration.active = true;
        chromaticAberration.intensity.value = 0;
    }

    void Update()
    {
        // Aberration is written only while fear exceeds 0.5, mapping 0.5..1 to 0..1 (fear 0.75
        // gives 0.5). Below 0.5 it keeps its last value.
        if (globalVariables.fear > 0.5f)
            chromaticAberration.intensity.value = (globalVariables.fear - 0.5f) * 2;
        // The local isLightOn only tracks the global flag to detect a change and restart the ramp.
        // The ramp climbs 200 per second, so a fade takes 0.5 s.
        if (isLightOn == true && globalVariables.isLightOn == false)
        {
            percents = 0;
            isLightOn = false;
        }
        if (isLightOn == false && globalVariables.isLightOn == true)
        {
            percents = 0;
            isLightOn = true;
        }
        if (percents < 100)
            percents += Time.deltaTime * 200;
        if (percents > 100)
            percents = 100;
        // With the lights on, the flashlight fades from 0.5 to 0.2; with the lights off, it rises
        // from 0.1 to 0.4.
        if (globalVariables.isLightOn)
            flashLight.intensity = 0.5f - 0.003f * percents;
        else
            flashLight.intensity = 0.1f + 0.003f * percents;
        sensitivityX = globalVariables.sensitivity;
        if (globalVariables.canPlayerRotate == true)
        {
            rotX += Input.GetAxis("Mouse X") * sensitivityX;
        }
        // C# % keeps the sign, so rotX stays within -360..360. Yaw is applied outside the
        // canPlayerRotate check, so Cupboard's writes to rotX still turn the body while rotation
        // is locked.
        rotX %= 360f;
        Quaternion xQuaternion = Quaternion.AngleAxis(rotX, Vector3.up);
        tr.localRotation = originalRot * xQuaternion;
        if (globalVariables.canPlayerMove == true)
        {
            float moveX = Input.GetAxisRaw("Horizontal");
            float moveY = Input.GetAxisRaw("Vertical");
            moveDirection = new Vector3(moveX, 0, moveY);
            moveDirection = transform.TransformDirection(moveDirection);
            if (Input.GetKey("left ctrl"))
            {
                moveDirection *= speed / 3;
                globalVariables.sprintOn = false;
                globalVariables.slowWalkingOn = true;
            }
            else if (Input.GetKey("left shift") && moveY > 0)
            {
                moveDirection *= sprintSpeed;
                globalVariables.sprintOn = true;
                globalVariables.slowWalkingOn = false;
            }
            else
            {
                moveDirection *= speed;
                globalVariables.sprintOn = false;
                globalVariables.slowWalkingOn = false;
            }
            playerCharacterController.Move(moveDirection * Time.deltaTime);
            if (moveX != 0 || moveY != 0)
            {
                globalVariables.playerMoving = true;
            }
            else
            {
                globalVariables.playerMoving = false;
            }
        }
        // Height is pinned to local 2.72 every frame, whatever the controller did.
        tr.localPosition = new Vector3(tr.localPosition.x, 2.72f, tr.localPosition.z);
    }
    private void FixedUpdate()
    {
        // Let k = Screen.height / 1400. With the lights on, intensity runs from 0.45 + k down to
        // 0.45 as the ramp completes; with the lights off, it runs from 0.45 up to 0.45 + k. At a
        // screen height of 1400, k is 1.
        if (isLightOn == true)
            ambientOcclusion.intensity.value = 0.45f + (Screen.height / 1400f) - (Screen.height / 1400f / 100 * percents);
        else
            ambientOcclusion.intensity.value = 0.45f + (Screen.height / 1400f / 100 * percents);
    }
    private void OnTriggerStay(Collider other)
    {
        // Matches the trigger by object name, and the trigger's parent must carry a Cupboard.
        if(other.gameObject.name == "CupboardTrigger")
            other.transform.parent.GetComponent<Cupboard>().checkingForClick = true;
    }
}
