/*
 * xUnit facts that drive the example Scene at 60 frames a second and check the scripts' effects
 * through velocity, capsule height, field of view, animator parameters, text and object state.
 * xUnit makes a new class instance per test, so each test builds a fresh Scene, whose constructor
 * resets the static Engine. Frames holds keys with the mouse still, while direct calls to
 * scene.Step add a mouse delta. Each 1/60 s frame runs at most one 0.02 s physics step.
 */
using System;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

public class JobTests
{
    readonly Scene scene = new Scene();

    void Frames(int frames, params KeyCode[] keys)
    {
        scene.Step(frames, new Vector2(), keys);
    }

    [Fact]
    public void WalkMovesAlongTheFacingAtWalkSpeed()
    {
        Frames(1, W);
        Assert.Equal(5, scene.rb.velocity.z, 3);
        // Mouse X 90 for one frame, with sensitivity 1, turns yaw to 90, so W then moves the
        // player along +X.
        scene.Step(1, new Vector2(90, 0));
        Frames(30, W);
        Assert.Equal(5, scene.rb.velocity.x, 3);
        Assert.Equal(0, scene.rb.velocity.z, 3);
    }

    [Fact]
    public void SprintGivesSprintSpeedAndWidensTheFieldOfView()
    {
        // Yaw -90 faces -X, hence the expected velocity of -8 at sprintSpeed and -5 at walkSpeed.
        scene.Step(1, new Vector2(-90, 0));
        Frames(60, W);
        Frames(60, W, LeftShift);
        Assert.Equal(-8, scene.rb.velocity.x, 3);
        Assert.InRange(scene.playerCam.fieldOfView, 99, 100);
        Frames(120, W);
        Assert.Equal(-5, scene.rb.velocity.x, 3);
        Assert.InRange(scene.playerCam.fieldOfView, 90, 90.1);
    }

    [Fact]
    public void CrouchLowersTheCapsuleAndBlocksSprint()
    {
        Frames(10, C);
        Frames(10, C, LeftShift, W);
        // 1 is crouchHeight and 2.5 is crouchSpeed; once C is released, the height returns to
        // defheight, 1.8.
        Assert.Equal(1, scene.cc.height);
        Assert.False(scene.movement.isSprinting);
        Assert.Equal(2.5, scene.rb.velocity.z, 3);
        Frames(10, W);
        Assert.Equal(1.8, scene.cc.height, 3);
        Assert.Equal(5, scene.rb.velocity.z, 3);
    }

    [Fact]
    public void JumpLiftsThePlayerOffTheGroundUntilItLands()
    {
        Frames(1);
        Frames(1, Space);
        Frames(20);
        // A jump impulse of 5 under gravity 9.81 peaks about 5² / (2 × 9.81) ≈ 1.27 above the
        // starting 0.9; 20 frames in, the player is near y 2.
        Assert.InRange(scene.player.transform.position.y, 1.5, 2.5);
        Assert.False(scene.movement.isGrounded);
        Frames(60);
        Assert.True(scene.movement.isGrounded);
    }

    [Fact]
    public void DoubleJumpWorksOnceAnAirTimeUntilItsCooldownHasPassed()
    {
        Frames(1);
        Frames(1, Space);
        Frames(10);
        float before = scene.rb.velocity.y;
        Frames(1, Space);
        // doubleJumpForce 5, less at most one gravity step of 9.81 × 0.02 ≈ 0.2, lands between 4
        // and 5 above before.
        Assert.InRange(scene.rb.velocity.y, before + 4, before + 5);
        Frames(1);
        before = scene.rb.velocity.y;
        Frames(1, Space);
        Assert.True(scene.rb.velocity.y < before);
        Frames(60);
        Assert.False(scene.movement.isGrounded);
        before = scene.rb.velocity.y;
        Frames(1, Space);
        Assert.InRange(scene.rb.velocity.y, before + 4, before + 5);
    }

    [Fact]
    public void DashBeforeThePickupShowsCantDashForTwoSeconds()
    {
        Frames(1, G);
        Assert.True(scene.dashText.GetBool("CantDash"));
        // Frames 114 and 126 fall at 1.9 s and 2.1 s, bracketing the two seconds.
        Frames(113);
        Assert.True(scene.dashText.GetBool("CantDash"));
        Frames(12);
        Assert.False(scene.dashText.GetBool("CantDash"));
    }

