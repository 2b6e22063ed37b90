// The host: builds the scene, plays standard input frame by frame and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

// Reads standard input line by line. Each non-blank line goes to Scene.Play, which turns a frame
// count, held keys and an optional mouse delta into that many 1/60 s engine frames. The host then
// prints Scene.Report's one-line state summary, or a skip message for a line that does not parse.
// Scene's constructor resets the static Engine and builds the floor, player, camera, pickup, door
// and sign, wiring the script fields a scene file would hold. The invariant culture makes Play's
// float parsing and Report's numbers use a dot as the decimal separator.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim() != "")
    {
        Console.WriteLine(scene.Play(line) ? scene.Report() : "skipped: not N KEY... [mouse DX DY]");
    }
}

// What a Unity scene file would hold, with the Inspector's values set in code.
public class Scene
{
    public GameObject player, camLocation, holder, pickup, sign, instructions;
    public Rigidbody rb;
    public CapsuleCollider cc;
    public RBMovement movement;
    public Dash dash;
    public Camera playerCam;
    public Animator dashText, pickupText, cantPickup, fadeOut, doorAnimator;

    public Scene()
    {
        // Engine keeps objects, coroutines, time and input in static fields, so without this reset
        // a second Scene, such as each test's own, would run beside the first one's objects.
        Engine.Clear();
        Add<BoxCollider>("Floor", new Vector3(0, -0.5f, 0)).size = new Vector3(100, 1, 100);
        player = new GameObject("Player");
        // This is half the capsule height of 1.8, so the capsule's bottom starts on the floor's
        // top face; the floor box, centred at y -0.5 with height 1, puts that face at y 0.
        player.transform.position = new Vector3(0, 0.9f, 0);
        rb = player.AddComponent<Rigidbody>();
        cc = player.AddComponent<CapsuleCollider>();
        cc.height = 1.8f;
        movement = player.AddComponent<RBMovement>();
        dash = player.AddComponent<Dash>();
        playerCam = Add<Camera>("Main Camera", new Vector3(0, 0.6f, 0), player.transform);
        playerCam.gameObject.tag = "MainCamera";
        camLocation = Add<Transform>("Camera Location", new Vector3(0, 0.7f, 0), player.transform).gameObject;

        movement.rb = rb;
        movement.cc = cc;
        movement.dash = dash;
        movement.dashText = dashText = Add<Animator>("Cant Dash Text");
        movement.walkSpeed = 5;
        movement.sprintSpeed = 8;
        movement.crouchSpeed = 2.5f;
        movement.jumpForce = 5;
        movement.doubleJumpForce = 5;
        movement.doubleJumpCoolDown = 1;
        movement.canDoubleJump = true;
        movement.defheight = 1.8f;
        movement.crouchHeight = 1;
        movement.lerpTime = 5;
        movement.sprintFOV = 100;
        movement.jumpAudio = Add<AudioSource>("Jump Audio");
        movement.doubleJumpAudio = Add<AudioSource>("Double Jump Audio");

        dash.rb = rb;
        dash.dashWoosh = Add<AudioSource>("Dash Woosh");
        dash.cantDash = dashText;
        dash.cooldownTimerText = Add<TextMeshPro>("Dash Cooldown Text");
        dash.dashForce = 20;
        dash.stopDashing = 0.3f;
        dash.lerpTime = 5;
        // While disabled, the engine gives it no Start or Update; the tests expect the pickup to
        // enable it.
        dash.enabled = false;

        PlayerLook look = player.AddComponent<PlayerLook>();
        look.sens = new Vector2(1, 1);
        look.playerCam = playerCam.transform;
        look.lookDir = camLocation.transform;
        player.AddComponent<RB_Crouching>().player = player;
        instructions = new GameObject("Door Instructions");
        instructions.SetActive(false);
        player.AddComponent<DoorController>().Instructions = instructions;
        holder = Add<CameraGrabber>("Camera Holder", camLocation.transform.position).gameObject;
        holder.GetComponent<CameraGrabber>().camLocation = camLocation;

        SphereCollider pickupRange = Add<SphereCollider>("Ability Pickup", new Vector3(0, 1, 6));
        pickupRange.isTrigger = true;
        pickup = pickupRange.gameObject;
        AbilityPickupSystem pickupSystem = pickup.AddComponent<AbilityPickupSystem>();
        pickupSystem.dashAbility = dash;
        pickupSystem.pickupText = pickupText = Add<Animator>("Pickup Text");
        pickupSystem.cantPickup = cantPickup = Add<Animator>("Cant Pickup Text");
        pickupSystem.fadeOut = fadeOut = Add<Animator>("Pickup Fade");
        pickupSystem.textScreenTime = 1.5f;

        // With size 2 at x 5 the trigger spans x 4 to 6; the engine sends overlap messages to
        // scripts on both objects, which is how the player's DoorController learns of it.
        BoxCollider door = Add<BoxCollider>("Door", new Vector3(5, 1, 0));
        door.isTrigger = true;
        door.size = new Vector3(2, 2, 2);
        door.gameObject.tag = "Door";
        doorAnimator = Add<Animator>("Door Hinge", new Vector3(), door.transform);

        LookAtPlayer lookAtPlayer = Add<LookAtPlayer>("Sign", new Vector3(-4, 1.5f, 10));
        lookAtPlayer.player = player.transform;
        lookAtPlayer.abilityText = lookAtPlayer.gameObject.AddComponent<TextMeshPro>();
        sign = lookAtPlayer.gameObject;
    }

