/*
 * Holds the state shared by the other scripts (movement flags, the five light switches, camera
 * flags and fear) and runs the random light-failure loop, the fear bar and an F3 FPS readout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GlobalVariables : MonoBehaviour
{
    public bool handItem;
    public bool playerMoving;
    public bool sprintOn;
    public bool slowWalkingOn;
    public bool canPlayerMove;
    public bool canPlayerRotate;
    public int cam;
    public float sensitivity;
    public bool isLightOn = true;
    public bool[] switches;
    public bool[] needCameraUpdate;
    public bool isMouseOnShelf;
    public int lightBreakMax;
    public int lightBreakMin;
    public float fear;
    [SerializeField]
    private Text widgetText;
    [SerializeField]
    private Image fearProgressBar;
    private int fps;
    private bool widgetOn;

    void Start()
    {
        playerMoving = false;
        sprintOn = false;
        canPlayerMove = true;
        canPlayerRotate = true;
        cam = 0;
        StartCoroutine(LightBreak());
    }

    void Update()
    {
        fps = Mathf.RoundToInt(1f / Time.deltaTime);
        // Fear rises by 1/200 per second of darkness, so a full unit takes 200 s, and nothing here
        // lowers it. The light check below runs after this line, so fear follows the previous
        // frame's light state.
        if(isLightOn == false)
            fear += Time.deltaTime / 200;
        fearProgressBar.fillAmount = fear;
        if (Input.GetKeyUp(KeyCode.F3))
        {
            widgetOn = !widgetOn;
        }
        if (widgetOn)
            widgetText.text = "FPS " + fps.ToString();
        else
            widgetText.text = "";
        // The light is on only when all five switches are true, so switches needs at least five
        // entries.
        isLightOn = switches[0] && switches[1] && switches[2] && switches[3] && switches[4];
    }

    IEnumerator LightBreak()
    {
        // The int Range excludes its upper bound, hence the +1: the delay is a whole number of
        // seconds from lightBreakMin to lightBreakMax inclusive. The chosen switch may already be
        // off, and the coroutine restarts itself with no end.
        yield return new WaitForSeconds(UnityEngine.Random.Range(lightBreakMin, lightBreakMax + 1));
        switches[UnityEngine.Random.Range(0, 5)] = false;
        StartCoroutine(LightBreak());
    }
}
