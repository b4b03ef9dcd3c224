/*
 * Slides a drawer 2 units along -z when clicked from within 7 units and slides it back on the next
 * click, animating over 0.5 s in Update. Clicks are ignored mid-slide, and isMouseOnShelf is
 * raised for 0.1 s so Object ignores the same click.
 */
using UnityEngine;

public class Shelf : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public Transform player;
    private Transform tr;
    private const float MAX_DISTANCE = 7;
    private bool isOpen;
    private bool isOpening;
    /// <summary>
    /// Progress from 0 to 100 for a slide. Starting at 112 keeps an idle shelf from moving, and the
    /// counter stops once it passes 112.
    /// </summary>
    private float percentsFly = 112;
    private float lastPosZ;

    void Start()
    {
        tr = GetComponent<Transform>();
    }
    void Update()
    {
        if (percentsFly <= 112 && isOpen == true)
            percentsFly += Time.deltaTime * 200;
        if (percentsFly <= 112 && isOpen == false)
            percentsFly += Time.deltaTime * 200;
        if (isOpen == true && isOpening == true && percentsFly < 100)
        {
            // While opening, z = lastPosZ - p * 0.02, so p 50 is 1 unit out and p 100 is the full
            // 2.
            tr.position = new Vector3(tr.position.x, tr.position.y, lastPosZ - (percentsFly * 0.02f));
        }
        else if (isOpen == true && isOpening == true && percentsFly >= 100)
        {
            tr.position = new Vector3(tr.position.x, tr.position.y, lastPosZ - 2);
            isOpening = false;
        }
        if (isOpen == false && isOpening == true && percentsFly < 100)
        {
            // Closing runs the same ramp back from lastPosZ - 2 to lastPosZ, reusing the z saved
            // when opening began.
            tr.position = new Vector3(tr.position.x, tr.position.y, lastPosZ - 2 + (percentsFly * 0.02f));
        }
        else if (isOpen == false && isOpening == true && percentsFly >= 100)
        {
            tr.position = new Vector3(tr.position.x, tr.position.y, lastPosZ);
            isOpening = false;
        }
    }
    void OnMouseDown()
    {
        // Compares the squared horizontal distance to the player with 49; height is ignored.
        if (isOpen == false && isOpening == false && (Mathf.Pow(tr.position.x - player.position.x, 2) + Mathf.Pow(tr.position.z - player.position.z, 2)) < Mathf.Pow(MAX_DISTANCE, 2))
        {
            globalVariables.isMouseOnShelf = true;
            isOpen = true;
            isOpening = true;
            percentsFly = 0;
            lastPosZ = tr.position.z;
            Invoke("MouseTrue", 0.1f);
        }
        else if (isOpen == true && isOpening == false && (Mathf.Pow(tr.position.x - player.position.x, 2) + Mathf.Pow(tr.position.z - player.position.z, 2)) < Mathf.Pow(MAX_DISTANCE, 2))
        {
            globalVariables.isMouseOnShelf = true;
            isOpen = false;
            isOpening = true;
            percentsFly = 0;
            Invoke("MouseTrue", 0.1f);
        }
    }
    private void MouseTrue()
    {
        globalVariables.isMouseOnShelf = false;
    }
}