    /// <summary>
    /// GetComponent comes first because each GameObject gets a Transform in its constructor, so
    /// Add&lt;Transform&gt; returns that one rather than adding a second.
    /// </summary>
    static T Add<T>(string name, Vector3 localPosition = default, Transform parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Keys and mouse delta hold for every frame of the call. A key reads as pressed down only on
    /// the first frame, and only if it was not held at the end of the previous call, while the
    /// mouse delta applies again each frame.
    /// </summary>
    public void Step(int frames, Vector2 mouse, params KeyCode[] keys)
    {
        Input.held = new HashSet<KeyCode>(keys);
        Input.mouse = mouse;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    // False, playing nothing, for a line not of the form N KEY... [mouse DX DY].
    public bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        List<KeyCode> keys = new List<KeyCode>();
        Vector2 mouse = new Vector2();
        for (int i = 1; i < words.Length; i++)
        {
            // mouse takes the next two words only when both parse as floats; otherwise the word
            // reaches the key branch, where no key is named mouse, and the line is rejected.
            // IsDefined turns away numbers outside the enum, which Enum.TryParse alone accepts.
            if (words[i] == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], out mouse.x) && float.TryParse(words[i + 2], out mouse.y))
            {
                i += 2;
            }
            else if (Enum.TryParse(words[i], out KeyCode key) && Enum.IsDefined(key))
            {
                keys.Add(key);
            }
            else
            {
                return false;
            }
        }
        // The count is checked only after every other word has passed; 0 plays nothing but still
        // reports. Example: 30 W mouse 5 0 plays 30 frames holding W, with mouse X 5 each frame.
        bool valid = int.TryParse(words[0], out int frames) && frames >= 0;
        if (valid)
        {
            Step(frames, mouse, keys.ToArray());
        }
        return valid;
    }

    /// <summary>
    /// yaw comes from eulerAngles, given in 0..360, while pitch is the stored local angle and can
    /// be negative, such as -90. pickup uses the engine's bool conversion, which is false once the
    /// object is destroyed.
    /// </summary>
    public string Report()
    {
        Transform t = player.transform;
        return $"t={Time.realtimeSinceStartup:F2} pos={t.position} vel={rb.velocity} "
            + $"grounded={movement.isGrounded} crouched={movement.isCrouched} height={cc.height} sprinting={movement.isSprinting} "
            + $"speed={movement.currentPlayerSpeed} fov={playerCam.fieldOfView:F1} yaw={t.eulerAngles.y:F0} "
            + $"pitch={playerCam.transform.localEulerAngles.x:F0} cursor={Cursor.lockState} dash={dash.enabled} dashing={dash.isDashing} "
            + $"canDash={dash.canDash} label=\"{dash.cooldownTimerText.text}\" CantDash={dashText.GetBool("CantDash")} "
            + $"Pickup={pickupText.GetBool("Pickup")} EnterExit={cantPickup.GetBool("EnterExit")} Destroy={fadeOut.GetBool("Destroy")} "
            + $"OpenClose={doorAnimator.GetBool("OpenClose")} instructions={instructions.activeSelf} pickup={(bool)pickup} "
            + $"holder={holder.transform.position} signYaw={sign.transform.eulerAngles.y:F0}";
    }
}
