using UnityEngine;
using UnityEngine.UI;

//This class is used to controll some images with a child UI.Image component to become transparent according to the distance of the target object
public class TransparentControl : MonoBehaviour
{
    public Image[] controlImages;

    public Transform cat;

    public AnimationCurve distanceToAlphaLevel;


    protected void Update()
    {
        if(cat == null)
        {
            Debug.Log("Cat transform is not set up. Disable TransparentControl.", this);
            enabled = false;
            return;
        }

        float dist = (cat.position - transform.position).magnitude;
        // The curve maps distance to alpha, clamped to the range 0 to 1.
        float alpha = Mathf.Clamp01(distanceToAlphaLevel.Evaluate(dist));

        foreach(Image image in controlImages)
        {
            Color c = image.color;
            c.a = alpha;
            image.color = c;
        }

    }
}
