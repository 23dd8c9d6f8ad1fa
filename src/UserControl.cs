/*
 * Drives the player's cue in a pool scene. Update turns mouse or single-touch input into one of
 * four actions: orbiting the camera, pulling the stick back, setting spin on an on-screen disc, or
 * switching to a top camera. While aiming, it casts along the shot direction to place a ghost ball
 * and guide lines where contact is predicted. On release with enough pull it pushes the white
 * ball, clears controlflag and, in network mode, sends the shot values. FixedUpdate then waits for
 * the white ball to reach the predicted contact point and rewrites velocities. LateUpdate keeps
 * the stick pivot and hiddenPoint 0.6 units behind the white ball, and OnGUI draws the spin disc
 * and offsets the stick tip.
 */
using UnityEngine;

[System.Serializable]
public class UserControl : MonoBehaviour {

    /// <summary>
    /// Pivot that carries the stick; its yaw is copied to hiddenPoint in LateUpdate, so it sets the
    /// shot direction.
    /// </summary>
    GameObject stickParent;
    GameObject stick;
    GameObject whiteBall;
    GameObject userCamera;
    GameObject topCamera;
    /// <summary>
    /// hiddenPoint.transform.forward is the direction used for the shot force, the prediction casts
    /// and the camera sector.
    /// </summary>
    GameObject hiddenPoint;
    public GameObject targetObject;
    public GameObject testBall;
    Transform startPoint;
    Transform endPoint;
    /// <summary>
    /// Receives ballhitflag when a shot is taken, and is disabled on the shot in offline mode.
    /// </summary>
    public gameplay control;
    /// <summary>
    /// True while the top camera renders; it changes how drag input is read and which camera builds
    /// the pick ray.
    /// </summary>
    public bool activateTopCamera;
    Ray ray;
    Vector3 storedhitPosition;
    public LayerMask ignoreLayer;
    public Collider boundryCollider;
    public Texture whiteTexture;
    public Texture redTexture;
    public Texture2D whiteArrow;
    public Texture2D greenArrow;
    public Transform leftArrow, ArrowRight, ArrowLeft;
    float length;
    /// <summary>
    /// PlayerPrefs "Network" value; 0 selects the offline rules and force multipliers, any other
    /// value the network path.
    /// </summary>
    int network;
    Vector3 startPosition, linedirection, afterhitPosition;

    public Transform line;
    public Transform line2;
    public Transform mainLine;
    public GameObject horizontalHand;
    public GameObject TopToDownAn;
    public bool horizontalTute;

    float widthFactor;
    float heightFactor;

    //width,height=Current player screenResolution
    public void Awake() {
        // The stick's StartPoint and EndPoint child transforms, looked up by name once.
        startPoint = gameObject.transform.FindChild("StartPoint");
        endPoint = gameObject.transform.FindChild("EndPoint");

        network = PlayerPrefs.GetInt("Network");
        // Hides all four guide objects; the network check below turns them back on.
        if (PlayerPrefs.GetInt("GuideLines") == 1 || PlayerPrefs.GetInt("GuideLines") == 0) {
            line.renderer.enabled = false;
            line2.renderer.enabled = false;
            mainLine.renderer.enabled = false;
            testBall.renderer.enabled = false;
        }

        // In network mode the guides are turned on whatever GuideLines holds.
        if (network != 0) {

            line.renderer.enabled = true;
            line2.renderer.enabled = true;
            mainLine.renderer.enabled = true;
            testBall.renderer.enabled = true;
        }

        // width and height are cached here so the GUI layout below can use them before the first
        // OnGUI call.
        width = Screen.width;
        height = Screen.height;
        // Scale factors against a 768x576 reference; at 1536 pixels wide widthFactor is 2, which
        // doubles the top-camera button.
        widthFactor = Screen.width / 768f;
        heightFactor = Screen.height / 576f;

        stickParent = GameObject.Find("Stick_pivotcenter");
        stick = GameObject.Find("User_stick");
        whiteBall = GameObject.Find("whiteball");
        userCamera = GameObject.Find("userCamera");
        topCamera = GameObject.Find("topCamera");
        hiddenPoint = GameObject.Find("hiddenpoint");

        controlflag = true;

        // Places the spin disc in GUI coordinates (origin top-left), scaled from a 754x566 layout.
        // On a 754x566 screen it sits at (4,465) with size 100, the red dot is 20, and centerPoint
        // is (54,515).
        whiteTypos = 465 * height / 566;
        whiteTxpos = 4 * width / 754;

        whiteTwidth = 100 * width / 754;
        redTwidth = 20 * width / 754;

        centerPoint = new Vector2(whiteTxpos + whiteTwidth / 2, whiteTypos + whiteTwidth / 2);
        // The red dot starts centred: its top-left corner is half a dot up and left of
        // centerPoint, e.g. (44,505).
        redPoint = new Vector2(centerPoint.x - redTwidth / 2, centerPoint.y - redTwidth / 2);
        // Four camera poses, each looking down at 45 degrees. Their yaws 0, 270, 180 and 90 face
        // +Z, -X, -Z and +X, the same directions as cameraposnumber sectors 0 to 3 set on a shot.
        cameraTargetpos = new Vector3[] { new Vector3(-3, 27, -35), new Vector3(25, 27, 0), new Vector3(-3, 27, 30), new Vector3(-30, 27, -3) };
        cameraTargetangle = new Vector3[] { new Vector3(45, 0, 0), new Vector3(45, 270, 0), new Vector3(45, 180, 0), new Vector3(45, 90, 0) };
        matrixBackup = GUI.matrix;
        // line is hidden even in network mode, where line2, mainLine and testBall stay visible.
        line.renderer.enabled = false;
    }


    /// <summary>
    /// Defaults only; Awake replaces them with screen-scaled values.
    /// </summary>
    float whiteTxpos = 20, whiteTypos = 650;//white Ball tag

