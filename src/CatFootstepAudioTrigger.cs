/*
 * Plays cat footstep, landing and jump sounds through the SoundbankWarper on the same object, and
 * sets a mixer level from the CharacterMotor's speed. Update starts a self-rescheduling OnStep
 * loop once the cat is grounded and moving forward. Each step sets the volume, plays a clip and
 * schedules the next step from the speed curves. Leaving the ground, stopping or disabling the
 * component cancels the pending step.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CatFootstepAudioTrigger : MonoBehaviour
{

    public AnimationCurve spdToFreq;
    public AnimationCurve spdToVol;
    public AudioMixer catAudioMixer;
    public string catFootstepMixerParameter;

    protected CharacterMotor motor;
    protected SoundbankWarper soundbank;


    protected bool moving;

    protected void Awake()
    {
        motor = GetComponent<CharacterMotor>();
        soundbank = GetComponent<SoundbankWarper>();
    }

    protected void Update()
    {
        // Backward motion gives a negative forward speed, so it counts as standing still.
        if (motor.IsGrounded() && GetCurrentForwardSpeed() > 0.01f)
        {
            // The moving flag keeps Update from starting a second OnStep chain while one is
            // already scheduled.
            if (!moving)
            {
                moving = true;
                OnStep();
            }
        }
        else
        {
            moving = false;
            CancelInvoke("OnStep");
        }
    }

    protected void OnDisable()
    {
        moving = false;
        CancelInvoke("OnStep");
    }

    protected void OnDistroy()
    {
        CancelInvoke("OnStep");
    }

    public void OnLand()
    {
        soundbank.PlayOneShot("land");
    }

    public void OnJump()
    {
        soundbank.PlayOneShot("jump");
    }

    public void OnStep()
    {
        if (moving)
        {
            catAudioMixer.SetFloat(catFootstepMixerParameter, GetCurrentFootstepSoundLevel());
            soundbank.PlayOneShot("step1");
            // The interval is recomputed on every step. For example, a curve value of 2 gives 0.5
            // seconds, and the 0.1 floor caps the wait at 10 seconds.
            Invoke("OnStep", 1f / GetCurrentStepFrequency());
        }
    }

    private float GetCurrentForwardSpeed()
    {
        Vector3 globalVelocity = motor.movement.velocity;
        // Projects the horizontal velocity onto the motor's facing. For example, velocity (3, -5,
        // 4) with forward (0, 0, 1) gives 4.
        return Vector3.Dot(new Vector3(globalVelocity.x, 0, globalVelocity.z), motor.transform.forward);
    }

    private float GetCurrentNomalizedSpeed()
    {
        // For example, a forward speed of 4 with a maxForwardSpeed of 8 gives 0.5, the input to
        // both curves.
        return GetCurrentForwardSpeed() / motor.movement.maxForwardSpeed;
    }

    private float GetCurrentStepFrequency()
    {
        float nomalizedSpeed = GetCurrentNomalizedSpeed();

        float stepFrequency = spdToFreq.Evaluate(nomalizedSpeed);  //Converts speed to step frequency

        return Mathf.Max(0.1f, stepFrequency);
    }

    private float GetCurrentFootstepSoundLevel()
    {
        float nomalizedSpeed = GetCurrentNomalizedSpeed();

        return spdToVol.Evaluate(nomalizedSpeed);
    }

}