    [Fact]
    public void OnlyThePlayerUnlocksDashAtThePickup()
    {
        GameObject crate = new GameObject("Crate");
        // A unit box centred on the pickup, with no Rigidbody; it overlaps the trigger but must
        // not unlock the dash.
        crate.AddComponent<BoxCollider>();
        crate.transform.position = scene.pickup.transform.position;
        Frames(2);
        Assert.False(scene.dash.enabled);
        crate.SetActive(false);
        // At 5 units a second, the capsule of radius 0.5 first overlaps the sphere spanning z 5.5
        // to 6.5 once the player passes z 5, after about 60 of these 70 frames.
        Frames(70, W);
        Assert.True(scene.dash.enabled);
        Assert.True(scene.fadeOut.GetBool("Destroy"));
        Frames(20, W);
        Frames(20, S);
        Assert.True(scene.cantPickup.GetBool("EnterExit"));
        Frames(20);
        Assert.True(scene.pickupText.GetBool("Pickup"));
        Assert.True(scene.pickup);
        Frames(30);
        Assert.False(scene.pickupText.GetBool("Pickup"));
        Assert.False(scene.pickup);
    }

    [Fact]
    public void DashThrowsThePlayerAlongItsFacingThenCoolsDown()
    {
        scene.dash.enabled = true;
        scene.Step(1, new Vector2(-90, 0));
        Frames(120);
        Frames(1, G);
        Frames(1, D);
        Frames(5, D, G);
        // This is dashForce 20 along the -X facing set by the mouse turn.
        Assert.Equal(-20, scene.rb.velocity.x, 2);
        Assert.Equal(0, scene.rb.velocity.z, 2);
        Assert.InRange(scene.playerCam.fieldOfView, 95, 120);
        Frames(53);
        Assert.Equal("Dash Cooldown:1.0", scene.dash.cooldownTimerText.text);
        Frames(1, G);
        Assert.Equal(0, scene.rb.velocity.x, 2);
        Frames(65);
        Assert.True(scene.dash.canDash);
        Frames(1, G);
        Assert.Equal(-20, scene.rb.velocity.x, 2);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCameraUpToNinetyDegrees()
    {
        scene.Step(1, new Vector2(30, -20));
        Assert.Equal(30, scene.player.transform.eulerAngles.y, 2);
        Assert.Equal(20, scene.playerCam.transform.localEulerAngles.x, 2);
        scene.Step(1, new Vector2(0, 500));
        // Mouse Y 500 is clamped to -90 and read back as the stored local angle, not wrapped to
        // 270.
        Assert.Equal(-90, scene.playerCam.transform.localEulerAngles.x, 2);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void CameraHolderStaysOnItsLocation()
    {
        Frames(30, W, D);
        Assert.Equal(scene.camLocation.transform.position, scene.holder.transform.position);
        Assert.InRange(scene.holder.transform.position.x, 2, 3);
    }

    [Fact]
    public void DoorOpensWithEOnlyFromInsideItsTrigger()
    {
        Frames(1, E);
        Assert.False(scene.instructions.activeSelf);
        Assert.False(scene.doorAnimator.GetBool("OpenClose"));
        // 48 frames at 5 units a second move the player about 4 units along +X, so the capsule,
        // radius 0.5, reaches into the trigger that starts at x 4.
        Frames(48, D);
        Frames(5);
        Assert.True(scene.instructions.activeSelf);
        // Frame 55 has no physics step.
        Frames(1, E);
        Assert.True(scene.doorAnimator.GetBool("OpenClose"));
        Frames(60, A);
        Assert.False(scene.instructions.activeSelf);
    }

    [Fact]
    public void SignTurnsLevelTowardThePlayer()
    {
        Frames(30, D);
        Vector3 toPlayer = scene.player.transform.position - scene.sign.transform.position;
        Vector3 forward = scene.sign.transform.forward;
        Assert.Equal(0, forward.y, 3);
        Assert.Equal(Math.Atan2(toPlayer.x, toPlayer.z), Math.Atan2(forward.x, forward.z), 3);
    }
}
