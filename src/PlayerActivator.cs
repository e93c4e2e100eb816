/*
 * Plays three scripted camera cutscenes in which the first-person player is hidden and a separate
 * cutscene camera pans toward a placed figure. StartCutscene records the name and calls one of
 * three Start methods. Each Start method poses the figure and camera, then raises its own flag
 * with a timer at -0.5. Update advances every raised flag's timer and interpolates the camera over
 * four seconds. Once a timer passes six, Update clears the flag and invokes the callback stored by
 * Init with the recorded name. Init must run before any cutscene ends, because the callback is
 * invoked without a null check.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerActivator : MonoBehaviour
{

    public GameObject Player_FPSController;
    public GameObject SimpleFarmer_FarmersWife_White;

    public Transform cutscene_camera;


    /// <summary>
    /// Fixed world-space poses. Rotations are Euler angles in degrees, which the Start methods and
    /// Update convert to quaternions.
    /// </summary>
    private Vector3 Player_FPSController_pos = new Vector3(1.22f, 6.43f, 25.9f);
    private Vector3 Player_FPSController_rot = new Vector3(0f, -180f, 0f);

    private Vector3 SimpleFarmer_FarmersWife_White_pos_1 = new Vector3(1.274f, 4.946f, 26.025f);
    private Vector3 SimpleFarmer_FarmersWife_White_rot_1 = new Vector3(0, -180, 0);

    private Vector3 SimpleFarmer_FarmersWife_White_pos_2 = new Vector3(0.28f, 6.09f, 27.22f);
    private Vector3 SimpleFarmer_FarmersWife_White_rot_2 = new Vector3(-72.87f, -170.45f, 74.98f);

    /// <summary>
    /// Camera path endpoints: the first scene pans from default to finish_1, the second from
    /// default to finish_2, and the third from finish_2 to finish_3.
    /// </summary>
    private Vector3 cam_pos_default = new Vector3(-9.44f, 6.8f, 16.6f);
    private Vector3 cam_pos_finish_1 = new Vector3(-1.50f, 6.8f, 22.5f);
    private Vector3 cam_pos_finish_2 = new Vector3(-1.12f, 7.3f, 23.0f);
    private Vector3 cam_pos_finish_3 = new Vector3(-5.22f, 6.21f, 24.3f);

    private Vector3 cam_rot_default = new Vector3(0, 90, 0);
    private Vector3 cam_rot_finish_1 = new Vector3(0, 40, 0);
    private Vector3 cam_rot_finish_2 = new Vector3(6, 40, 0);
    private Vector3 cam_rot_finish_3 = new Vector3(0, -64, 0);



    // animations
    private bool is_anim_first_scene = false;
    /// <summary>
    /// Seconds since the scene started. It begins at -0.5, so the camera holds its start pose for
    /// half a second before moving.
    /// </summary>
    private float first_scene_timer = 0.0f;

    /// <summary>
    /// Name passed to StartCutscene and handed back to the completion callback. It is stored even
    /// when the name matches no case, and then no scene starts.
    /// </summary>
    private string currentCutscene;


    private bool is_anim_second_scene = false;
    private float second_scene_timer = 0.0f;


    private bool is_anim_third_scene = false;
    private float third_scene_timer = 0.0f;


    private UnityAction<string> onCutsceneComplete;

    public void Init(UnityAction<string> onCutsceneComplete)
    {
        this.onCutsceneComplete = onCutsceneComplete;
    }

    public void StartCutscene(string name)
    {
        currentCutscene = name;
        // Only these three exact, case-sensitive strings start a scene.
        switch (name)
        {
            case ("cutscene1"):
                {
                    StartFirstScene();
                    break;
                }
            case ("cutscene2"):
                {
                    StartSecondScene();
                    break;
                }
            case ("cutscene3"):
                {
                    StartThirdScene();
                    break;
                }
        }   
    }


    public void StartFirstScene()
    {
        Player_FPSController.SetActive(false);

        SimpleFarmer_FarmersWife_White.transform.position = this.SimpleFarmer_FarmersWife_White_pos_1;
        this.SimpleFarmer_FarmersWife_White.transform.localRotation = Quaternion.Euler(this.SimpleFarmer_FarmersWife_White_rot_1);
        SimpleFarmer_FarmersWife_White.SetActive(true);

        this.cutscene_camera.position = cam_pos_default;
        this.cutscene_camera.localRotation = Quaternion.Euler(cam_rot_default);
        this.cutscene_camera.gameObject.SetActive(true);

        this.is_anim_first_scene = true;
        this.first_scene_timer = -0.5f;
    }

    public void SetFPSControllerCam()
    {
        SimpleFarmer_FarmersWife_White.SetActive(false);
        this.cutscene_camera.gameObject.SetActive(false);

        // Init is called while the controller object is still inactive, and only then is the
        // object enabled.
        Player_FPSController.GetComponent<FirstPersonController>().Init();
        Player_FPSController.SetActive(true);
    }

    /// <summary>
    /// Only the first scene hands control back to the player. The second and third scenes finish
    /// with the cutscene camera and figure still active.
    /// </summary>
    private void OnFirstSceneFinished() {
        SetFPSControllerCam();
        
        onCutsceneComplete(currentCutscene);
    }



    public void StartSecondScene()
    {
        Player_FPSController.SetActive(false);

        SimpleFarmer_FarmersWife_White.transform.position = this.SimpleFarmer_FarmersWife_White_pos_2;
        this.SimpleFarmer_FarmersWife_White.transform.localRotation = Quaternion.Euler(this.SimpleFarmer_FarmersWife_White_rot_2);
        SimpleFarmer_FarmersWife_White.SetActive(true);

        this.cutscene_camera.position = cam_pos_default;
        this.cutscene_camera.localRotation = Quaternion.Euler(cam_rot_default);
        this.cutscene_camera.gameObject.SetActive(true);

        this.is_anim_second_scene = true;
        this.second_scene_timer = -0.5f;
    }




    private void OnSecondSceneFinished() {
        onCutsceneComplete(currentCutscene);
    }




    public void StartThirdScene()
    {
        Player_FPSController.SetActive(false);

        // Uses the same figure pose as the second scene and starts the camera where the second
        // scene's pan ends.
        SimpleFarmer_FarmersWife_White.transform.position = this.SimpleFarmer_FarmersWife_White_pos_2;
        this.SimpleFarmer_FarmersWife_White.transform.localRotation = Quaternion.Euler(this.SimpleFarmer_FarmersWife_White_rot_2);
        SimpleFarmer_FarmersWife_White.SetActive(true);

        this.cutscene_camera.position = cam_pos_finish_2;
        this.cutscene_camera.localRotation = Quaternion.Euler(cam_rot_finish_2);
        this.cutscene_camera.gameObject.SetActive(true);

        this.is_anim_third_scene = true;
        this.third_scene_timer = -0.5f;
    }


    private void OnThirdSceneFinished()
    {
        onCutsceneComplete(currentCutscene);
    }



    private void Update()
    {

        // Each flag is checked independently. If two scenes run at once, the later block's camera
        // assignments win for that frame.
        if (is_anim_first_scene)
        {
            if (first_scene_timer >= 0)
            {
                // Lerp clamps t to the range 0..1, so the pan takes four seconds and then holds
                // until the six-second finish. For example, at timer 2, t is 0.5, which puts the
                // camera at (-5.47, 6.8, 19.55) with a yaw of 65.
                this.cutscene_camera.position = Vector3.Lerp(cam_pos_default, cam_pos_finish_1, first_scene_timer / 4);
                // Euler angles are interpolated per component rather than as a rotation, so the
                // path follows the raw degree values.
                this.cutscene_camera.localRotation = Quaternion.Euler(Vector3.Lerp(cam_rot_default, cam_rot_finish_1, first_scene_timer / 4));
            }
            // This check runs before the increment, so the finish triggers on the first frame that
            // begins with the timer above six.
            if (first_scene_timer > 6.0f)
            {
                is_anim_first_scene = false;
                OnFirstSceneFinished();
            }
            first_scene_timer += Time.deltaTime;
        }

        if (is_anim_second_scene)
        {
            if (second_scene_timer >= 0)
            {
                this.cutscene_camera.position = Vector3.Lerp(cam_pos_default, cam_pos_finish_2, second_scene_timer / 4);
                this.cutscene_camera.localRotation = Quaternion.Euler(Vector3.Lerp(cam_rot_default, cam_rot_finish_2, second_scene_timer / 4));
            }
            if (second_scene_timer > 6.0f)
            {
                is_anim_second_scene = false;
                OnSecondSceneFinished();
            }
            second_scene_timer += Time.deltaTime;
        }

        if (is_anim_third_scene)
        {
            if (third_scene_timer >= 0)
            {
                this.cutscene_camera.position = Vector3.Lerp(cam_pos_finish_2, cam_pos_finish_3, third_scene_timer / 4);
                // Yaw moves from 40 to -64, passing through zero, for a 104-degree turn; at t 0.5
                // it is -12.
                this.cutscene_camera.localRotation = Quaternion.Euler(Vector3.Lerp(cam_rot_finish_2, cam_rot_finish_3, third_scene_timer / 4));
            }
            if (third_scene_timer > 6.0f)
            {
                is_anim_third_scene = false;
                OnThirdSceneFinished();
            }
            third_scene_timer += Time.deltaTime;
        }

    }

    public void StartFinalMusic()
    {
        // Starts the music loop through SoundScript; no code in this class stops it.
        SoundScript.PlaySound(SoundScript.MusicLoop);
    }


}
