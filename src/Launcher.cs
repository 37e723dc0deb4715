/*
 * Controls a two-handed climbing player. Input System callbacks store raw input, and Update runs a
 * fixed chain of checks that steer, grab, latch, release and walk. Holding jump runs the Launch
 * coroutine, which turns time spent on neutral, left and right input into a power and an angle.
 * Jump then sets the body velocity and releases every Grabber. The first grab starts GrabTimer. If
 * both hands still hold half a second later, TestLatch moves each hand from grabJoint to
 * grabFixedJoint, and StopGrabTimer cancels the countdown. Otherwise the timer releases
 * everything. The public bools are state shared by all of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
public class Launcher : MonoBehaviour
{
    [Header("Power Vars")]
    [SerializeField]
    float powerMultiplier = 10f;
    [SerializeField]
    float torqueMultipler = 10f;
    [SerializeField]
    float walkingSpeed = 1f;
    [SerializeField]
    float grabTime = 0.25f;
    [SerializeField]
    float handPower = 1000f;
    [SerializeField]
    float handPowerChange = 333f;

    [Header("Cached Refs")]
    [SerializeField]
    GameObject player;
    [SerializeField]
    Grabber hand;
    [SerializeField]
    GameObject realHand;
    [SerializeField]
    Grabber hand1;
    [SerializeField]
    GameObject realHand1;
    [SerializeField]
    GameObject head;

    GameStatus gameStatus;
    Grabber grabHand;
    Rigidbody2D rb;
    SpriteRenderer spriteRenderer;
    PlayerInput playerInput;

    [SerializeField]
    float latchedGrabRadius;
    [SerializeField]
    float naturalRotation;


    [Header("Arm Refs and Variables")]
    [SerializeField]
    HingeJoint2D leftArmJoint;
    [SerializeField]
    HingeJoint2D rightArmJoint;
    [SerializeField]
    float leftMotorSpeed;
    [SerializeField]
    float rightMotorSpeed;

    [SerializeField]
    HingeJoint2D leftHandJoint;
    [SerializeField]
    HingeJoint2D rightHandJoint;

    [Header("Public Bools")]
    public bool launching; //Player is currently launching
    public bool folding; //Player has started folding
    public bool grabbing= true; //Player is grabbing at least one wall
    public bool grabTimerActive; //The timer is currently active
    public bool latching = true; //Player is latching onto both walls
    public bool tryingGrab; //Player is attempting to grab a wall, but hands are not free
    public bool tryingLatch; //Player is attempting to latch onto walls
    public bool startingLaunch; //Player is starting the launch process
    public bool walking; //Player is walking and has both arms free
    public bool onGround; //Player is on ground
    public bool facingBlock; //Player is facing a solid block
    bool cameraTimerActive;
    bool usingGamepad = true;


    [Header("Controls")]
    [SerializeField]
    public float rawInputMovement;
    [SerializeField]
    public bool rawJump;
    [SerializeField]
    public bool rawGrab;
    [SerializeField]
    public bool rawUngrab;

    float startHeight;
    float endHeight;

    /// <summary>
    /// Speed below which CheckStopped may end a launch.
    /// </summary>
    float stoppedMoveDelta = 0.5f;

    string currentControlScheme;

    [SerializeField]
    GameObject currentBlock;

    /// <summary>
    /// Handles to the running coroutines let StopCoroutine stop the same instance; each is replaced
    /// by a fresh enumerator before restarting, because a finished one cannot run again.
    /// </summary>
    IEnumerator launchCoroutine;
    IEnumerator grabTimer;
    IEnumerator latchCoroutine;

    //MAIN
    #region Main
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        spriteRenderer = head.GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        playerInput = GetComponent<PlayerInput>();
        launchCoroutine = Launch();
        grabTimer = GrabTimer();
        latchCoroutine = TestLatch();
        // Starts with normal time and an open grab window of grabTime seconds.
        Time.timeScale = 1f;
        StartCoroutine(TimedGrab());
    }

    void Update()
    {
        // Order matters: grabs are tried before Latch inspects both hands, and the ground and
        // block casts set onGround and facingBlock before Walk reads them in the same frame.
        Control();
        TrySecondaryGrab();
        Latch();
        CheckGround();
        CheckStopped();
        CheckBlock();
        CheckPlayerIsInCamera();
        BreakGrab();
        SetArmColliders();
        Walk();
        StopGrabTimer();
        MotorDeteriorate();
    }
    #endregion

    // INPUTS
    #region Inputs
    public void OnJump(InputAction.CallbackContext value)
    {
        rawJump = value.ReadValueAsButton();
        // started fires once per press; the guards prevent a second charge while one is running or
        // the body is in flight.
        if (value.started && !startingLaunch && !launching)
        {
            gameStatus.SetPlayerPos(transform);
            launchCoroutine = Launch();
            StartCoroutine(launchCoroutine);
        }
    }

    public void OnGrab(InputAction.CallbackContext value)
    {
        rawGrab = value.ReadValueAsButton();
        // Ignored while a grab window is already open, so presses don't stack windows.
        if (value.started && !tryingGrab)
        {
            StartCoroutine(TimedGrab());
        }
    }

    public void OnUngrab(InputAction.CallbackContext value)
    {
        rawUngrab = value.ReadValueAsButton();
        if (value.started)
        {
            FullUngrab();
        }
    }

    public void OnMovement(InputAction.CallbackContext value)
    {
        // Only the x component is kept; positive means right.
        rawInputMovement = value.ReadValue<Vector2>().x;
    }
    #endregion

    //Top level functions
    #region Skeletal Functions

    void MotorDeteriorate()
    {
        // While either hand motor is on, both hands get the current handPower as max torque, and
        // then it drains. For example, 1000 at 333 per second lasts about 3 s before reaching the
        // 0 floor. Jump refills it to 1000.
        if (rightHandJoint.useMotor || leftHandJoint.useMotor)
        {
            // JointMotor2D is a struct, so it is copied, changed and assigned back.
            JointMotor2D motor = rightHandJoint.motor;
            motor.maxMotorTorque = handPower;
            rightHandJoint.motor = motor;
            motor = leftHandJoint.motor;
            motor.maxMotorTorque = handPower;
            leftHandJoint.motor = motor;
            if (handPower > 0)
            {
                handPower -= handPowerChange * Time.deltaTime;
            }
            if (handPower < 0)
            {
                handPower = 0f;
            }
        }
    }

    void StopGrabTimer()
    {
        // Holding with both hands, or holding nothing, cancels the countdown and restores the head
        // colour that GrabTimer flashes gray.
        if (latching || !grabbing)
        {
            if (grabTimerActive)
            {
                StopCoroutine(grabTimer);
                grabTimerActive = false;
                spriteRenderer.color = Color.white;
            }

        }
    }

    void SetArmColliders()
    {
        // A holding hand's collider is off and comes back once it lets go.
        if (hand.grabbing)
        {
            hand.collider.enabled = false;
        }
        else
        {
            hand.collider.enabled = true;
        }
        if (hand1.grabbing)
        {
            hand1.collider.enabled = false;
        }
        else
        {
            hand1.collider.enabled = true;
        }
    }

    void Walk()
    {
        // Walking needs ground below, a block along the body's own down axis, and no launch or
        // latch in progress.
        if (onGround && facingBlock && !launching && !startingLaunch && !latching && !tryingLatch)
        {
            walking = true;
        }
        else
        {
            walking = false;
        }
        if (walking)
        {
            if (rawInputMovement > 0f)
            {
                // Freezing rotation at naturalRotation keeps the body upright while horizontal
                // speed is set directly and vertical speed is kept.
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                player.transform.eulerAngles = new Vector3(0, 0, naturalRotation);
                rb.velocity = new Vector2(walkingSpeed, rb.velocity.y);
                hand.Walk(true);
                hand1.Walk(true);
            }
            else if (rawInputMovement < 0f)
            {
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                player.transform.eulerAngles = new Vector3(0, 0, naturalRotation);
                rb.velocity = new Vector2(-walkingSpeed, rb.velocity.y);
                hand.Walk(false);
                hand1.Walk(false);
            }
            else
            {
                // With no input rotation is released. currentBlock is set whenever facingBlock is
                // true, so the tag check has a target. On an ice block horizontal speed is kept,
                // so the body slides.
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                if (currentBlock.tag != "ice")
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }
        }
        else
        {
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }

    }

    void Control()
    {
        // While launching, right input adds negative torque, up to 360 degrees per second of spin.
        // During a launch while holding, spin is allowed only if at least one hand is off a wall.
        if (rawInputMovement > 0f)
        {
            if (launching && !grabbing)
            {
                if (rb.angularVelocity > -360f)
                {
                    rb.AddTorque(-torqueMultipler * Time.deltaTime);
                }
            }
            else if (launching && grabbing)
            {
                if (!hand.collidingWithWall || !hand1.collidingWithWall)
                {
                    if (rb.angularVelocity > -360f)
                    {
                        rb.AddTorque(-torqueMultipler * Time.deltaTime);
                    }
                }
            }
            // While holding but not latched, any horizontal input powers the hand motors; no input
            // turns them off.
            if (grabbing && !latching)
            {
                rightHandJoint.useMotor = true;
                leftHandJoint.useMotor = true;
            }
        }
        else if (rawInputMovement < 0)
        {
            if (launching && !grabbing)
            {
                if (rb.angularVelocity < 360f)
                {
                    rb.AddTorque(torqueMultipler * Time.deltaTime);
                }
            }
            else if (launching && grabbing)
            {
                if (!hand.collidingWithWall || !hand1.collidingWithWall)
                {
                    if (rb.angularVelocity < 360f)
                    {
                        rb.AddTorque(torqueMultipler * Time.deltaTime);
                    }
                }
            }
            if (grabbing && !latching)
            {
                rightHandJoint.useMotor = true;
                leftHandJoint.useMotor = true;
            }
        }
        else
        {
            rightHandJoint.useMotor = false;
            leftHandJoint.useMotor = false;
        }
        // During the grab window each hand touching a wall tries to grab it; Grab refuses a hand
        // that already holds.
        if (tryingGrab)
        {
            if (hand.collidingWall != null)
            {
                Grab(realHand, hand.collidingWall.GetComponent<Rigidbody2D>());
            }
            if (hand1.collidingWall != null)
            {
                Grab(realHand1, hand1.collidingWall.GetComponent<Rigidbody2D>());
            }
        }
    }

    #region Launch Control

    IEnumerator Launch()
    {
        // startingLaunch blocks OnJump from starting another charge until the launch finishes.
        startingLaunch = true;
        float totalTime = 1.0f;
        float total = 0f;
        float[] dirTime = new float[3];
        float p = 0f;
        float dir = 0f;
        for (int i = 0; i < 3; i++)
        {
            dirTime[i] = 0f;
        }
        // Charging lasts while jump is held, until 1 s of direction time is summed.
        while (total < totalTime && rawJump)
        {
            if (usingGamepad)
            {
                // Rumble grows with the charge; at half charge the motors get 0.25 and 0.05.
                Gamepad
                    .current
                    .SetMotorSpeeds(total / totalTime / 2f, total / totalTime / 10f);
            }
            // Left time goes to slot 1 and right time to slot 2; an Inverse preference other than
            // 0 swaps them, and GetInt returns 0 when the key is unset.
            if (rawInputMovement < 0f)
            {
                if (PlayerPrefs.GetInt("Inverse") == 0)
                {
                    dirTime[1] += Time.deltaTime;
                }
                else
                {
                    dirTime[2] += Time.deltaTime;
                }

            }
            else if (rawInputMovement > 0f)
            {
                if (PlayerPrefs.GetInt("Inverse") == 0)
                {
                    dirTime[2] += Time.deltaTime;
                }
                else
                {
                    dirTime[1] += Time.deltaTime;
                }
            }
            else
            {
                dirTime[0] += Time.deltaTime;
            }
            total = 0f;
            for (int i = 0; i < 3; i++)
            {
                total += dirTime[i];
            }
            // During the charge the head is pushed out by one fifth of the charge fraction, so 0.2
            // units at a full second.
            p = total / totalTime / 5f;
            // Example: 0.5 s neutral and 0.5 s right gives (1, 1) after dividing by total, so an
            // angle of 45 degrees. total stays 0 while paused, as no time passes; that counts as
            // straight up.
            Vector2 dirVect = total > 0f ? new Vector2((-1f * dirTime[1] + dirTime[2]) / total, (dirTime[0]) / total) : Vector2.up;
            // The extra -180 degrees puts the head opposite the launch direction; aiming straight
            // up (90) shows the head at -90, below the body.
            dir = Mathf.Atan2(dirVect.y, dirVect.x) * Mathf.Rad2Deg - 180f;
            head.transform.position = new Vector2(transform.position.x, transform.position.y) + p * new Vector2(Mathf.Cos(dir * Mathf.Deg2Rad), Mathf.Sin(dir * Mathf.Deg2Rad));
            yield return new WaitForEndOfFrame();
        }
        // The last frame can push total past totalTime, hence the clamp; releasing at 0.4 s gives
        // power 0.4.
        p = total / totalTime;
        if (p > 1f)
        {
            p = 1f;
        }
        // A charge held only while paused has total 0: no power, straight up.
        Vector2 d = total > 0f ? new Vector2((-1f * dirTime[1] + dirTime[2]) / total, (dirTime[0]) / total) : Vector2.up;
        // Unlike the preview, no 180-degree turn here: this is the real launch angle.
        dir = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
        // The hands jump first, and the body follows 0.33 s later.
        hand.Jump();
        hand1.Jump();
        yield return new WaitForSeconds(0.33f);
        head.transform.position = transform.position;
        if (usingGamepad)
        {
            Gamepad
                    .current
                    .SetMotorSpeeds(p, p);
        }
        Jump(p, dir);
        yield return new WaitForSeconds(0.1f);
        if (usingGamepad)
        {
            Gamepad.current.ResetHaptics();
        }

        // Cleared only after the 0.1 s rumble, unless Abort ends the charge earlier.
        startingLaunch = false;

        Debug.Log("Launch control ended with a time of " + total + " with " + dirTime[0] + " straight, " + dirTime[1] + " left, " + dirTime[2] + " right.");
    }
    #endregion

    #region Automated Grab Control
    /// <summary>
    /// Opens a grab window of grabTime seconds. Control grabs any touched wall during it, and
    /// TestLatch closes it early.
    /// </summary>
    IEnumerator TimedGrab()
    {
        tryingGrab = true;
        yield return new WaitForSeconds(grabTime);
        tryingGrab = false;
    }
    #endregion

    void BreakAim()
    {
        if (rb.velocity.magnitude > 1.0f && !launching)
        {
            Abort();
            Debug.Log("Player is moving again, jumping");
        }
    }

    void Abort()
    {
        // Abort must clear startingLaunch itself, because the stopped coroutine never reaches its
        // own reset.
        StopCoroutine(launchCoroutine);
        head.transform.position = transform.position;
        startingLaunch = false;
    }

    void CheckBlock()
    {
        // On a hit along the body's own down axis, the body's transform becomes a child of the hit
        // object; with no hit it is detached.
        RaycastHit2D hit = BlockCast();
        if (hit)
        {
            transform.parent = hit.transform;
            currentBlock = hit.collider.gameObject;

        }
        else
        {
            transform.parent = null;
            currentBlock = null;
        }
        // RaycastHit2D converts to true only when a collider was hit.
        facingBlock = hit;
    }

    void CheckPlayerIsInCamera()
    {
        Vector3 worldPos = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport values run 0 to 1 across the screen. A 0.1 margin is allowed on each side, and
        // z must be positive, meaning in front of the camera. Outside that, following is switched
        // on every frame.
        if (!(worldPos.x >= -0.1f && worldPos.x <= 1.1f && worldPos.y >= -0.1f && worldPos.y <= 1.1f && worldPos.z > 0.0f))
        {
            FindObjectOfType<FollowPlayer>().SetFollow(true);
            // A main camera above z -1 is sent to z -10.
            if (Camera.main.transform.position.z > -1.0f)
            {
                FindObjectOfType<FollowPlayer>().SetTarget(new Vector3(0f, 0f, -10f), 0.0f);
            }
            Debug.LogWarning("Player is out of view and will now be followed");
        }
    }


    IEnumerator CameraTimeCheck(float t)
    {
        cameraTimerActive = true;
        yield return new WaitForSeconds(t);
        cameraTimerActive = false;
    }

    void CheckGround()
    {
        // FlipCast looks down in world space, so ground is found at any body rotation. The body is
        // set upright only on ground, with no block along its own down axis, no launch and no hand
        // holding.
        RaycastHit2D hit = FlipCast();
        onGround = hit;
        if (onGround && !launching && !facingBlock && !grabbing)
        {
            Debug.Log("Flipping");
            transform.eulerAngles = new Vector3(0, 0, naturalRotation);
        }
    }

    // NON SKELETAL FUNCTIONS
    #region NonSkeletal Functions

    RaycastHit2D BlockCast()
    {
        // Only layers 10 and 11 are hit, within 2 units along the body's own down axis.
        int layerMask = (1 << 10) | (1 << 11);
        float dist = 2.0f;
        Debug.DrawRay(transform.position, -transform.up * dist, Color.red);
        return Physics2D.Raycast(transform.position, -transform.up, dist, layerMask);

    }
    RaycastHit2D FlipCast()
    {
        // Same layers and range as BlockCast, but along world down.
        int layerMask = (1 << 10) | (1 << 11);
        float dist = 2.0f;
        Debug.DrawRay(transform.position, Vector2.down * dist, Color.blue);
        return Physics2D.Raycast(transform.position, Vector2.down, dist, layerMask);

    }
    /// <summary>
    /// pos needs at least three entries (x, y, z); rot is the z angle in degrees.
    /// </summary>
    public void SetPlayerPos(float[] pos, float rot)
    {
        transform.position = new Vector3(pos[0], pos[1], pos[2]);
        transform.eulerAngles = new Vector3(0, 0, rot);
    }

    #endregion

    #region Grab/Latch Functions
    void Latch()
    {

        // Starts a half-second latch test once both hands hold and no test or latch is running.
        if (hand.grabbing && hand1.grabbing && !latching && !tryingLatch)
        {
            latchCoroutine = TestLatch();
            StartCoroutine(latchCoroutine);
        }
    }

    IEnumerator TestLatch()
    {
        tryingLatch = true;
        // Clearing tryingGrab stops Control from issuing grabs during the test.
        tryingGrab = false;
        yield return new WaitForSeconds(0.5f);
        tryingLatch = false;
        // Both hands must still be holding after the wait.
        if (hand.grabbing && hand1.grabbing)
        {
            latching = true;
            hand.grabRadius = latchedGrabRadius;
            Rigidbody2D wall= hand.collidingWall;
            // Each fixed joint copies the wall and anchor from its hand's grabJoint before that
            // joint is cleared below; clearing first would copy a zero anchor.
            hand.grabFixedJoint.connectedBody = wall;
            hand.grabFixedJoint.connectedAnchor = hand.grabJoint.connectedAnchor;
            hand1.grabRadius = latchedGrabRadius;
            wall = hand1.collidingWall;
            hand1.grabFixedJoint.connectedBody = wall;
            hand1.grabFixedJoint.connectedAnchor = hand1.grabJoint.connectedAnchor;

            hand.grabFixedJoint.enabled = true;
            hand1.grabFixedJoint.enabled = true;


            hand.grabJoint.enabled = false;
            hand.grabJoint.connectedBody = null;
            hand.grabJoint.connectedAnchor = new Vector2(0f, 0f);
            hand1.grabJoint.enabled = false;
            hand1.grabJoint.connectedBody = null;
            hand1.grabJoint.connectedAnchor = new Vector2(0f, 0f);
            Debug.Log("(grab) Latching");

        }
    }
    public void Grab(GameObject h, Rigidbody2D wall)
    {
        Collider2D wallCollider = wall.GetComponent<Collider2D>();
        Grabber grabber = h.GetComponentInParent<Grabber>();
        // A hand that already holds, or whose position lies inside the wall collider, is refused
        // and only logged.
        if (!grabber.grabbing && !wallCollider.OverlapPoint(h.transform.position))
        {
            grabHand = h.GetComponentInParent<Grabber>();
            grabbing = true;
            grabHand.grabbing = true;
            Debug.Log("Changing anchor");
            grabber.grabJoint.connectedBody = wall;
            Debug.Log("Ver very special spot on wall is " + wall.transform.InverseTransformPoint(wallCollider.ClosestPoint(grabber.hand.transform.position)));
            // The anchor is the wall collider's closest point to the hand, stored in the wall's
            // local space so it stays on the same spot of the wall.
            grabber.grabJoint.connectedAnchor = wall.transform.InverseTransformPoint(wallCollider.ClosestPoint(grabber.hand.transform.position));
            grabber.grabJoint.enabled = true;
            grabHand.StopWalking();
            // Only the first grab starts the countdown; a second hand grabbing does not restart
            // it.
            if (!grabTimerActive)
            {
                grabTimer = GrabTimer();
                StartCoroutine(grabTimer);
            }
            
            StartCoroutine(Rumble(0.25f, 0.1f, 0.25f));
            Debug.Log("(grab) " + h.name + " is grabbing");
        }
        else
        {
            Debug.Log(grabber.name + ".grabbing = " + grabber.grabbing + ". Hand is in wall: " + wallCollider.bounds.Contains(h.transform.position));
        }
    }
    public IEnumerator Rumble(float leftMotor, float rightMotor, float time)
    {
        // Without a gamepad the coroutine ends at once.
        if (usingGamepad)
        {
            Gamepad
            .current
            .SetMotorSpeeds(leftMotor, rightMotor);
            yield return new WaitForSeconds(time);
            Gamepad.current.ResetHaptics();
        }
        
    }
    void FullUngrab()
    {
        // Clears constraints on every Rigidbody2D in the scene, then releases both joints of every
        // Grabber and restores its grab radius.
        Rigidbody2D[] rbs = FindObjectsOfType<Rigidbody2D>();

        foreach (Rigidbody2D r in rbs)
        {
            r.constraints = RigidbodyConstraints2D.None;
        }
        Grabber[] grabbers = FindObjectsOfType<Grabber>();
        foreach (Grabber g in grabbers)
        {
            g.grabJoint.enabled = false;
            g.grabJoint.connectedBody = null;
            g.grabJoint.connectedAnchor = new Vector2(0, 0);
            g.grabFixedJoint.enabled = false;
            g.grabFixedJoint.connectedBody = null;
            g.grabFixedJoint.connectedAnchor = new Vector2(0, 0);
            g.grabbing = false;
            g.grabRadius = g.originalGrabRadius;
        }
        grabbing = false;
        latching = false;
        Debug.Log("Ungrabbing " + gameObject.name);
    }
    public void Ungrab(Grabber h)
    {
        // Releases one hand and cancels any charge. grabbing and latching are cleared for the
        // whole body.
        rb.constraints = RigidbodyConstraints2D.None;
        hand.rb.constraints = RigidbodyConstraints2D.None;
        hand1.rb.constraints = RigidbodyConstraints2D.None;
        Abort();
        h.grabJoint.enabled = false;
        h.grabJoint.connectedBody = null;
        h.grabJoint.connectedAnchor = new Vector2(0, 0);
        h.grabFixedJoint.enabled = false;
        h.grabFixedJoint.connectedBody = null;
        h.grabFixedJoint.connectedAnchor = new Vector2(0, 0);
        h.grabbing = false;
        h.grabRadius = h.originalGrabRadius;
        grabbing = false;
        latching = false;

    }
    IEnumerator GrabTimer()
    {
        Debug.Log("Starting Grab Timer");
        grabTimerActive = true;
        // Flashes the head gray faster and faster: 2 flashes of 0.625 s, 4 of 0.375 s and 8 of
        // 0.25 s, 4.75 s in all. Unless StopGrabTimer stops it first, it then releases everything.
        for (int i = 0; i < 2; i++)
        {
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.5f);
        }
        for (int i = 0; i < 4; i++)
        {
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.25f);
        }
        for (int i = 0; i < 8; i++)
        {
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.125f);
        }
        Debug.Log("Grab Timer ended and still not latching");
        FullUngrab();
        grabTimerActive = false;



    }

    void TrySecondaryGrab()
    {
        // When both hands touch walls and exactly one holds, both get another grab attempt if both
        // walls are on layer 10. The return skips the arm-motor step.
        if (hand.collidingWall && hand1.collidingWall)
        {

            if ((!hand.grabbing || !hand1.grabbing) && (hand.grabbing || hand1.grabbing))
            {

                if (hand.collidingWall.gameObject.layer == 10 && hand1.collidingWall.gameObject.layer == 10)
                {
                    Debug.Log("(grab) Trying secondary grab");
                    Grab(realHand, hand.collidingWall.GetComponent<Rigidbody2D>());
                    Grab(realHand1, hand1.collidingWall.GetComponent<Rigidbody2D>());
                }
                return;
            }
        }
        // If exactly one hand holds and at least one is off a wall, the arm joint motors run at
        // their set speeds.
        if (!hand.collidingWithWall || !hand1.collidingWithWall)
        {
            if ((!hand.grabbing || !hand1.grabbing) && (hand.grabbing || hand1.grabbing))
            {
                JointMotor2D tempRot = rightArmJoint.motor;
                tempRot.motorSpeed = rightMotorSpeed;
                rightArmJoint.motor = tempRot;
                rightArmJoint.useMotor = true;
                tempRot = leftArmJoint.motor;
                tempRot.motorSpeed = leftMotorSpeed;
                leftArmJoint.motor = tempRot;
                leftArmJoint.useMotor = true;
                return;
            }
        }
        // In every other case both arm motors are switched off together, checked through the right
        // one.
        if (rightArmJoint.useMotor)
        {
            rightArmJoint.useMotor = false;
            leftArmJoint.useMotor = false;
        }
    }

    void CheckStopped()
    {
        if (launching)
        {
            // A launch ends when both hands hold. It also ends when speed falls under
            // stoppedMoveDelta while both hands touch a wall or the body is on ground.
            if ((rb.velocity.magnitude < stoppedMoveDelta && ((hand.collidingWithWall && hand1.collidingWithWall) || onGround)) || (hand.grabbing && hand1.grabbing))
            {
                launching = false;
            }
            else if (rb.velocity.magnitude < stoppedMoveDelta && onGround)
            {
                launching = false;
            }
        }
    }

    public void Jump(float power, float direction)
    {
        float fallCutoff = 0.5f;
        gameStatus.AddJump();
        Debug.Log("(launch) Launching with a power value of " + power + ", and a direction of " + direction);
        // A jump starting more than 0.5 units below where the previous jump started counts as a
        // fall.
        endHeight = transform.position.y;
        if (endHeight < startHeight - fallCutoff)
        {
            gameStatus.AddFall();
            Debug.Log("(stats) Last jump was a fall");
        }

        Debug.Log("Prelaunch velocity = " + rb.velocity);
        if (currentBlock)
        {
            // On a block the launch is added to the block's velocity. For example, power 0.5,
            // multiplier 10 and direction 90 add (0, 5).
            rb.velocity = currentBlock.GetComponent<Rigidbody2D>().velocity + power * powerMultiplier * new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad), Mathf.Sin(direction * Mathf.Deg2Rad));
        }

        else
        {
            rb.velocity = power * powerMultiplier * new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad), Mathf.Sin(direction * Mathf.Deg2Rad));
        }
        launching = true;
        // The release runs after the velocity is set; startHeight is recorded for the next fall
        // check.
        FullUngrab();
        startHeight = transform.position.y;
        handPower = 1000f;
    }

    void BreakGrab()
    {
        float breakDist = 2f;
        // Releases hand when realHand is more than 2 units from the body while holding and not
        // charging.
        if (grabbing && !startingLaunch && (Vector2.Distance(transform.position, realHand.transform.position) > breakDist))
        {
            Ungrab(hand);
            Debug.Log("hand is to far and will break. Distance = " + Vector2.Distance(transform.position, realHand.transform.position));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Bump " + rb.velocity.magnitude);
        // Rumble scales with impact speed: 5 units per second gives 0.5 on the left motor for 0.25
        // s.
        StartCoroutine(Rumble(rb.velocity.magnitude / 10f, 0f, 0.25f));
    }

    #endregion

    public void OnControlsChanged()
    {
        Debug.Log("Controls changed");
        // Only a change of scheme acts, and rumble is enabled only for the scheme named Gamepad.
        if (playerInput.currentControlScheme != currentControlScheme)
        {
            currentControlScheme = playerInput.currentControlScheme;
            if (currentControlScheme == "Gamepad")
            {
                Debug.Log("Using gamepad");
                usingGamepad = true;
            }
            else
            {
                Debug.Log("Not using gamepad");
                usingGamepad = false;

            }
        }
    }
    #endregion
}
