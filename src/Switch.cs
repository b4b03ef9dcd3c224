/*
 * Drives one of the five light switches. FixedUpdate notices when GlobalVariables turns its entry
 * off and then turns the switch red and slides the lever down; a click from within 8 units turns
 * it back on. number is 1-based, so entry number - 1 is used.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public int number;
    private bool isOn = true;
    public Material greenMaterial;
    public Material redMaterial;
    public Transform switchTr;
    public Transform player;
    public GlobalVariables globalVariables;
    private MeshRenderer meshRenderer;
    private const float MAX_DISTANCE = 8;
    private float lastPosY = 1;
    private float percents = 100;

    void Start()
    {
        meshRenderer = switchTr.gameObject.GetComponent<MeshRenderer>();
    }
    private void FixedUpdate()
    {
        // Only the change from on to off is detected here; switching back on happens only through
        // OnMouseDown.
        if (globalVariables.switches[number - 1] == false && isOn == true)
        {
            percents = 0;
            isOn = false;
            meshRenderer.material = redMaterial;
        }
    }
    void Update()
    {
        if (percents < 100)
            percents += Time.deltaTime * 200;
        if (percents > 100)
            percents = 100;
        // The lever moves over 0.5 s between local y 1 (on) and -1 (off). Because percents starts
        // at 100, it sits at 1 on the first frame.
        if (isOn == false)
            switchTr.localPosition = new Vector3(0f, lastPosY - percents * 0.02f, -0.75f);
        if (isOn == true)
            switchTr.localPosition = new Vector3(0f, lastPosY - 2 + (percents * 0.02f), -0.75f);
    }
    void OnMouseDown()
    {
        if (isOn == false && (Mathf.Pow(switchTr.position.x - player.position.x, 2) + Mathf.Pow(switchTr.position.z - player.position.z, 2)) < Mathf.Pow(MAX_DISTANCE, 2))
        {
            // Uses the same 0.1 s isMouseOnShelf guard as Shelf, so Object ignores this click.
            globalVariables.isMouseOnShelf = true;
            isOn = true;
            globalVariables.switches[number - 1] = true;
            percents = 0;
            meshRenderer.material = greenMaterial;
            Invoke("MouseTrue", 0.1f);
        }       
    }
    private void MouseTrue()
    {
        globalVariables.isMouseOnShelf = false;
    }
}
