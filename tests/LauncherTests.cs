/*
 * Checks of the player's charge-and-launch, grabbing and walking. Each test loads the Game scene,
 * some after setting a preference or a gamepad, and sends input commands. It then reads the body's
 * velocity, the hands' grab and joint state, the jump and fall counts and the gamepad rumble.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class LauncherTests : Play
{
    /// <summary>
    /// Makes a gamepad current and switches the player's control scheme to it, then tells the
    /// player the controls changed. The launch test reads the rumble through
    /// Gamepad.current.lowFrequency.
    /// </summary>
    static void PlugInGamepad()
    {
        Gamepad.current = new Gamepad();
        Player.GetComponent<PlayerInput>().currentControlScheme = "Gamepad";
        Player.OnControlsChanged();
    }

    [Fact]
    public void AFullChargeLaunchesInTheDirectionHeldAndCountsAJump()
    {
        Load("Game");
        PlugInGamepad();
        Do("ungrab", "move 1", "jump");
        Run(0.5f);
        // Half a second into the charge the rumble is between 0.2 and 0.3.
        Assert.InRange(Gamepad.current.lowFrequency, 0.2f, 0.3f);
        Do("move 0");
        Run(0.55f);
        Assert.True(Right.GetComponent<Animator>().GetBool("jump"));
        Assert.True(Left.GetComponent<Animator>().GetBool("jump"));
        Assert.Equal(0, Status.jumps);
        // No release is sent, so the full charge launches by itself within 0.5 s of the jump
        // animation starting, and only then is the jump counted.
        RunUntil(() => Status.jumps == 1, 0.5f);
        Vector2 v = Body.velocity;
        // Precision 1 accepts 9.95 to 10.05. The angle shows an up-and-right launch near 45°, even
        // though move was set back to 0 before it.
        Assert.Equal(10f, v.magnitude, 1);
        Assert.InRange(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 35f, 55f);
        Assert.True(Player.launching);
        // The rumble peaks at 1 at the launch and stops within 0.12 s.
        Assert.Equal(1f, Gamepad.current.lowFrequency);
        Run(0.12f);
        Assert.Equal(0f, Gamepad.current.lowFrequency);
    }

    [Fact]
    public void TheTimeHeldSetsThePower()
    {
        Load("Game");
        // Pressing and releasing jump while paused counts a jump with no time held, and that
        // launch has no speed.
        Do("ungrab", "pause", "jump", "release", "pause");
        RunUntil(() => Status.jumps == 1, 0.5f);
        Assert.Equal(0f, Body.velocity.magnitude);
        Run(0.5f);
        Do("jump");
        // Held for 0.28 s; precision 0 accepts a speed from 2.5 to 3.5, straight up since no
        // direction is held.
        Run(0.28f);
        Do("release");
        RunUntil(() => Status.jumps == 2, 0.5f);
        Assert.Equal(3f, Body.velocity.magnitude, 0);
        Assert.True(Body.velocity.y > 0 && System.Math.Abs(Body.velocity.x) < 0.01f);
    }

    [Fact]
    public void TheInversePreferenceSwapsLeftAndRight()
    {
        // Set before Load so it is in place when the scene starts. Holding right then launches
        // left, faster than 9.
        PlayerPrefs.SetInt("Inverse", 1);
        Load("Game");
        Do("ungrab", "move 1", "jump");
        RunUntil(() => Status.jumps == 1, 2);
        Assert.True(Body.velocity.x < -9f);
    }

    [Fact]
    public void ALaunchStartingOverHalfAUnitBelowThePreviousCountsAFall()
    {
        Load("Game");
        Transform player = Player.transform;
        player.position = new Vector3(0, 3, 0);
        // Each launch compares its start height with the previous launch's. 3 to 2.6 is a drop of
        // 0.4, so no fall; 2.6 to 2 is 0.6, over half a unit, so one fall. All three count as
        // jumps.
        Player.Jump(0, 0);
        player.position = new Vector3(0, 2.6f, 0);
        Player.Jump(0, 0);
        Assert.Equal(0, Status.falls);
        player.position = new Vector3(0, 2, 0);
        Player.Jump(0, 0);
        Assert.Equal(1, Status.falls);
        Assert.Equal(3, Status.jumps);
    }

    [Fact]
    public void GrabCatchesTheGroundAndBothHandsLatchThenUngrabLetsGo()
    {
        Load("Game");
        Do("ungrab");
        Assert.False(Right.grabbing || Left.grabbing || Player.latching);
        // Both hands catch the ground at once, joined to its body by grabJoint, with their own
        // colliders off.
        Do("grab");
        Assert.True(Right.grabbing && Left.grabbing);
        Assert.Equal(Named("Ground").GetComponent<Rigidbody2D>(), Right.grabJoint.connectedBody);
        Assert.False(Right.collider.enabled);
        // Within 0.5 s the grab becomes a latch: the fixed joints take over from grabJoint and the
        // reach grows from 0.3 to 0.5. Ungrab undoes all of it.
        Run(0.5f);
        Assert.True(Player.latching);
        Assert.True(Right.grabFixedJoint.enabled && Left.grabFixedJoint.enabled);
        Assert.False(Right.grabJoint.enabled);
        Assert.Equal(0.5f, Right.grabRadius);
        Do("ungrab");
        Assert.False(Right.grabbing || Left.grabbing || Player.latching || Right.grabFixedJoint.enabled);
        Assert.Equal(0.3f, Right.grabRadius);
    }

    /// <summary>A player hanging by its left hand beside the wall; the right hand reaches nothing.</summary>
    static void HangByTheLeftHand()
    {
        Load("Game");
        Do("ungrab");
        // Kinematic, so the body stays where it is put while the grab is made.
        Body.bodyType = RigidbodyType2D.Kinematic;
        Player.transform.position = new Vector3(-2.35f, 3, 0);
        Do("grab");
        Assert.True(Left.grabbing);
        Assert.False(Right.grabbing);
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(11, false)]
    public void TheOtherHandFollowsOnlyOnWallsOfLayer10(int layer, bool follows)
    {
        HangByTheLeftHand();
        Run(0.3f);
        // A wall for the right hand to reach. Its layer is set right after building, and only
        // layer 10 makes the free hand grab it within 0.1 s.
        Scenes.Block("Pillar", -1.2f, 3, 1, 5, 10).layer = layer;
        Run(0.1f);
        Assert.Equal(follows, Right.grabbing);
    }

    [Fact]
    public void OneHandAloneLetsGoWhenTheGrabTimerRunsOut()
    {
        HangByTheLeftHand();
        SpriteRenderer head = Named("Head").GetComponent<SpriteRenderer>();
        Assert.Equal(Color.gray.r, head.color.r);
        // A single hand holds for over 5 s but under 5.3 s. While it holds, the head is tinted
        // gray; it turns white again once the hand lets go.
        Run(5f);
        Assert.True(Left.grabbing);
        Run(0.3f);
        Assert.False(Left.grabbing);
        Assert.Equal(Color.white.r, head.color.r);
    }

    [Fact]
    public void ALatchStopsTheGrabTimer()
    {
        Load("Game");
        Do("ungrab", "grab");
        // 6 s is past the one-hand limit, so still holding shows that a latch stops the timer.
        Run(6f);
        Assert.True(Player.latching && Right.grabbing && Left.grabbing);
    }

    [Fact]
    public void AHandPulledAwayBreaksOffAndTheLatchIsNotConfirmed()
    {
        Load("Game");
        Do("ungrab", "grab");
        // Pulls the right hand 2.5 above the body, so it breaks off before the latch, which forms
        // within 0.5 s, can be confirmed.
        Right.transform.localPosition = new Vector3(0, 2.5f, 0);
        Run(0.6f);
        Assert.False(Right.grabbing);
        Assert.True(Left.grabbing);
        Assert.False(Player.latching);
    }

    [Fact]
    public void TheGripWeakensWhileTheMotorsRun()
    {
        HangByTheLeftHand();
        Do("move 1");
        Run(1f);
        // The second hinge joint on the hand is the one checked. Its motor torque falls from 667
        // after 1 s of moving to 0 by 4 s.
        HingeJoint2D wrist = Left.GetComponents<HingeJoint2D>()[1];
        Assert.True(wrist.useMotor);
        Assert.Equal(667f, wrist.motor.maxMotorTorque, 0);
        Run(3f);
        Assert.Equal(0f, wrist.motor.maxMotorTorque);
    }

    [Fact]
    public void LeftwardTorqueWhileGrabbingInFlightIsCapped()
    {
        Load("Game");
        Do("ungrab");
        Player.transform.position = new Vector3(0, 3, 0);
        // In flight, launching and grabbing, an angular velocity of 400 stays at 400 when steering
        // left.
        Player.launching = Player.grabbing = true;
        Body.angularVelocity = 400f;
        Do("move -1");
        Assert.Equal(400f, Body.angularVelocity);
    }

    [Fact]
    public void MovementWalksOnTheGroundAndLettingGoStops()
    {
        Load("Game");
        Do("move 1");
        // While the hands hold the ground, moving does nothing. After ungrab, the velocity follows
        // the input at a speed of 1 and stops at once on 0.
        Assert.Equal(0f, Body.velocity.x);
        Do("ungrab", "move 1");
        Assert.Equal(1f, Body.velocity.x);
        Assert.True(Right.GetComponent<Animator>().GetBool("walking"));
        Do("move -1");
        Assert.Equal(-1f, Body.velocity.x);
        Assert.False(Right.GetComponent<Animator>().GetBool("right"));
        Do("move 0");
        Assert.Equal(0f, Body.velocity.x);
    }

    [Fact]
    public void OnIceLettingGoSlides()
    {
        Load("Game");
        // On ground tagged ice, letting go keeps more than half of the speed of 1 instead of
        // stopping.
        Named("Ground").tag = "ice";
        Do("ungrab", "move 1", "move 0");
        Assert.True(Body.velocity.x > 0.5f);
    }
}
