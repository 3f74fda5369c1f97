using UnityEngine;

using FullInspector;

public class CatEmoticonController : MonoBehaviour
{
    public Animator emoticonAnimator;

    /// <summary>
    /// Shows an emote on entering a rat bait or mouse hole trigger, and ignores other layers.
    /// </summary>
    protected void OnTriggerEnter(Collider collider)
    {
        //if the camera entered Rat Baits layer then we know it's within the bait
        if (Tool.IsInLayerMask(collider.gameObject, LayerMask.GetMask("Rat Baits")))
        {
            emoticonAnimator.SetTrigger("No Cheese");
        }
        if (Tool.IsInLayerMask(collider.gameObject, LayerMask.GetMask("Mouse Holes")))
        {
            emoticonAnimator.SetTrigger("Mouse Hole");
        }
    }
}
