using UnityEngine;

//This script controls cat hiding in mouse holes
public class HideInMouseHole : MonoBehaviour
{
    /// <summary>
    /// The distance the the mouse need to be from the mouse hole in order to hide
    /// </summary>
    [Tooltip("Distance the the mouse need to be from the mouse hole in order to hide")]
    public float hideRadius = 0.3f;

    /// <summary>
    /// Emoticon animation to set feedback to player
    /// </summary>
    [Tooltip("Emoticon animation to set feedback to player")]
    public Animator emoticonAnimator;

    /// <summary>
    /// All the game component to disable when hiding (and enable when get out)
    /// </summary>
    [Tooltip("All the game component to disable when hiding (and enable when get out)")]
    public Component[] disablesUponHiding;

    /// <summary>
    /// Refreshed every frame by Update, so it reflects the position as of the last Update rather
    /// than the moment Hide is called.
    /// </summary>
    private bool canHide;
    private bool hiding;

    private GameObject[] holes; //The GameObject array that holds all the mouse holes

    protected void Awake()
    {
        // Holes are gathered once, so holes tagged or spawned after Awake are never considered for
        // hiding or getting out.
        holes = GameObject.FindGameObjectsWithTag("Mouse Hole");
    }

    protected void Update()
    {
        //Determine whether already close to a mouse hole
        float sqrRadius = hideRadius * hideRadius;
        // Squared distances avoid a square root; with the default radius of 0.3 the threshold is
        // 0.09.
        foreach (GameObject hole in holes)
        {
            if ((hole.transform.position - transform.position).sqrMagnitude < sqrRadius)
            {
                canHide = true;
                // Any one hole in range is enough, so the scan stops at the first match.
                return;
            }
        }
        canHide = false;
    }

    public bool CanHide()
    {
        return canHide && !hiding;
    }

    public void Hide()
    {
        // Repeated calls while already hiding do nothing, so components are disabled only once per
        // hide.
        if (canHide && !hiding)
        {
            //Disable all the gameobject
            foreach (Component c in disablesUponHiding)
            {
                // Only Renderer, Collider and Behaviour have an enabled flag; other component
                // types in the list are left untouched.
                if (c is Renderer)
                {
                    ((Renderer)c).enabled = false;
                }
                else if (c is Collider)
                {
                    ((Collider)c).enabled = false;
                }
                else if (c is Behaviour)
                {
                    ((Behaviour)c).enabled = false;
                }

            }
            hiding = true;
        }
    }

    public void GetOut()
    {
        // Getting out moves the cat to a random hole, which need not be the one it entered.
        if (hiding)
        {
            //Determine where to put the cat
            GameObject hole = holes[Random.Range(0, holes.Length)];
            transform.position = hole.transform.position;
            //Restore back all the game components
            foreach (Component c in disablesUponHiding)
            {
                if (c is Renderer)
                {
                    ((Renderer)c).enabled = true;
                }
                else if (c is Collider)
                {
                    ((Collider)c).enabled = true;
                }
                else if (c is Behaviour)
                {
                    ((Behaviour)c).enabled = true;
                }

            }
            hiding = false;
        }
    }
}
