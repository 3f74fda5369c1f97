/*
 * Acts as a single scene-wide registry of mice. Awake collects the objects tagged "Food" and
 * "Mouse Hole" and records the starting mouse count. EatMouse removes a mouse from the list.
 * SpawnMouse creates a random prefab at a random hole, but only while fewer mice exist than at the
 * start. The static instance lets other scripts, such as the HUD, read the counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmallMouseManager : MonoBehaviour
{
    public int numberCurrentMices
    {
        get;
        protected set;
    }
    public int numberAllTheMices
    {
        get;
        protected set;
    }
    /// <summary>
    /// The singleton reference
    /// </summary>
    public static SmallMouseManager instance;
    [Tooltip("Prefabs list of all the small mice variances")]
    /// <summary>
    /// Prefabs list of all the small mice variances
    /// </summary>
    public GameObject[] micePrefabs;

    protected List<GameObject> allTheMices;

    protected List<GameObject> allTheMouseHoles;


    protected void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component from a second manager, leaving its
            // GameObject in place.
            Destroy(this);
            return;
        }

        allTheMices = new List<GameObject>(GameObject.FindGameObjectsWithTag("Food"));
        allTheMouseHoles = new List<GameObject>(GameObject.FindGameObjectsWithTag("Mouse Hole"));
        // This starting count is the cap for respawning and the total the HUD displays.
        numberAllTheMices = allTheMices.Count;
        numberCurrentMices = numberAllTheMices;
    }


    protected void OnDestroy()
    {
        // Clears the static reference only if it points to this manager, so destroying a rejected
        // duplicate does not unset the real one.
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool EatMouse(GameObject mouse)
    {
        // A mouse that is unknown or already eaten returns false and does not lower the count
        // again.
        if (allTheMices.Contains(mouse))
        {
            numberCurrentMices--;
            allTheMices.Remove(mouse);
            return true;
        }
        return false;
    }

    public bool SpawnMouse()
    {
        // For example, with 5 mice at the start and 2 eaten, 3 remain, so spawns succeed until the
        // count is back to 5.
        if (numberCurrentMices >= numberAllTheMices)
        {
            return false;
        }

        if (micePrefabs.Length == 0 || allTheMouseHoles == null || allTheMouseHoles.Count == 0)
        {
            return false;
        }

        GameObject mousePrefab = micePrefabs[Random.Range(0, micePrefabs.Length)];
        GameObject mouse = Instantiate(mousePrefab);
        mouse.transform.parent = transform;
        mouse.transform.position = allTheMouseHoles[Random.Range(0, allTheMouseHoles.Count)].transform.position;

        // The spawned mouse is added to the list so that EatMouse accepts it later.
        allTheMices.Add(mouse);


        numberCurrentMices++;
        return true;
    }
}
