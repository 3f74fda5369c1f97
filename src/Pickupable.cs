/*
 * Turns a trigger collider into a pickup. When an object on one of triggerMask's layers enters it,
 * Interact runs OnInteract. OnInteract plays a sound and an animation trigger, then hides and
 * disables every renderer, collider, AI rig and nav agent on the object. It then reports the eaten
 * mouse to the character's hunger and to SmallMouseManager. The object stays in the scene unless
 * destroyAfterInteract is set.
 */
using FullInspector;
using RAIN.Core;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Pickupable : Interactible
{
    [InspectorTooltip("Layers that can trigger the pickup")]
    public LayerMask triggerMask;

    [InspectorTooltip("Animator to play when picked up")]
    public Animator animator;
    [InspectorTooltip("Trigger to play when picked up")]
    public string trigger;

    private SoundbankWarper soundbank;

    protected void Awake()
    {
        Collider collider = GetComponent<Collider>();
        
        if (collider != null)
        {
            // The collider is forced to be a trigger so OnTriggerEnter fires instead of a physical
            // collision.
            collider.isTrigger = true;
        }

        soundbank = GetComponent<SoundbankWarper>();
    }

    protected override void OnInteract(GameObject character)
    {
        if (soundbank != null)
        {
            soundbank.PlayOneShot("PickUp");
        }

        if (animator != null)
        {
            animator.SetTrigger(trigger);
        }

        // hide renderer and collider
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = false;
        }
        // Disabling the colliders also stops OnTriggerEnter from firing again, so a pickup is
        // consumed once.
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }
        // disable RAIN
        AIRig[] airigs = GetComponentsInChildren<AIRig>();
        foreach (AIRig ai in airigs)
        {
            ai.enabled = false;
        }
        // Stop nav mesh agent
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            agent.Stop();
            agent.enabled = false;
        }

        CharacterHunger charHunger = character.GetComponent<CharacterHunger>();
        if (charHunger != null)
        {
            charHunger.EatMouse(1);

            SmallMouseManager.instance.EatMouse(gameObject);
        }
        else
        {
            Debug.Log("No Character Hunger componen is found on character " + character.name + " ?");
        }
    }

    protected void OnTriggerEnter(Collider collider)
    {
        // The enabled check skips pickups whose script is turned off.
        if (enabled && Tool.IsInLayerMask(collider.gameObject, triggerMask))
        {
            Interact(collider.gameObject);
        }
    }
}
