/*
 * First-person interaction and ambience. Every 0.1 s it raycasts from the screen centre to find
 * and outline the interactive object under the crosshair. The same check updates wind volume, fog,
 * house audio and footsteps depending on whether the player stands inside the house area. On E or
 * left click it picks up, uses or drops items based on the object last found by the raycast. Held
 * items are parented to PickupItemPoint, and a held Fireplace_Child slows walking until it is
 * dropped or used.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour {

    public FirstPersonController FirstPersonController;

    public LayerMask LayerMaskInteractive; // объекты с которыми можно взаимодействовать

    private RaycastHit hit;

    public Camera cam;

    public Transform PickupItemPoint; // сюда ставим сложные объекты

    public AudioClip[] FootstepSoundsWinter = new AudioClip[2];
    public AudioClip[] FootstepSoundsHouse = new AudioClip[2];
    private bool is_HouseLastState = true;

    /// <summary>
    /// Time.time before which no new raycast or ambience update runs.
    /// </summary>
    private float CheckTimer;

    public InteractiveObject lastInteractiveObject;

    public GameObject PickupedItem;

    private bool is_speed_decreased = false;

    public AudioSource[] house_audios;

    private float[] house_audios_volumes;

    public DoorScript house_main_door;

    void Start() {
        SoundScript.PlaySound(SoundScript.WindLoop);
        SaveAudioOriginalVolumes();
    }

    void Update () {

        // Skips all interaction while the game is over or the cursor is unlocked, for example when
        // a menu or dialogue is open.
        if (GameLoader.isGameOver || Cursor.lockState != CursorLockMode.Locked) {
            return;
        }


        if (Time.time > CheckTimer) {
            // Casts 5 units along the centre ray against interactive layers only. The previous
            // outline is turned off before the hit object replaces it. A new outline shows only if
            // the object is unfinished or repeatable.
            if (Physics.Raycast(cam.ScreenPointToRay( new Vector3(Screen.width / 2f,Screen.height / 2,0) ), out hit, 5, LayerMaskInteractive) ) {
                if(lastInteractiveObject != null && lastInteractiveObject.outline != null)
                    lastInteractiveObject.outline.enabled = false;

                lastInteractiveObject = hit.collider.GetComponent<InteractiveObject>();

            if (lastInteractiveObject != null && (lastInteractiveObject.isFinished == false || lastInteractiveObject.IsRepeatable) && lastInteractiveObject.outline != null) {
                    lastInteractiveObject.outline.enabled = true;
                }

            }
            else {
                if(lastInteractiveObject != null && lastInteractiveObject.outline != null) {
                    lastInteractiveObject.outline.enabled = false;
                }
                lastInteractiveObject = null;
            }

            CheckWindSoundAndFOG();
            
            CheckTimer = Time.time + 0.1f;
        }
       

        // Three cases. With empty hands, the hovered pickup is grabbed. Holding the hovered
        // object's required item uses it. Otherwise the held item is dropped.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0)) {
            if(PickupedItem == null) {

                if(lastInteractiveObject != null && lastInteractiveObject.CanPickup) {
                    // The carried item's collider stays off until it is dropped.
                    lastInteractiveObject.GetComponent<Collider>().enabled = false;
                    lastInteractiveObject.transform.position = PickupItemPoint.position;
                    lastInteractiveObject.transform.parent = PickupItemPoint;
                    PickupedItem = lastInteractiveObject.gameObject;

                    if(lastInteractiveObject.objectType == EObjectType.Fireplace_Child) {
                        // Walk speed 3 while carrying this type. Both the use and drop branches
                        // restore 5.
                        FirstPersonController.ChangeWalkSpeed(3);
                        is_speed_decreased = true;
                    }

                    SoundScript.PlaySound(SoundScript.Item);
                }

            } else if (lastInteractiveObject != null && PickupedItem == lastInteractiveObject.requiredObject) {

                // Items without saveAfterAction are consumed. Others stay in hand while the target
                // is still used.
                if (PickupedItem.GetComponent<InteractiveObject>().saveAfterAction == false) {
                    PickupedItem.SetActive(false);
                    PickupedItem = null;

                    if(is_speed_decreased) {
                        FirstPersonController.ChangeWalkSpeed(5);
                        is_speed_decreased = false;
                    }

                    SoundScript.PlaySound(SoundScript.Item);
                }

                lastInteractiveObject.Use();
                lastInteractiveObject.isFinished = true;

            } else {

                if(PickupedItem != null) {

                    if (lastInteractiveObject == null || (lastInteractiveObject != null && PickupedItem != lastInteractiveObject.requiredObject)) {

                        RaycastHit hit2;
                        // Drops straight down onto the "ground" layer within 5 units. If nothing
                        // is hit, the item stays in hand.
                        if(Physics.Raycast(PickupedItem.transform.position, -Vector3.up, out hit2, 5f, 1 << LayerMask.NameToLayer("ground"))) {
                            PickupedItem.transform.position = new Vector3(PickupedItem.transform.position.x, hit2.point.y, PickupedItem.transform.position.z);
                            PickupedItem.transform.parent = null;
                            PickupedItem.GetComponent<Collider>().enabled = true;
                            PickupedItem = null;

                            if(is_speed_decreased) {
                                FirstPersonController.ChangeWalkSpeed(5);
                                is_speed_decreased = false;
                            }

                            SoundScript.PlaySound(SoundScript.Item);

                        }
                    }
                }

            }
            

            // Runs after the branches above, so any hovered object without a requiredObject is
            // used on every click. This includes the object just picked up.
            if(lastInteractiveObject != null && lastInteractiveObject.requiredObject == null) {
                lastInteractiveObject.Use();
            }

            if(lastInteractiveObject!= null) {
                lastInteractiveObject.OnClickOnObject();
            }
        }


    }

    /// <summary>
    /// Runs every 0.1 s, so the lerp factor is deltaTime * 30. At 60 fps that is about 0.5, halving
    /// the gap each check. Inside the house, wind aims for 0.3, or 0.1 when the main door reports
    /// inactive, and fog for 0.01. Outside, wind aims for 0.8, fog for 0.02, and house sources fade
    /// to 0.
    /// </summary>
    void CheckWindSoundAndFOG() {
        if(isHouse()) {
            // тут дом
            float wind_loop_volume = 0.3f;


            if(house_main_door != null && house_main_door.isActive() == false) {
                wind_loop_volume = 0.1f;
            }

            SoundScript.WindLoop.volume = Mathf.Lerp(SoundScript.WindLoop.volume, wind_loop_volume, Time.deltaTime * 30.0f);
            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.01f, Time.deltaTime * 30.0f);

            MuteAudio(false);

            // Footsteps are swapped only on a change of area. The flag starts true, so the first
            // outdoor check switches to winter sounds.
            if(is_HouseLastState == false) {
                FirstPersonController.ChangeFootsteps(FootstepSoundsHouse);
                is_HouseLastState = true;
            }
            
        } else {
            // тут не дом
            SoundScript.WindLoop.volume = Mathf.Lerp(SoundScript.WindLoop.volume, 0.8f, Time.deltaTime * 30.0f);
            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.02f, Time.deltaTime * 30.0f);

            MuteAudio(true);

            if (is_HouseLastState) {
                FirstPersonController.ChangeFootsteps(FootstepSoundsWinter);
                is_HouseLastState = false;
            }

        }
    }

    /// <summary>
    /// Snapshot of the inspector volumes that MuteAudio fades back to. Null entries keep 0.
    /// </summary>
    void SaveAudioOriginalVolumes() {
        house_audios_volumes = new float[house_audios.Length];
        for (int i = 0;i < house_audios_volumes.Length;i++) {
            if (house_audios[i] != null) {
                house_audios_volumes[i] = house_audios[i].volume;
            }
        }
    }

    void MuteAudio(bool is_mute) {
        for(int i = 0;i < house_audios_volumes.Length;i++) {
            if(house_audios[i] != null) {
                house_audios[i].volume = Mathf.Lerp(house_audios[i].volume, is_mute ? 0.0f : house_audios_volumes[i], Time.deltaTime * 30.0f);    
            }
        }
    }

    /// <summary>
    /// Axis-aligned box with x between -25 and 5 and z between 13 and 30, exclusive. Height is
    /// ignored.
    /// </summary>
    bool isHouse() {
        return transform.position.x > -25 && transform.position.x < 5 && transform.position.z > 13 && transform.position.z < 30;
    }

    
}
