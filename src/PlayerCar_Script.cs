/*
 * Drives a wheel-collider car each frame, following a loop of waypoints and applying
 * platform-specific input. Update first advances the waypoint index, then derives engine RPM from
 * rear-wheel speed and the current gear, shifts gears, sets engine sound pitch, and applies rear
 * torque and front steering. Input comes from Moga_Input axes, the accelerometer, or the on-screen
 * "Up"/"Down" touch textures. The last reached waypoint is kept in wayPoint, which the on-screen
 * reset button uses to reposition the car, with a two-second cooldown. Start must fill the
 * waypoint array before Update runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour
{


    private Moga_Input Input;


    GameObject mogaManagerObject = null;
    Moga_ControllerManager mogaManagerScript = null;
    public bool mogaFound = false;
    /// <summary>
    /// Reference resolution for OnGUI scaling; at a 1920x1200 screen both scale factors become 1.5.
    /// </summary>
    float native_width = 1280;
    float native_height = 800;

    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider BackLeftWheel;
    public WheelCollider BackRightWheel;
    /// <summary>
    /// Indexed by CurrentGear in Update and ShiftGears, so it must hold at least one entry.
    /// </summary>
    public float[] GearRatio;
    public float DifferentialRatio = 3.21f;
    public int CurrentGear = 0;
    [System.NonSerialized]
    public static int myGear;

    public GUITexture myback;
    public GUITexture myfarword;
    /// <summary>
    /// Set to 1, -1 or 0 by the touch loop in Update; it scales rear torque on Android without a
    /// Moga controller.
    /// </summary>
    public float mototrInput = 0;

    public float EngineTorque = 600.0f;
    public float MaxEngineRPM = 7000.0f;
    public float MinEngineRPM = 1000.0f;
    public float EngineRPM = 0.0f;

    /// <summary>
    /// Horizontal distance below which the current waypoint counts as reached.
    /// </summary>
    public float dist = 5;


    public GameObject waypointContainer;
    private Transform[] waypoints;
    private int currentWaypoint = 0;

    public float COMX = 0.0f;
    public float COMY = -0.2f;
    public float COMZ = 0.5f;

    public Transform wayPoint;
    public int myWayPoint = 0;

    /// <summary>
    /// Given in native 1280x800 coordinates; y 668 plus height 128 places it at the bottom-left
    /// edge.
    /// </summary>
    Rect ResetR = new Rect(0, 668, 128, 128);
    public GUIStyle ResetStyle;

    /// <summary>
    /// Gates the reset button: cleared on press and set again by the Reset coroutine.
    /// </summary>
    bool reset = true;

    void Awake()
    {
        myback = GameObject.Find("Down").guiTexture;
        myfarword = GameObject.Find("Up").guiTexture;

    }

    // Use this for initialization

    void Start()
    {
        waypointContainer = GameObject.Find("_WayPoints");
        GetWaypoints();

        myGear = 0;

        // Reapplied in FixedUpdate, so COMX/COMY/COMZ edits during play take effect on the next
        // physics step.
        Vector3 centerOfMass = rigidbody.centerOfMass;
        centerOfMass.x = COMX;
        centerOfMass.y = COMY;
        centerOfMass.z = COMZ;
        rigidbody.centerOfMass = centerOfMass;

        mogaManagerObject = GameObject.Find("MogaControllerManager");
        Input = gameObject.GetComponent(typeof(Moga_Input)) as Moga_Input;
        if (mogaManagerObject != null)
        {
            mogaManagerScript = mogaManagerObject.GetComponent<Moga_ControllerManager>();

            if (mogaManagerScript != null)
            {
                // Checked only here, so a controller connected after Start is not picked up by
                // this script.
                mogaFound = mogaManagerScript.isControllerConnected();
                Moga_Input.RegisterMogaController();
            }
        }

    }

    void FixedUpdate()
    {
        myGear = CurrentGear;
        Vector3 centerOfMass = rigidbody.centerOfMass;
        centerOfMass.x = COMX;
        centerOfMass.y = COMY;
        centerOfMass.z = COMZ;
        rigidbody.centerOfMass = centerOfMass;

    }

    void Update()
    {
        NavigateTowardsWaypoint();
        // Drag grows with speed while any wheel touches ground, e.g. 50 m/s gives 0.2; when
        // airborne the last value stays.
        if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded)
            rigidbody.drag = rigidbody.velocity.magnitude / 250;

        // Absolute mean rear-wheel rpm times gear and differential ratio, e.g. 300 rpm * 2.0 *
        // 3.21 = 1926.
        EngineRPM = (Mathf.Abs((BackLeftWheel.rpm + BackRightWheel.rpm) / 2) * GearRatio[CurrentGear]) * DifferentialRatio;
        ShiftGears();
        // Pitch follows RPM as a fraction of the maximum, e.g. 3500/7000 gives 0.5, capped at 1.5.
        audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0;
        if (audio.pitch > 1.5f) audio.pitch = 1.5f;

        if (Application.platform == RuntimePlatform.Android)
        {
            if (mogaFound == false)
            {
                // Torque is EngineTorque*100*ratio*differential*input, e.g. 600*100*2*3.21*1 =
                // 385200; the sign here is negated, unlike the Moga branch below.
                BackLeftWheel.motorTorque = (-EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * mototrInput;
                BackRightWheel.motorTorque = (-EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * mototrInput;
            }
            if (mogaFound == true)
            {
                BackLeftWheel.motorTorque = (EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * Moga_Input.GetAxis("Vertical");
                BackRightWheel.motorTorque = (EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * Moga_Input.GetAxis("Vertical");

            }
            
        }

        else
        {
            // Torque changes only while grounded; in the air the previous torque keeps applying.
            if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded)
            {
                BackLeftWheel.motorTorque = (-EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * Moga_Input.GetAxis("Vertical");
                BackRightWheel.motorTorque = (-EngineTorque * 100f * GearRatio[CurrentGear]) * DifferentialRatio * Moga_Input.GetAxis("Vertical");
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (mogaFound == true)
            {
                // Steering ranges: ±20 degrees from the Moga stick, 40 times the tilt x from the
                // accelerometer, or ±35 on other platforms.
                FrontLeftWheel.steerAngle = 20f * Moga_Input.GetAxis("LookHorizontal");
                FrontRightWheel.steerAngle = 20f * Moga_Input.GetAxis("LookHorizontal");
            }
            else
            {
                FrontLeftWheel.steerAngle = 40 * (Moga_Input.acceleration.x);
                FrontRightWheel.steerAngle = 40 * (Moga_Input.acceleration.x);

            }

            
        }
        else
        {
            FrontLeftWheel.steerAngle = 35f * Moga_Input.GetAxis("Horizontal");
            FrontRightWheel.steerAngle = 35f * Moga_Input.GetAxis("Horizontal");
        }
        
        // Every touch can overwrite mototrInput, so the last touch processed wins; only a
        // stationary touch drives, and any touch ending resets input to 0.
        foreach (Touch touch in Moga_Input.touches)
        {
            if (touch.phase == TouchPhase.Stationary && myfarword.HitTest(touch.position))
            {
                if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded)
                {
                    mototrInput = 1;
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (myfarword != null)
                    mototrInput = 0;
            }

            if (touch.phase == TouchPhase.Stationary && myback.HitTest(touch.position))
            {
                // Reverse needs both rear wheels grounded, while forward accepts any grounded
                // wheel.
                if (BackLeftWheel.isGrounded && BackRightWheel.isGrounded)
                {
                    mototrInput = -1;
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (myback != null)
                    mototrInput = 0;
            }
        }

    }

    /// <summary>
    /// At or above MaxEngineRPM, picks the lowest-index gear whose RPM would fall below the
    /// maximum; at or below MinEngineRPM, the highest-index gear above the minimum; if none
    /// qualifies the gear stays. With ratios [3,2,1], wheel rpm 1200 and differential 3.21, gears
    /// give 11556, 7704 and 3852 RPM, so it shifts to gear 2.
    /// </summary>
    void ShiftGears()
    {
        int AppropriateGear;

        if (EngineRPM >= MaxEngineRPM)
        {
            AppropriateGear = CurrentGear;

            for (int i = 0; i < GearRatio.Length; i++)
            {
                if ((Mathf.Abs((BackLeftWheel.rpm + BackRightWheel.rpm) / 2) * GearRatio[i]) * DifferentialRatio < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }

            }

            CurrentGear = AppropriateGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            AppropriateGear = CurrentGear;

            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if ((Mathf.Abs((BackLeftWheel.rpm + BackRightWheel.rpm) / 2) * GearRatio[j]) * DifferentialRatio > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }
    }
    void GetWaypoints()
    {
        // The result includes the container's own transform, hence the length minus one; nested
        // descendants are included too, in hierarchy order.
        Transform[] PotentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();

        waypoints = new Transform[PotentialWaypoints.Length - 1];

        int counter = 0;

        foreach (Transform PotentialWaypoint in PotentialWaypoints)
        {
            if (PotentialWaypoint != waypointContainer.transform)
            {
                waypoints[counter] = PotentialWaypoint;
                counter++;
            }
        }
    }

    void NavigateTowardsWaypoint()
    {

        // The car's own height replaces the waypoint's, so only horizontal offset counts toward
        // dist.
        Vector3 waypointPositionRelativeToTransform = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint] 
            .position.x, transform.position.y, waypoints[currentWaypoint].position.z));

        // wayPoint is the waypoint last reached, or waypoint 0 at the start and right after
        // wrapping.
        if (currentWaypoint > 0)
            wayPoint = waypoints[currentWaypoint - 1];
        else
            wayPoint = waypoints[currentWaypoint];


        if (waypointPositionRelativeToTransform.magnitude < dist)
        {
            currentWaypoint++;
            // Counts every waypoint reached and, unlike currentWaypoint, never wraps.
            myWayPoint++;
            if (currentWaypoint >= waypoints.Length)
                currentWaypoint = 0;
        }
    }

    void OnGUI()
    {
        // Compute rescale factors
        float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
        // Rescale all screen objects by setting the matrix property of the GUI object
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

        // The reset takes effect only when the button is clicked and the cooldown flag is set.
        if (GUI.Button(ResetR, string.Empty, ResetStyle) && reset)
        {
            transform.position = wayPoint.position;
            transform.rotation = wayPoint.rotation;

            reset = false;
            StartCoroutine(Reset());
        }
    }

    IEnumerator Reset()
    {
        // Keeps the button inactive for two seconds after a reset.
        yield return new WaitForSeconds(2);
        reset = true;
    }
}
