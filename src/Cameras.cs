/*
 * Turns each of five camera objects on for a single physics step whenever its flag in
 * GlobalVariables.needCameraUpdate is set, and raises every flag once, one second after start.
 */
using UnityEngine;

    public class Cameras : MonoBehaviour
    {
        public Transform player;
        public GlobalVariables globalVariables;

        [SerializeField]
        private GameObject cameras;
        public GameObject[] cameraObj;
        private void Start() {
            Invoke("CameraUpdate", 1);
        }

        private void FixedUpdate() {
            // Index i pairs cameraObj[i] with needCameraUpdate[i], so both arrays need at least
            // five entries. A flag is consumed only while the player's z is below 6; otherwise it
            // stays pending and the camera stays off.
            for (int i = 0; i < 5; i++)
            {
                if(globalVariables.needCameraUpdate[i] && player.position.z < 6)
                {
                    cameraObj[i].SetActive(true);
                    globalVariables.needCameraUpdate[i] = false;
                }
                else
                {
                    cameraObj[i].SetActive(false);
                }
            }
        }
        private void CameraUpdate()
        {
            globalVariables.needCameraUpdate[0] = true;
            globalVariables.needCameraUpdate[1] = true;
            globalVariables.needCameraUpdate[2] = true;
            globalVariables.needCameraUpdate[3] = true;
            globalVariables.needCameraUpdate[4] = true;
        }
    }
