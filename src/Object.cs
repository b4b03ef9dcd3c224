/*
 * Makes an object that can be picked up, dropped with E, or thrown with the left mouse button.
 * OnMouseDown starts a flight to itemPlace. Update advances percentsFlying for both the pick-up
 * flight and the throw wind-up, and hands the object to PlayerCamera by setting its item, which
 * PlayerCamera then pins in front of the player. GlobalVariables.handItem allows one held item at
 * a time, and isMouseOnShelf suppresses pickups and throws on clicks that a Shelf or Switch just
 * handled.
 */
using System;
using UnityEngine;

public class Object : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public Transform itemPlace;
    public PlayerCamera playerCamera;
    public Material handMaterial;
    public Material usualMaterial;
    public TypeOfObject typeOfObject;
    private Transform tr;
    private Rigidbody rb;
    new private Collider collider;
    private MeshRenderer meshRenderer;
    private const float MAX_DISTANCE = 6;
    private bool inHand;
    private bool isFlying;
    private bool isPreparingToThrow;
    /// <summary>
    /// A shared 0..100 progress value for the pick-up flight (400 per second, 0.25 s) and the throw
    /// wind-up (800 per second, 0.125 s).
    /// </summary>
    private float percentsFlying;
    private float lastPosX;
    private float lastPosY;
    private float lastPosZ;
    private float lastItemPlaceX;
    public enum TypeOfObject
    {
        RUBISH,
        SMOKEGRENADE
    }

    void Start()
    {
        collider = GetComponent<Collider>();
        tr = GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();
        meshRenderer = GetComponent<MeshRenderer>();
    }
    void Update()
    {
        if (isPreparingToThrow == true)
        {
            percentsFlying += Time.deltaTime * 800;
        }
        if (isFlying == true)
        {
            percentsFlying += Time.deltaTime * 400;
        }
        // This is checked before the interpolation, so a step past 100, such as 96 to 104, snaps
        // to itemPlace instead of overshooting.
        if (percentsFlying > 100 && isFlying == true)
        {
            percentsFlying = 0;
            tr.position = itemPlace.position;
            playerCamera.item = tr;
            inHand = true;
            isFlying = false;
            meshRenderer.material = handMaterial;
        }
        else if (isFlying == true)
        {
            // Straight-line interpolation from the position saved at the click to the current
            // itemPlace, which may move during the flight.
            tr.position = new Vector3(((itemPlace.position.x - lastPosX) / 100 * percentsFlying) + lastPosX,
                ((itemPlace.position.y - lastPosY) / 100 * percentsFlying) + lastPosY, ((itemPlace.position.z - lastPosZ) / 100 * percentsFlying) + lastPosZ);
        }
        if (inHand == true && Input.GetKeyDown(KeyCode.E))
        {
            inHand = false;
            meshRenderer.material = usualMaterial;
            globalVariables.handItem = false;
            rb.freezeRotation = false;
            collider.isTrigger = false;
            // PlayerCamera dereferences item every frame, so it is pointed back at the
            // GlobalVariables transform, which the camera then moves instead.
            playerCamera.item = globalVariables.transform;
        }
        // The drop is tested first, so pressing E and clicking in the same frame drops the item.
        // isPreparingToThrow is set after this frame's increment, so the wind-up begins on the
        // next frame.
        if (inHand == true && Input.GetMouseButtonDown(0) && globalVariables.isMouseOnShelf == false)
        {
            lastItemPlaceX = playerCamera.itemPlace.localPosition.x;
            percentsFlying = 0;
            inHand = false;
            rb.freezeRotation = false;
            collider.isTrigger = false;
            isPreparingToThrow = true;
        }
        if (isPreparingToThrow == true && percentsFlying > 100)
        {
            percentsFlying = 0;
            
            meshRenderer.material = usualMaterial;
            globalVariables.handItem = false;
            rb.velocity = playerCamera.player.forward * 20;
            playerCamera.item = globalVariables.transform;
            isPreparingToThrow = false;
            inHand = false;
            isFlying = false;
            playerCamera.itemPlace.localPosition = new Vector3(lastItemPlaceX, playerCamera.itemPlace.localPosition.y, playerCamera.itemPlace.localPosition.z);
        }
        else if (isPreparingToThrow == true)
            playerCamera.itemPlace.localPosition = new Vector3(lastItemPlaceX - lastItemPlaceX / 100 * percentsFlying, playerCamera.itemPlace.localPosition.y, playerCamera.itemPlace.localPosition.z);
    }
    void OnMouseDown()
    {
        // Compares the squared horizontal distance to itemPlace with 36, which avoids a square
        // root; height is ignored.
        if (globalVariables.handItem == false && (Mathf.Pow(tr.position.x - itemPlace.position.x, 2) + Mathf.Pow(tr.position.z - itemPlace.position.z, 2)) < Mathf.Pow(MAX_DISTANCE, 2) && globalVariables.isMouseOnShelf == false)
        {
            globalVariables.handItem = true;
            isFlying = true;
            rb.freezeRotation = true;
            collider.isTrigger = true;
            lastPosX = tr.position.x;
            lastPosY = tr.position.y;
            lastPosZ = tr.position.z;
        }
    }
}