    float whiteTwidth = 100, redTwidth = 30;//tag size

    Vector2 centerPoint, redPoint;
    float targetHitangle;

    public bool controlflag;

    /// <summary>
    /// Set in Update and cleared on reset or in FixedUpdate once the predicted contact is reached;
    /// they select which action a drag performs and which correction FixedUpdate applies.
    /// </summary>
    bool
        displaySpinflag,//tag display on screen
        stickMoveflag,//stick move
        stickSpinflag,//isSpin applied
        ballHitflag,//ball hit
        boundryHitflag;//boundry hit

    public Vector3[] cameraTargetpos = new Vector3[4];
    public Vector3[] cameraTargetangle = new Vector3[4];

    /// <summary>
    /// Prediction results from Update's casts; FixedUpdate reads beforeHitwballpos and both
    /// after-hit directions to steer the balls after the shot.
    /// </summary>
    Vector3
        beforeHitwballpos,
        beforeHitballpos,
        afterHitwballdirection,
        afterHitballdirection,
        boundryHitnormal,
        wballVelocity;

    /// <summary>
    /// Distance from the white ball to the predicted cushion contact, updated only when the
    /// prediction hits a cushion; a shot with this under 1 uses the weaker force formula.
    /// </summary>
    float beforeHitwballdistance;

    /// <summary>
    /// Holds the camera's Euler angles at the moment of the shot.
    /// </summary>
    public Quaternion currentRotation = Quaternion.identity;

    float powerFactor;

