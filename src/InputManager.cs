/*
 * Turns held left and right input into a smoothed rotation of the level and of the Cado transform
 * about the world origin. Steering sources call IncrementInput each frame while held, ramping
 * normalizedInput toward +1 for left or -1 for right, and ResetInput on release, which reports the
 * hold time through EventManager. While playing, Update decays the value toward zero when no input
 * is active and rotates both transforms by it. InsertRefferenceToCado must be called before play,
 * since RotateLevel uses that transform.
 */
using UnityEngine;

/// <summary>
/// InputManager
/// Manages all Input Events that happen in play mode
/// </summary>
public class InputManager: MonoBehaviour {
    public const float ControlSensivity = 110;
    /// <summary>
    /// Seconds each side has been held since its last release; ResetInput reports and zeroes them.
    /// </summary>
    public float RightInputHeldDown;
    public float LeftInputHeldDown;

    public const float RotatingSpeed = 110;
    public const float SpeedIncrement = 20;
    private const float CadoFollowLevelPercent = 0.8f;

    public Transform Level;

    /// <summary>
    /// Signed steering value, positive for left and negative for right; the two side values track
    /// each direction's share so Deccelerate knows which way to decay.
    /// </summary>
    private float normalizedInput;
    private float normalizedInputLeft;
    private float normalizedInputRight;

    private Transform cado;

    private bool inputActive;

    public GameObject LeftArrow;
    public GameObject RightArrow;

    private bool steeringArrowsActive;
    public bool SteeringArrowsActive {
        get { return steeringArrowsActive; }
        private set { steeringArrowsActive = value; }
    }


    public static InputManager Instance;
    private readonly float halfWidth = Screen.width*0.5f;

    private void Awake() {
        Instance = this;
        LeftArrow = GameObject.Find("SteeringArrowLeft");
        RightArrow = GameObject.Find("SteeringArrowRight");
    }

    private void Start() {
        ShowSteeringArrows(false);
    }

    private void Update() {
        // Outside Playing only the combined value is zeroed and neither transform turns; the side
        // values keep theirs.
        if(GameManager.Instance.CurrentGameState != GameState.Playing) {
            if(normalizedInput != 0) {
                normalizedInput = 0;
            }
            return;
        }
        if(!inputActive) {
            Deccelerate();
        }
        RotateLevel();
    }

    public void IncrementInput(InputType input) {
        // inputActive stays true until a ResetInput call, suspending Deccelerate while a side is
        // held.
        inputActive = true;
        switch(input) {
            case InputType.LeftInput:
                LeftInputHeldDown += Time.deltaTime;
                SetNormalizedInput(true);
                break;
            case InputType.RightInput:
                RightInputHeldDown += Time.deltaTime;
                SetNormalizedInput(false);
                break;
        }
    }

    public void ResetInput(InputType input) {
        // Releasing either side clears inputActive even if the other is still held; a left release
        // reports OnRotate(false, ...) and a right release OnRotate(true, ...).
        inputActive = false;
        switch(input) {
            case InputType.LeftInput:
                EventManager.Instance.OnRotate(false, LeftInputHeldDown);
                LeftInputHeldDown = 0;
                break;
            case InputType.RightInput:
                EventManager.Instance.OnRotate(true, RightInputHeldDown);
                RightInputHeldDown = 0;
                break;
        }
    }


    public void ShowSteeringArrows(bool toggle) {
        LeftArrow.SetActive(toggle);
        RightArrow.SetActive(toggle);
        SteeringArrowsActive = toggle;
    }


    private void RotateLevel() {
        // Cado turns at 80% of the level's rate; example: at full input and 60 fps the level turns
        // 110 / 60 ≈ 1.83 degrees per frame and Cado about 1.47.
        Level.RotateAround(Vector3.zero, Vector3.forward, ControlSensivity*normalizedInput*Time.deltaTime);
        cado.RotateAround(Vector3.zero, Vector3.forward, (ControlSensivity*CadoFollowLevelPercent)*normalizedInput*Time.deltaTime);
    }

    /// <summary>
    /// Ramps at 20 units per second, so full input from zero takes about 0.05 seconds; the bound is
    /// checked before adding, so the value can pass ±1 by one step until the next call clamps it.
    /// </summary>
    private void SetNormalizedInput(bool isLeft) {
        if(isLeft) {
            if(normalizedInput < 1) {
                normalizedInputLeft += SpeedIncrement*Time.deltaTime;
                normalizedInput += SpeedIncrement*Time.deltaTime;
            } else {
                normalizedInput = 1;
                normalizedInputLeft = 1;
            }
            if(normalizedInputRight > 0) {
                normalizedInputRight -= SpeedIncrement*Time.deltaTime;
            } else {
                normalizedInputRight = 0;
            }
        } else {
            if(normalizedInput > -1) {
                normalizedInput -= SpeedIncrement*Time.deltaTime;
                normalizedInputRight += SpeedIncrement*Time.deltaTime;
            } else {
                normalizedInput = -1;
                normalizedInputRight = 1;
            }
            if(normalizedInputLeft > 0) {
                normalizedInputLeft -= SpeedIncrement*Time.deltaTime;
            } else {
                normalizedInputLeft = 0;
            }
        }
    }

    private void Deccelerate() {
        // Decays at the same 20 per second, copying the result into the active side value; once
        // that side value reaches zero or below, the last branch zeroes everything, absorbing any
        // overshoot past zero.
        if(normalizedInputLeft > 0) {
            normalizedInput -= SpeedIncrement*Time.deltaTime;
            normalizedInputLeft = normalizedInput;
        } else if(normalizedInputRight > 0) {
            normalizedInput += SpeedIncrement*Time.deltaTime;
            normalizedInputRight = -normalizedInput;
        } else {
            normalizedInput = 0;
            normalizedInputRight = 0;
            normalizedInputLeft = 0;
        }
    }

    public void InsertRefferenceToCado(Transform cado) {
        this.cado = cado;
    }
}
