/*
 * Tests the cat's controls in a running level: PlayLevel builds the scene (the optional lambda
 * adds parts before it starts), Input.SetAxis and Input.PressButton feed input, Engine.RunFrame
 * and Level.RunFor advance time, and the tests then assert on the motor, stamina, animator, mixer,
 * camera and cat renderer. The tests build on state left by their own earlier steps, so each
 * assertion depends on the input and time that came before it. Log returns the text logged while
 * its action runs, which is how played sounds and missing clips are checked.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class CatTests : SceneTest
{
    /// <summary>
    /// The cat's fade is read from the alpha of its renderer's first material, so 1 means fully
    /// opaque.
    /// </summary>
    static float Alpha(GameObject go) { return go.GetComponent<Renderer>().materials[0].color.a; }

    /// <summary>
    /// Builds an occluder on the Walls layer; size is the box's full extent, so a 0.1 deep wall at
    /// z -0.6 has its near face at -0.55.
    /// </summary>
    static GameObject Wall(Vector3 position, Vector3 size)
    {
        GameObject wall = Make("Wall");
        wall.layer = LayerMask.NameToLayer("Walls");
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>().size = size;
        return wall;
    }

    [Fact]
    public void TheCatWalksSneaksRunsAndJumpsRelativeToTheCameraWithTheCursorLocked()
    {
        Level level = PlayLevel();
        CharacterMotor motor = level.cat.GetComponent<CharacterMotor>();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);

        // The camera looks along +x and 30 degrees down: forward input walks the cat along +x on the ground.
        level.pivot.transform.localEulerAngles = new Vector3(30, 90, 0);
        Input.SetAxis("Vertical", 1);
        Engine.RunFrame(0.1f);
        // With the view pitched 30 degrees down, flattening forward onto the ground leaves cos 30
        // = sin 60 ≈ 0.866 of it, and the test expects that shortened length times the walk scale
        // 0.6, about 0.52, rather than a renormalized 0.6.
        Assert.Equal(new Vector3(0.6f * Mathf.Sin(60 * Mathf.Deg2Rad), 0, 0), motor.inputMoveDirection);

        level.pivot.transform.localEulerAngles = new Vector3(0, 90, 0);
        Input.SetAxis("Run", 0.9f);
        Engine.RunFrame(0.1f);
        // A run axis of 0.9 already gives the full length 1 along +x, and the pivot follows the
        // cat one unit above its position.
        Assert.Equal(new Vector3(1, 0, 0), motor.inputMoveDirection);
        Assert.Equal(level.cat.transform.position + Vector3.up, level.pivot.transform.position);
        Input.SetAxis("Sneak", 0.9f);
        Engine.RunFrame(0.1f);
        // With both run and sneak held, sneak wins and the length drops to 0.4.
        Assert.Equal(new Vector3(0.4f, 0, 0), motor.inputMoveDirection);

        Input.SetAxis("Camera X", 0.5f);
        Input.PressButton("Jump");
        Engine.RunFrame(0.1f);
        Assert.True(motor.inputJump);
        Assert.Equal(0.5f, level.cameraControl.mouseInput.x);

        // Once oculusEnabled is set, the Camera X axis no longer reaches mouseInput, so it keeps
        // the earlier 0.5 instead of taking 1.
        level.input.oculusEnabled = true;
        Input.SetAxis("Camera X", 1);
        Engine.RunFrame(0.1f);
        Assert.Equal(0.5f, level.cameraControl.mouseInput.x);
    }

    [Fact]
    public void RunningDrainsStaminaAndOnceSpentWaitsForMoreThanASecondOfRegeneration()
    {
        Level level = PlayLevel();
        CharacterStamina stamina = level.cat.GetComponent<CharacterStamina>();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Run", 1);
        // After 2.5 s of running the cat can still run, at speed 3.
        Level.RunFor(2.5f);
        Assert.True(stamina.canRun);
        Assert.Equal(3, level.cat.GetComponent<CharacterMotor>().movement.velocity.magnitude, 3);
        // Stamina must run out within one more second; the loop stops on the first frame it does.
        for (int frame = 0; frame < 10 && stamina.canRun; frame++)
            Engine.RunFrame(0.1f);
        Assert.False(stamina.canRun);
        // After running out, 0.9 s of recovery is not enough and 1.3 s in total is, so
        // regeneration waits a little more than one second.
        Level.RunFor(0.9f);
        Assert.False(stamina.canRun);
        Level.RunFor(0.4f);
        Assert.True(stamina.canRun);
    }

    [Fact]
    public void TheAnimatorFollowsTheMotorAndStepsJumpsAndLandingsAreHeard()
    {
        AudioMixer mixer = new AudioMixer();
        SoundbankWarper bank = null;
        Level level = PlayLevel(l =>
        {
            // The cat faces +x so Horizontal input moves it forward.
            l.cat.transform.rotation = Quaternion.Euler(0, 90, 0);
            l.cat.AddComponent<CharacterBaseAnimatorController>();
            l.cat.AddComponent<AudioSource>();
            bank = l.cat.AddComponent<SoundbankWarper>();
            bank.namedAudioClips = new System.Collections.Generic.Dictionary<string, AudioClip>();
            foreach (string clip in new[] { "step1", "jump", "land" })
                bank.namedAudioClips[clip] = new AudioClip { name = clip };
            CatFootstepAudioTrigger steps = l.cat.AddComponent<CatFootstepAudioTrigger>();
            // Steps play at a fixed rate of 2 per second, and the volume curve (value 0 to 1 with
            // tangents of 1) makes the volume equal to the speed.
            steps.spdToFreq = new AnimationCurve(new Keyframe(0, 2), new Keyframe(1, 2));
            steps.spdToVol = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            steps.catAudioMixer = mixer;
            steps.catFootstepMixerParameter = "Footsteps";
        });
        Animator animator = level.cat.GetComponent<Animator>();
        Input.SetAxis("Horizontal", 1);
        string walking = Log(() =>
        {
            for (int frame = 0; frame < 10; frame++)
            {
                float before = animator.GetFloat("moveSpeed");
                Engine.RunFrame(0.1f);
                // moveSpeed may rise by at most 0.1 in each 0.1 s frame, so the animator eases
                // toward the motor's speed rather than jumping.
                Assert.InRange(animator.GetFloat("moveSpeed") - before, 0, 0.1001f);
            }
        });
        Assert.Equal(0.6f, animator.GetFloat("moveSpeed"), 3);
        Assert.True(animator.GetBool("isGrounded"));
        // One second at 2 steps per second gives 2 or 3 step sounds, depending on where in the
        // cycle the first one falls.
        Assert.InRange(Regex.Matches(walking, "Cat plays step1").Count, 2, 3);
        float volume;
        mixer.GetFloat("Footsteps", out volume);
        // At moveSpeed 0.6 the volume curve gives 0.6, which was written to the Footsteps mixer
        // parameter.
        Assert.Equal(0.6f, volume, 3);

        Input.PressButton("Jump");
        string jumping = Log(() => Level.RunFor(0.2f));
        Assert.Contains("Cat plays jump", jumping);
        Assert.False(animator.GetBool("isGrounded"));
        Assert.True(animator.GetFloat("jumpSpeed") > 0);
        Input.SetAxis("Horizontal", 0);
        string landing = Log(() => Level.RunFor(2));
        Assert.Contains("Cat plays land", landing);
        // With no horizontal input, the two seconds of falling and landing play no step sound.
        Assert.DoesNotContain("step1", landing);
        Assert.Contains("Cannot find audio source in dictionary with name meow", Log(() => bank.PlayOneShot("meow")));
    }

    [Fact]
    public void TheCameraOrbitsWithinItsLimitsAndWallsPullItInAndFadeTheCat()
    {
        // A rotate speed of 100 turns one full axis into 100 degrees per second, so one 0.1 s
        // frame yaws the pivot by 10.
        Level level = PlayLevel(l => l.pivot.GetComponent<CameraControl>().rotateSpeed = new Vector3(100, 100, 1));
        Transform pivot = level.pivot.transform, camera = level.cameraControl.mainCamera;
        Input.SetAxis("Camera X", 1);
        Input.SetAxis("Camera Y", -1);
        Input.SetAxis("Camera Zoom", -1);
        Engine.RunFrame(0.1f);
        Assert.Equal(10, pivot.eulerAngles.y, 2);
        Level.RunFor(1);
        // A second of downward input would pitch 100 degrees, but the pitch stops at 60, and
        // zooming in stops the camera at 0.3 from the pivot.
        Assert.Equal(60, pivot.localEulerAngles.x, 2);
        Assert.Equal(-0.3f, camera.localPosition.z, 3);

        Input.SetAxis("Camera X", 0);
        Input.SetAxis("Camera Y", 0);
        Input.SetAxis("Camera Zoom", 1);
        pivot.localRotation = Quaternion.identity;
        Level.RunFor(1);
        // With zoom out held, the camera stops at 1 behind the pivot.
        Assert.Equal(-1, camera.localPosition.z, 3);

        GameObject wall = Wall(new Vector3(0, 1, -0.6f), new Vector3(2, 2, 0.1f));
        Engine.RunFrame(0.1f);
        // The wall's near face is at -0.55, and the camera is pulled in to -0.35, 0.2 in front of
        // it; at that distance the cat stays fully opaque.
        Assert.Equal(-0.35f, camera.localPosition.z, 3);
        Assert.Equal(1, Alpha(level.cat));
        // Moving the face to -0.4 puts the camera at -0.2, close enough that the cat fades to
        // 20/27.
        wall.transform.position = new Vector3(0, 1, -0.45f);
        Engine.RunFrame(0.1f);
        Assert.Equal(-0.2f, camera.localPosition.z, 3);
        Assert.Equal(20f / 27, Alpha(level.cat), 3);
        // Once the wall is inactive it no longer blocks, and the cat is opaque again after one
        // frame.
        wall.SetActive(false);
        Engine.RunFrame(0.1f);
        Assert.Equal(1, Alpha(level.cat));
    }

    [Fact]
    public void TheHeadsetCameraFollowsTheHeadAndWallsPullItInAndFadeTheCat()
    {
        // The hierarchy is wired while the player is inactive, so OcculusControl starts with its
        // camera, the cat's renderer and its mask already in place.
        GameObject player = Make("Player");
        player.SetActive(false);
        GameObject cat = Make("Cat", player), pivot = Make("Pivot", player), camera = Make("Camera", pivot);
        cat.AddComponent<Renderer>();
        pivot.transform.localPosition = new Vector3(0, 1, 0);
        camera.transform.localPosition = new Vector3(0, 0, -1);
        camera.AddComponent<Camera>();
        OcculusControl control = pivot.AddComponent<OcculusControl>();
        control.occlusiveMask = pivot.AddComponent<LayerMaskHolder>();
        control.occlusiveMask.layerMask = LayerMask.GetMask("Walls");
        player.SetActive(true);
        // The wall's near face is at x -0.4 and blocks the camera only when the pivot faces +x,
        // which puts the camera on the -x side.
        Wall(new Vector3(-0.45f, 1, 0), new Vector3(0.1f, 2, 2));

        OVRManager.display.headPose.orientation = Quaternion.Euler(0, 90, 0);
        // The head pose is reset before any assertion, and the pivot keeps its 90 degrees until
        // the next frame runs.
        Engine.RunFrame(0.1f);
        OVRManager.display.headPose.orientation = Quaternion.identity;
        Assert.Equal(90, pivot.transform.eulerAngles.y, 2);
        Assert.Equal(-0.2f, camera.transform.localPosition.z, 3);
        Assert.Equal(20f / 27, Alpha(cat), 3);
        // Facing +z, the camera no longer hits the wall, so it returns to -1 and the cat is opaque
        // again in a single frame.
        Engine.RunFrame(0.1f);
        Assert.Equal(-1, camera.transform.localPosition.z, 3);
        Assert.Equal(1, Alpha(cat));
    }
}