    public void OnGUI()
    {//OnGUI handle the hit functions
        // Refreshed each GUI pass so resolution changes move the button and disc.
        width = Screen.width;
        height = Screen.height;
        if (displaySpinflag)
            if (controlflag && !activateTopCamera) {
                // The button sits at the bottom-right in GUI coordinates. Update tests the same
                // square with Input.mousePosition, whose origin is bottom-left.
                GUI.Button(new Rect(width - 50 * widthFactor, height - 50 * heightFactor, 50 * widthFactor, 50 * heightFactor), string.Empty, style);
            }
            else {
                GUI.Button(new Rect(width - 50 * widthFactor, height - 50 * heightFactor, 50 * widthFactor, 50 * heightFactor), string.Empty, style);
            }

        // Recomputed each pass from the current disc position and size.
        centerPoint = new Vector2(whiteTxpos + whiteTwidth / 2, whiteTypos + whiteTwidth / 2);
        if (displaySpinflag) {
            GUI.DrawTexture(new Rect(whiteTxpos, whiteTypos, whiteTwidth, whiteTwidth), whiteTexture);
            if (!stickSpinflag)
                GUI.DrawTexture(new Rect(redPoint.x, redPoint.y, redTwidth, redTwidth), redTexture);
            else {//stick move code
                Vector2 clickPoint;
                float angle;
                RaycastHit hit = new RaycastHit();
                Vector3 boundryPoint = stick.transform.position;

                // Input counts only inside the disc shrunk by half a dot, so the red dot stays on
                // the white disc. With sizes 100 and 20 that is a 40-pixel radius. Mouse y is
                // flipped into GUI coordinates.
                if (Vector2.Distance(centerPoint, new Vector2(Input.mousePosition.x, height - Input.mousePosition.y)) < whiteTwidth / 2 - redTwidth / 2 && Input.GetMouseButton(0)) {
                    clickPoint = new Vector2(Input.mousePosition.x - centerPoint.x, height - Input.mousePosition.y - centerPoint.y);

                    // Vector2.Angle gives 0 to 180 degrees. The cross product's z equals
                    // -clickPoint.y, so a click below centre (positive GUI y) gets a negative
                    // angle.
                    angle = Vector2.Angle(clickPoint, Vector2.right);
                    if (Vector3.Cross(new Vector3(clickPoint.x, clickPoint.y), Vector3.right).z < 0)
                        angle = -angle;
                    // With the stick pitched under 25 degrees any point in the disc works;
                    // steeper, only points above centre by more than half a dot move the tip.
                    if (stickParent.transform.eulerAngles.x < 25) {
                        redPoint = new Vector2(Input.mousePosition.x - redTwidth / 2, height - Input.mousePosition.y - redTwidth / 2);
                        // The tip moves in the stick's local XY plane in the clicked direction,
                        // with y flipped back to world-up. A 40-pixel offset gives 40/15000, about
                        // 0.0027 units.
                        stick.transform.localPosition = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0).normalized * (clickPoint.magnitude / 15000);
                    }
                    else if (height - Input.mousePosition.y < centerPoint.y - redTwidth / 2) {
                        redPoint = new Vector2(Input.mousePosition.x - redTwidth / 2, height - Input.mousePosition.y - redTwidth / 2);
                        stick.transform.localPosition = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0).normalized * (clickPoint.magnitude / 15000);
                    }
                }
                // If something lies within 18 units behind the stick, the stick and camera tilt up
                // by 3 degrees per second.
                if (Physics.Raycast(boundryPoint, -stick.transform.forward, out hit, 18, ignoreLayer)) {
                    // The stick tilts until its local pitch reaches 10 degrees.
                    if (stick.transform.localEulerAngles.x < 10) {
                        stick.transform.RotateAround(stick.transform.position, stick.transform.right, (3) * Time.deltaTime);
                    }
                    // The camera is raised while it is less than 10 degrees above the stick, then
                    // re-placed 20 units behind the white ball so it keeps orbiting the ball.
                    if (userCamera.transform.eulerAngles.x - stick.transform.eulerAngles.x < 10) {
                        userCamera.transform.eulerAngles = new Vector3(userCamera.transform.eulerAngles.x + 3 * Time.deltaTime, userCamera.transform.eulerAngles.y, userCamera.transform.eulerAngles.z);
                    }
                    userCamera.transform.position = Quaternion.Euler(userCamera.transform.eulerAngles.x, userCamera.transform.eulerAngles.y, 0) * new Vector3(0, 0, -20) + whiteBall.transform.position;
                }

                // This cast runs along the pivot's direction rather than the tilted stick's; when
                // it is clear, the stick's extra tilt is removed.
                if (!Physics.Raycast(boundryPoint, -stickParent.transform.forward, out hit, 18, ignoreLayer))
                    stick.transform.localEulerAngles = new Vector3(0, stick.transform.localEulerAngles.y, stick.transform.localEulerAngles.z);

                GUI.DrawTexture(new Rect(redPoint.x, redPoint.y, redTwidth, redTwidth), redTexture);
            }
        }
        else {
            // Without the spin display the dot recentres and the stick tip returns to the pivot
            // line.
            redPoint = new Vector2(centerPoint.x - redTwidth / 2, centerPoint.y - redTwidth / 2);
            stick.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Each unit of mouse axis turns the camera 200 * 0.02 = 4 degrees.
    /// </summary>
    float xSpeed = 200;//camera x-axis rotation speed
    float ySpeed = 200;//camera y-axis rotation speed    

    /// <summary>
    /// How far the stick is pulled back along its local -Z, kept in 0 to 0.15.
    /// </summary>
    public float stickShiftdistance;

    /// <summary>
    /// Pull strength used for the shot force; 0.05 is used when it is zero or less at release.
    /// </summary>
    float hitPower;
    /// <summary>
    /// Camera sector 0 to 3 chosen from the camera yaw when a shot is taken.
    /// </summary>
    public int cameraposnumber;

    public AudioClip stickHit;
    Matrix4x4 matrixBackup;

    float
        resetTime = 1,
        startX,
        startY,
        x,
        y;
    Quaternion rotation;

    /// <summary>
    /// Screen size in pixels, refreshed by Awake and OnGUI; Update reads these cached values.
    /// </summary>
    float 
        width, 
        height;

    public GameControl gamecontrol;
    public bool playerFirstShot;
    public SenderReceiver senderreceiver;
    bool firstTime = true;

    /// <summary>
    /// Moved to (-100,-100,-100) on a shot to take the stick out of view.
    /// </summary>
    public Transform mainStickParent;

    /// <summary>
    /// Their X scales are swapped between two sets of values when the camera mode changes.
    /// </summary>
    public Transform midPlane;
    public Transform leftPlane;
    public Transform rightPlane;

    public Rect stickRegionRect;

    /// <summary>
    /// Style for the camera-switch button drawn in OnGUI.
    /// </summary>
    public GUIStyle style;


    public void Update()
    {//Update handle the inputs and trajectory
        RaycastHit hit = new RaycastHit();

        // The camera toggle is only checked once OnGUI has been showing the spin disc, that is,
        // from the frame after input first became active.
        if (controlflag && displaySpinflag) {     
            boundryCollider.isTrigger = false;
            // Bottom-right square in screen coordinates (origin bottom-left), the same spot as the
            // button OnGUI draws.
            Rect topCameraRegion = new Rect(width - 50 * widthFactor, 0, 50 * widthFactor, 50 * heightFactor);
            if (!activateTopCamera) {
                if (Input.GetMouseButtonDown(0) && topCameraRegion.Contains(Input.mousePosition)) {
                    activateTopCamera = true;
                    userCamera.camera.enabled = false;
                    topCamera.camera.enabled = true;

                    midPlane.transform.localScale = new Vector3(0.007f, midPlane.transform.localScale.y, midPlane.transform.localScale.z);
                    leftPlane.transform.localScale = new Vector3(0.010f, leftPlane.transform.localScale.y, leftPlane.transform.localScale.z);
                    rightPlane.transform.localScale = new Vector3(0.010f, rightPlane.transform.localScale.y, rightPlane.transform.localScale.z);
                    // Returning here keeps the switching click from also acting as an aim or stick
                    // press in the same frame.
                    return;
                }
            }
            else if (Input.GetMouseButtonDown(0) && topCameraRegion.Contains(Input.mousePosition)) {
                activateTopCamera = false;
                userCamera.camera.enabled = true;
                topCamera.camera.enabled = false;
                midPlane.transform.localScale = new Vector3(0.002f, midPlane.transform.localScale.y, midPlane.transform.localScale.z);
                leftPlane.transform.localScale = new Vector3(0.014f, leftPlane.transform.localScale.y, leftPlane.transform.localScale.z);
                rightPlane.transform.localScale = new Vector3(0.014f, rightPlane.transform.localScale.y, rightPlane.transform.localScale.z);
                return;
            }
        }

        // Aim input only runs while control is held and at least one camera is on.
        if (controlflag && (userCamera.camera.enabled == true || topCamera.camera.enabled == true)) {
            // Record the world position of a click or touch
            if (!activateTopCamera)
                ray = userCamera.camera.ScreenPointToRay(Input.mousePosition);
            else
                ray = topCamera.camera.ScreenPointToRay(Input.mousePosition);
            // Tells OnGUI to draw the spin disc and the camera button from now on.
            displaySpinflag = true;

            if (Input.GetMouseButtonDown(0)) {
                // On iPhone a press counts only with exactly one touch, so pinches are ignored.
                if (Application.platform != RuntimePlatform.IPhonePlayer || Input.touchCount == 1) {    
                    // A press on a layer-11 collider other than a SidePlane starts a stick drag,
                    // and its point is stored as the reference for top-camera pulls.
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, ignoreLayer) && 
                        hit.collider.gameObject.layer == 11 && 
                        hit.collider.tag != "SidePlane" ) {
                        stickMoveflag = true;
                        storedhitPosition = hit.point;

                        // The drag tutorial appears once, offline only; the pref then stays at 1.
                        if (PlayerPrefs.GetInt("TopToDownAn") == 0 && PlayerPrefs.GetInt("Network") == 0) {
                            DestroyTut("RightToLeftHand(Clone)");
                            Instantiate(TopToDownAn, Vector3.zero, Quaternion.identity);
                            PlayerPrefs.SetInt("TopToDownAn", 1);
                            PlayerPrefs.SetString("Tout", "Tutorial_Off"); 
                        }
                    }
                    else {
                        // The spin picture is tested with the radius it is drawn at.
                        if (Vector2.Distance(new Vector2(Input.mousePosition.x, height - Input.mousePosition.y), centerPoint) < whiteTwidth / 2) {
                            // The disc is tested with its full radius here, but OnGUI moves the
                            // dot only within the radius less half a dot.
                            stickSpinflag = true;
                        }
                        else {
                            // A press elsewhere cancels both stick modes and recentres the spin
                            // and tip; such a drag then orbits the camera.
                            stickMoveflag = false;
                            stickSpinflag = false;                               
                            redPoint = new Vector2(centerPoint.x - redTwidth / 2, centerPoint.y - redTwidth / 2);
                            stick.transform.localPosition = Vector3.zero;
                        }
                    }
                }
            }
            else {// if stick is on move moethis code working

                if (Input.GetMouseButton(0)) {                        
                    if (Application.platform != RuntimePlatform.IPhonePlayer
                        || Input.GetTouch(0).phase == TouchPhase.Moved && Input.touchCount == 1) {
                        
                        // Holds Mouse Y (vertical motion), halved on screens wider than 1024
                        // pixels. It is used for pulling the stick and for camera pitch.
                        float horizontalsensitivity = 0;
                        
                        if (width <= 1024)
                            horizontalsensitivity = Input.GetAxis("Mouse Y");
                        else
                            horizontalsensitivity = Input.GetAxis("Mouse Y") / 2;
                        
                        // Holds Mouse X, halved the same way, and drives camera yaw.
                        float verticalsensitivity = 0;
                    
                        if (width <= 1024)
                            verticalsensitivity = Input.GetAxis("Mouse X");
                        else
                            verticalsensitivity = Input.GetAxis("Mouse X") / 2;
                        
                        if (stickMoveflag) {
                            // The body is empty; the cast exists to fill hit, which the top-camera
                            // branch below reads.
                            if (Physics.Raycast(ray, out hit, Mathf.Infinity, ignoreLayer)) {
                            
                            }

                            if (!activateTopCamera) {
                                // Dragging down pulls the stick back by 0.01 per axis unit, and
                                // hitPower follows the pull.
                                if(horizontalsensitivity < 0) {
                                    stickShiftdistance += Mathf.Abs(0.01f * Input.GetAxis("Mouse Y"));
                                    stickShiftdistance = Mathf.Clamp(stickShiftdistance, 0, 0.15f);
                                    stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, -stickShiftdistance);
                                    hitPower = stickShiftdistance;
                                }   
                                else if (horizontalsensitivity > 0) {
                                    stickShiftdistance -= 0.05f * Input.GetAxis("Mouse Y");
                                    stickShiftdistance = Mathf.Clamp(stickShiftdistance, 0, 0.15f);
                                    stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, -stickShiftdistance);
                                }
                                else if (horizontalsensitivity == 0) {
                                    hitPower -= 0.01f * Time.deltaTime;
                                    hitPower = Mathf.Clamp(hitPower, stickShiftdistance, 0.15f);
                                }
                            }
                            else  {
                                if (hit.collider == null || hit.collider.tag != "SidePlane") {
                                    // Vector from the current drag point back to the press point.
                                    Vector3 hitDirection = -(hit.point - storedhitPosition);
                                    float hitDistance = hitDirection.magnitude;

                                    // Pulling the pointer back along the aim within 60 degrees
                                    // sets the pull to 0.03 per unit of drag, so 4 units give
                                    // 0.12. Drags between 60 and 120 degrees leave the stick as it
                                    // is.
                                    if (Vector3.Angle(hitDirection, stick.transform.forward) < 60) {
                                        stickShiftdistance = 0.03f * hitDistance;

                                        stickShiftdistance = Mathf.Clamp(stickShiftdistance, 0, 0.15f);
                                        stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, -stickShiftdistance);
                                        hitPower = stickShiftdistance;
                                    }
                                    else if (Vector3.Angle(hitDirection, stick.transform.forward) > 120) {
                                        // Dragging forward past 120 degrees gives a negative value
                                        // that clamps to 0, returning the stick to rest.
                                        stickShiftdistance = -0.03f * hitDistance;
                                        
                                        stickShiftdistance = Mathf.Clamp(stickShiftdistance, 0, 0.15f);
                                        stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, -stickShiftdistance);
                                        hitPower = stickShiftdistance;
                                    }
                                }
                                else {
                                    // Dragging onto a SidePlane drops the stick drag and clears
                                    // pull and power.
                                    stickMoveflag = false;

                                    stick.transform.localEulerAngles = new Vector3(0, stick.transform.localEulerAngles.y, stick.transform.localEulerAngles.z);
                                    stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, 0);

                                    stickShiftdistance = 0;
                                    hitPower = 0;                                       
                                }

                            }
                        }
                        else if (!stickSpinflag) {

                            // Starts from the camera's current angles so other changes to the
                            // camera, such as the tilt in OnGUI, are kept.
                            Vector3 camRot = userCamera.transform.eulerAngles;

                            x = camRot.y;
                            y = camRot.x;

                            if (!activateTopCamera) {
                                // Otherwise, rotate the camera based on the player's drag
                                x += (verticalsensitivity) * xSpeed * 0.02F;
                                // Pitch is clamped to 0 to 85 degrees and kept at least 5 degrees
                                // above the stick pivot's pitch.
                                y = Mathf.Clamp(y - (horizontalsensitivity) * ySpeed * 0.02F, 0, 85);

                                if (y < stickParent.transform.eulerAngles.x + 5) {
                                    y = (stickParent.transform.eulerAngles.x + 5);
                                }
                            }
                            else {
                                // In the top view the yaw comes from where the pointer sits
                                // relative to hiddenPoint on screen, once it is more than 30
                                // pixels away.
                                Vector3 hiddenWpos = topCamera.camera.WorldToScreenPoint(hiddenPoint.transform.position);

                                Vector2 directionOfMove = Input.mousePosition - hiddenWpos;

                                if (directionOfMove.magnitude > 30) {
                                    if (directionOfMove.y > 0) {
                                        // Pointer straight right gives 180 and straight up gives
                                        // 90; the else branch gives 270 for straight down.
                                        x = 180 - Vector2.Angle(new Vector2(directionOfMove.x, directionOfMove.y), Vector2.right);
                                    }
                                    else {
                                        x = 180 + Vector2.Angle(new Vector2(directionOfMove.x, directionOfMove.y), Vector2.right);
                                    }                                        
                                }
                            }                            
                            // Applies x and y to the camera and stick pivot; LateUpdate then
                            // copies the pivot yaw to hiddenPoint.
                            Reorient();                           
                        }
                    }
                }
            }

            //Check the release of input function
            if (Input.GetMouseButtonUp(0) && stickMoveflag)
                if (stick.transform.localPosition.z != 0) {

                    // A pull beyond 0.01 shoots; a smaller non-zero pull is undone in the else
                    // branch.
                    if (stick.transform.localPosition.z < -0.01f) {//stick hit object

                        // The boundary collider becomes a trigger while balls move; it goes back
                        // to solid when aiming resumes.
                        boundryCollider.isTrigger = true;

                        // Ends aiming. Update stops reading input, and FixedUpdate starts tracking
                        // the predicted contact.
                        controlflag = false;

                        Vector3 currentCameradirection = userCamera.transform.forward;
                        currentCameradirection.y = 0;

                        // Signed yaw of the flattened camera view from +Z. The cross product's y
                        // equals the view's x, so facing -X gives a negative angle.
                        float cameraAngle = Vector3.Angle(currentCameradirection, Vector3.forward);

                        if (Vector3.Cross(Vector3.forward, currentCameradirection).y < 0)
                            cameraAngle = -cameraAngle;
                        // Quarters of the circle: about +Z gives 0, -X gives 1, -Z gives 2 and +X
                        // gives 3.
                        if (cameraAngle > -45 && cameraAngle <= 45)
                            cameraposnumber = 0;
                        else if (cameraAngle > -135 && cameraAngle <= -45)
                            cameraposnumber = 1;
                        else if (cameraAngle < -135 || cameraAngle >= 135)
                            cameraposnumber = 2;
                        else if (cameraAngle > 45 && cameraAngle <= 135)
                            cameraposnumber = 3;

                        currentRotation.eulerAngles = userCamera.transform.eulerAngles;

                        // The white ball is handed back to the physics engine before forces are
                        // applied.
                        whiteBall.rigidbody.useGravity = true;
                        whiteBall.rigidbody.isKinematic = false;

                        float debugPower = 0;

                        if (hitPower <= 0)
                            hitPower = .05f;

                        DestroyTut("TopToDown(Clone)");
                        DestroyTut("DragStickMessage(Clone)");
                        DestroyTut("ReleaseFinger(Clone)");

                        // The cast from the stick tip along its forward finds where the cue meets
                        // the ball; the tip's offset from the ball centre sets the spin.
                        Physics.Raycast(stick.transform.position, stick.transform.forward, out hit, Mathf.Infinity);
                        Vector3 forceAtPosition = hit.point - (whiteBall.transform.position);
                        Vector3 backSpinForce = Vector3.Cross(forceAtPosition, 100 * stick.transform.TransformDirection(Vector3.forward));
                        // Spin is the cross of the contact offset with 100 times the stick
                        // direction. A tip 0.2 below centre with forward +Z gives (-20,0,0), the
                        // opposite sign to a forward roll about +X.
                        whiteBall.rigidbody.angularVelocity = backSpinForce;

                        // A cushion within 1 unit of the white ball uses multiplier 600 instead of
                        // 1500. Offline, a non-break shot at full pull 0.15 gives 10*0.15*600 =
                        // 900 here and 7*0.15*1500 = 1575 in the other branch.
                        if (beforeHitwballdistance < 1 && boundryHitflag) {

                            float forcePower1 = 0;
                            if (network == 0)  {
                                // Offline break shots use 8; network shots use 6 in both branches.
                                if (gamecontrol.breakshot)
                                    forcePower1 = 8;
                                else
                                    forcePower1 = 10;
                            }
                            else
                                forcePower1 = 6;
                            whiteBall.rigidbody.AddForce(forcePower1 * hitPower * 600 * hiddenPoint.transform.forward);
                            mainStickParent.position = new Vector3(-100, -100, -100);
                            debugPower = forcePower1 * hitPower * 600;

                            if (network == 0)
                                control.enabled = false;

                            // Network play resets the peer collision count; offline play removes
                            // the unpause panel instead.
                            if (PlayerPrefs.GetInt("Network") != 0)
                                senderreceiver.collisionTimes = 0;
                            else
                                gamecontrol.RemoveUnpausePanel();

                            AudioSource.PlayClipAtPoint(stickHit, userCamera.transform.position, PlayerPrefs.GetFloat("gameSound"));
                        }
                        else {

                            float forcePower2 = 0;
                            if (network == 0) {
                                if (gamecontrol.breakshot)
                                    forcePower2 = 8;
                                else
                                    forcePower2 = 7;
                            }
                            else
                                forcePower2 = 6;
                            whiteBall.rigidbody.AddForce(forcePower2 * hitPower * 1500 * hiddenPoint.transform.forward);
                            mainStickParent.position = new Vector3(-100, -100, -100);

                            debugPower = forcePower2 * hitPower * 1500;

                            if (network == 0)
                                control.enabled = false;

                            if (PlayerPrefs.GetInt("Network") != 0)
                                senderreceiver.collisionTimes = 0;
                            else
                                gamecontrol.RemoveUnpausePanel();

                            AudioSource.PlayClipAtPoint(stickHit, userCamera.transform.position, PlayerPrefs.GetFloat("gameSound"));
                        }

                        // Guides are parked at (100,100,100) while balls move.
                        testBall.transform.position = new Vector3(100, 100, 100);
                        line.position = new Vector3(100, 100, 100);
                        line2.position = new Vector3(100, 100, 100);
                        mainLine.position = new Vector3(100, 100, 100);

                        mainLine.localScale = new Vector3(mainLine.localScale.x, mainLine.localScale.y, 1);
                        mainLine.transform.eulerAngles = Vector3.zero;

                        // Seven values: shot direction x, y, z, spin x, y, z, then the force
                        // magnitude.
                        float[] force = new float[] { hiddenPoint.transform.forward.x, hiddenPoint.transform.forward.y, hiddenPoint.transform.forward.z, backSpinForce.x, backSpinForce.y, backSpinForce.z, debugPower };
                        if (PlayerPrefs.GetInt("Network") != 0)
                            senderreceiver.SendVelocityAngularVelocity(force);

                        // The stick mesh is hidden until LateUpdate shows it again when control
                        // returns.
                        GameObject.Find("/Stick_pivotcenter/User_stick/stick").renderer.enabled = false;
                        control.ballhitflag = true;

                        stickSpinflag = false;
                        stickMoveflag = false;

                        if(PlayerPrefs.GetInt("Network") == 0)
                            gamecontrol.counting = true;

                        if (!playerFirstShot) {
                            playerFirstShot = true;
                        }
                    }
                    else {
                        // A pull too small to shoot resets the stick, and the return skips
                        // prediction for this frame.
                        stick.transform.localEulerAngles = new Vector3(0, stick.transform.localEulerAngles.y, stick.transform.localEulerAngles.z);
                        stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, 0);

                        stickShiftdistance = 0;
                        hitPower = 0;
                        return;
                    }
                }    
            // Prediction runs every aiming frame and moves testBall (the ghost ball) and the three
            // guide lines.
            if (controlflag) {
                RaycastHit ballhittingpredictionRay = new RaycastHit();
                // If the aim ray first meets the board and the white ball lies within 0.7 of that
                // board along its normal, the ball is pressed against the cushion it faces, so the
                // guides are hidden.
                if (Physics.Raycast(whiteBall.transform.position, hiddenPoint.transform.forward, out ballhittingpredictionRay, Mathf.Infinity, ignoreLayer)
                    && ballhittingpredictionRay.collider.tag == "board" && Physics.Raycast(whiteBall.transform.position, -ballhittingpredictionRay.normal, out ballhittingpredictionRay, Mathf.Infinity, ignoreLayer) && ballhittingpredictionRay.distance <= 0.7f)
                {//Using two raycasts to determine whether the ball is cue ball or end ball or boundry
                    line2.position = new Vector3(100, 100, 100);
                    line.position = new Vector3(100, 100, 100);
                    mainLine.position = new Vector3(100, 100, 100);
                    testBall.transform.position = whiteBall.transform.position;
                }
                else {
                    RaycastHit sphereCastingHit = new RaycastHit();
                    // A sphere of radius 0.498 is swept along the shot to find the first thing the
                    // white ball would touch.
                    if (Physics.SphereCast(whiteBall.transform.position, 0.498f, hiddenPoint.transform.forward, out sphereCastingHit, Mathf.Infinity, ignoreLayer))
                    {
                        float hitAngle;
                        // Set on every sweep hit, including cushions; FixedUpdate moves it only
                        // when ballHitflag is set.
                        targetObject = sphereCastingHit.collider.gameObject;
                        if (sphereCastingHit.collider.tag == "ball" || sphereCastingHit.collider.tag == "AIBall" || sphereCastingHit.collider.tag == "8Ball") {
                            ballHitflag = true;
                            boundryHitflag = false;

                            // Vector from the white ball to the centre of the ball it would
                            // strike.
                            Vector3 targetWballdistance = sphereCastingHit.transform.position - whiteBall.transform.position;
                            // Vector3.Angle returns degrees; Mathf.Deg2Rad converts them to radians
                            // for the Cos and Sin below.
                            hitAngle = Mathf.Deg2Rad * Vector3.Angle(targetWballdistance, hiddenPoint.transform.forward);

                            // Distance along the aim until the centres are 1 apart: d·cosθ −
                            // sqrt(1 − (d·sinθ)²). With d = 3 and θ = 0 this is 2. With d = 2 and
                            // sinθ = 0.3 it is 1.908 − 0.8 ≈ 1.11.
                            beforeHitwballpos = whiteBall.transform.position + (targetWballdistance.magnitude * Mathf.Cos(hitAngle) - Mathf.Sqrt(1 - targetWballdistance.magnitude * Mathf.Sin(hitAngle) * targetWballdistance.magnitude * Mathf.Sin(hitAngle))) * hiddenPoint.transform.forward;

                            // The struck ball leaves along the line from the contact position to
                            // its centre.
                            afterHitballdirection = (sphereCastingHit.transform.position - beforeHitwballpos).normalized;
                            // The white ball's path is the horizontal perpendicular to that line;
                            // crossing with up removes any vertical part.
                            afterHitwballdirection = Vector3.Cross(sphereCastingHit.transform.position - beforeHitwballpos, Vector3.up);
                            targetHitangle = Vector3.Angle(hiddenPoint.transform.forward, afterHitwballdirection);

                            // An angle above 90 means the perpendicular points back toward the
                            // shooter, so it is flipped. At exactly 90, a full hit, it is kept:
                            // the split below then gives the struck ball the whole speed.
                            if (targetHitangle <= 90)
                                afterHitwballdirection = Vector3.Cross(sphereCastingHit.transform.position - beforeHitwballpos, Vector3.up);
                            else if (targetHitangle > 90)
                                afterHitwballdirection = -Vector3.Cross(sphereCastingHit.transform.position - beforeHitwballpos, Vector3.up);

                            // Stored in radians. FixedUpdate gives the struck ball sin and the
                            // white ball cos of the speed. A 60-degree deflection gives about 0.87
                            // v and 0.5 v.
                            targetHitangle = Vector3.Angle(hiddenPoint.transform.forward, afterHitwballdirection);
                            targetHitangle = Mathf.Deg2Rad * targetHitangle;         

                            testBall.transform.position = beforeHitwballpos;

                            startPosition = beforeHitwballpos;
                            linedirection = afterHitwballdirection;
                            // line starts at the ghost ball and points along the white ball's
                            // deflection.
                            line.position = testBall.transform.position;
                            line.LookAt(line.position + afterHitwballdirection * 2);


                            // line2 starts at the struck ball and points along its predicted path.
                            line2.position = targetObject.transform.position;
                            line2.LookAt(line2.position + afterHitballdirection * 4);

                            mainLine.position = whiteBall.transform.position;

                            // The main line is scaled in Z to twice the distance from the white
                            // ball to the ghost ball and turned to face the ghost ball.
                            float mainlineLenght = (testBall.transform.position - whiteBall.transform.position).magnitude * 2;
                            mainLine.localScale = new Vector3(mainLine.localScale.x, mainLine.localScale.y, mainlineLenght);
                            mainLine.LookAt(testBall.transform.position);
                        }
                        else {
                            boundryHitflag = true;
                            ballHitflag = false;

                            hitAngle = Vector3.Angle(-sphereCastingHit.normal, hiddenPoint.transform.forward);
                            // The ghost ball sits 0.5 off the cushion surface along its normal,
                            // and the white ball's path reflects the aim about that normal.
                            beforeHitwballpos = sphereCastingHit.point + 0.5f * (sphereCastingHit.normal);
                            beforeHitwballdistance = Vector3.Distance(whiteBall.transform.position, beforeHitwballpos);
                            afterHitwballdirection = Vector3.Reflect(hiddenPoint.transform.forward, sphereCastingHit.normal).normalized;
                            boundryHitnormal = -(sphereCastingHit.normal).normalized;

                            testBall.transform.position = beforeHitwballpos;
                            line.position = testBall.transform.position;
                            line.LookAt(line.position + afterHitwballdirection * 2);

                            startPosition = beforeHitwballpos;
                            linedirection = afterHitwballdirection;


                            // No ball is struck, so line2 is parked.
                            line2.position = new Vector3(100, 100, 100);

                            mainLine.position = whiteBall.transform.position;
                            float mainlineLenght = (testBall.transform.position - whiteBall.transform.position).magnitude * 2;
                            mainLine.localScale = new Vector3(mainLine.localScale.x, mainLine.localScale.y, mainlineLenght);
                            mainLine.LookAt(testBall.transform.position);
                        }
                    }
                }
            }
        }
        else {
            displaySpinflag = false;
        }
    }

    public void FixedUpdate()
    {//FixedUpdate handle the velocity values of the collided objects and the forces to be applied after hit done
        // Runs only after a shot, comparing the white ball with the predicted contact point each
        // physics step.
        if (!controlflag) {            
            Vector3 backSpinForce = Vector3.zero;
            float cueBallContactDistance = 0;
            if (boundryHitflag) {
                cueBallContactDistance = Vector3.Distance(whiteBall.transform.position, beforeHitwballpos);
                // The distance is negated once the contact point lies behind the ball relative to
                // the aim, so overshooting in one step still triggers.
                if (Vector3.Angle(hiddenPoint.transform.forward, beforeHitwballpos - whiteBall.transform.position) > 90)
                    cueBallContactDistance = -cueBallContactDistance;

                // Within 0.05 of the cushion contact, the white ball keeps its speed, turns onto
                // the reflected path and loses its spin. Clearing the flag makes this happen once.
                if (cueBallContactDistance < 0.05f) {
                    boundryHitflag = false;

                    wballVelocity = whiteBall.rigidbody.velocity;
                    backSpinForce = whiteBall.rigidbody.angularVelocity;
                    whiteBall.rigidbody.velocity = wballVelocity.magnitude * afterHitwballdirection;
                    whiteBall.rigidbody.angularVelocity = Vector3.zero;
                }
            }
            if (ballHitflag) {
                Debug.DrawRay(targetObject.transform.position, afterHitballdirection, Color.red);
                Debug.DrawRay(beforeHitwballpos, afterHitwballdirection, Color.yellow);
                Debug.DrawLine(beforeHitwballpos, targetObject.transform.position, Color.red);
                Debug.DrawLine(beforeHitwballpos, whiteBall.transform.position, Color.red);



                cueBallContactDistance = Vector3.Distance(whiteBall.transform.position, beforeHitwballpos);
                
                if (Vector3.Angle(hiddenPoint.transform.forward, beforeHitwballpos - whiteBall.transform.position) > 90)
                    cueBallContactDistance = -cueBallContactDistance;

                // Zero or negative means the white ball has reached or passed the ghost position.
                if (cueBallContactDistance <= 0) {
                    ballHitflag = false;
                    
                    wballVelocity = whiteBall.rigidbody.velocity;
                    backSpinForce = whiteBall.rigidbody.angularVelocity;
                    // Speed is split by the predicted deflection angle; with a full hit, sin 90
                    // gives the struck ball the whole speed and the white ball none.
                    targetObject.rigidbody.velocity = wballVelocity.magnitude * Mathf.Sin(targetHitangle) * afterHitballdirection;
                    whiteBall.rigidbody.velocity = wballVelocity.magnitude * Mathf.Cos(targetHitangle) * afterHitwballdirection;
               
                    string colliderTag = null;

                    // The struck ball counts as a legal first touch when its tag is "ball", or
                    // "8Ball" once the points or score reach 7.
                    if (network == 0) { 
                        if (gamecontrol.playerpoints != 7)
                            colliderTag = "ball";
                        else
                            colliderTag = "8Ball";

                        if (targetObject.collider.tag == colliderTag) {
                            gamecontrol.playertrueCollision = true;
                            gamecontrol.anyBallTouched = true;
                        }
                    }
                    else {
                        if (senderreceiver.multiPlayerControl.myScore != 7)
                            colliderTag = "ball";
                        else
                            colliderTag = "8Ball";

                        if (targetObject.collider.tag == colliderTag) {
                            senderreceiver.trueballCollision = true;
                            senderreceiver.anyBallCollision = true;
                        }
                    }
                }
            }
        }
    }

    public void LateUpdate() {
        // Aiming state is rebuilt after Update and animations, each frame control is held.
        if (controlflag) {
            RaycastHit hit = new RaycastHit();

            // hiddenPoint takes the pivot's yaw and sits 0.6 behind the white ball, so its forward
            // is the flat shot direction.
            hiddenPoint.transform.eulerAngles = new Vector3(hiddenPoint.transform.eulerAngles.x, stickParent.transform.eulerAngles.y, hiddenPoint.transform.eulerAngles.z);
            hiddenPoint.transform.position = whiteBall.transform.position - 0.6f * hiddenPoint.transform.forward;

            if (!stickMoveflag) {
                stickParent.transform.position = whiteBall.transform.position - 0.6f * stickParent.transform.forward;
                // While the stick is not being dragged, a cast of up to 25 units behind the ball
                // checks for anything the stick would pass through.
                if (Physics.Raycast(whiteBall.transform.position, -hiddenPoint.transform.forward, out hit, 25, ignoreLayer)) {
                    float changeAngle = 0;
                    if (hit.collider.tag == "board" || hit.collider.tag == "Hole")
                        changeAngle = Mathf.Rad2Deg * Mathf.Atan(0.25f / (hit.point - whiteBall.transform.position).magnitude);
                
                    else if (hit.collider.tag == "ball" || hit.collider.tag == "AIBall" || hit.collider.tag == "8Ball")
                        changeAngle = Mathf.Rad2Deg * Mathf.Atan(0.6f / (hit.transform.position - whiteBall.transform.position).magnitude);
                
                    // Mathf.LerpAngle clamps t to 1, so the pitch is set straight to changeAngle.
                    float posAngle = Mathf.LerpAngle(stickParent.transform.eulerAngles.x, changeAngle, 2);
                    stickParent.transform.eulerAngles = new Vector3(posAngle, stickParent.transform.eulerAngles.y, stickParent.transform.eulerAngles.z);
                }
                else
                    stickParent.transform.eulerAngles = new Vector3(0, stickParent.transform.eulerAngles.y, stickParent.transform.eulerAngles.z);		            
            }

            // The stick mesh is shown again while control is held, undoing the hide done on a
            // shot.
            GameObject.Find("/Stick_pivotcenter/User_stick/stick").renderer.enabled = true;
        }

        // The horizontal-drag tutorial appears once, offline only.
        if (PlayerPrefs.GetInt("HrtuteShow") == 0 && PlayerPrefs.GetInt("Network") == 0) {
            PlayerPrefs.SetInt("HrtuteShow", 1);
            Instantiate(horizontalHand, Vector3.zero, Quaternion.identity);
        }
    }

    public void Reorient() {
        // Camera pitch y and yaw x; the camera orbits 20 units behind the white ball along that
        // rotation.
        rotation = Quaternion.Euler(y, x, 0);
        userCamera.transform.rotation = rotation;
        userCamera.transform.position = rotation * new Vector3(0.0f, 0.0f, -20) + whiteBall.transform.position;
        // Clears the stick's local pitch and then its local yaw, so the stick lines up with its
        // pivot.
        stick.transform.localEulerAngles = new Vector3(0, stick.transform.localEulerAngles.y, stick.transform.localEulerAngles.z);
        stick.transform.localEulerAngles = new Vector3(stick.transform.localEulerAngles.x, 0, stick.transform.localEulerAngles.z);
        // The pivot takes the camera yaw but keeps its own pitch, then is set 0.6 units behind the
        // ball along its new forward.
        stickParent.transform.rotation = Quaternion.Euler(stickParent.transform.eulerAngles.x, x, 0);
        stickParent.transform.position = whiteBall.transform.position - 0.6f * stickParent.transform.forward;
    }

    public void OnDrawGizmos() {
        Gizmos.color = Color.white;
        // Editor-only ray showing the white ball's predicted path after contact, from the ghost
        // position.
        Gizmos.DrawRay(startPosition, linedirection);
    }

    public void DestroyTut(string objectName) {
        // The "Tout" pref is set on every call, whether or not the object is found.
        PlayerPrefs.SetString("Tout", "Tutorial_Off");
        GameObject tutAnimation = GameObject.Find(objectName);
        if (tutAnimation != null) {
            Destroy(tutAnimation);
        }
    }
}
