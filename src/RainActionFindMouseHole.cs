/*
 * Picks a mouse hole to flee to and writes its position into working memory. Start collects every
 * object tagged "Mouse Hole" once and sorts the list by distance from the body. Execute reads an
 * optional avoid target, given as a Vector3 or a GameObject. It returns the nearest hole lying on
 * the far side of the body from that target, or simply the nearest hole when there is no target or
 * no hole qualifies.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using System.Collections.Generic;
using UnityEngine;

[RAINAction("Find Mouse Hole")]
public class RainActionFindMouseHole : RAINAction {
    public Expression mouseHoleResult;
    public Expression avoidTarget;

    /// <summary>
    /// Kept in nearest-first order as of Start, so Execute's first match is also the closest match.
    /// </summary>
    List<GameObject> holes;

    public RainActionFindMouseHole() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);
        holes = new List<GameObject>(GameObject.FindGameObjectsWithTag("Mouse Hole"));
        // Distances are measured from the body's position at Start. If the body moves during the
        // action, the order is not refreshed.
        holes.Sort((t1, t2) => {
            float distance1 = Vector3.Distance(t1.transform.position, ai.Body.transform.position);
            float distance2 = Vector3.Distance(t2.transform.position, ai.Body.transform.position);

            return distance1.CompareTo(distance2);
        });
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (!mouseHoleResult.IsValid)
        {
            Debug.LogWarning("mouseHoleResult is not a valid variable name", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (holes.Count == 0)
        {
            Debug.LogWarning("Cannot find any hole in the worl?", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        //Avoid Target
        Vector3? avoidTargetVector = null;
        // An avoid target that is missing, or stored as any other type, leaves the vector null,
        // and the nearest hole is used.
        if (avoidTarget.IsValid && ai.WorkingMemory.ItemExists(avoidTarget.VariableName))
        {
            if (ai.WorkingMemory.GetItemType(avoidTarget.VariableName) == typeof(Vector3))
                avoidTargetVector = ai.WorkingMemory.GetItem<Vector3>(avoidTarget.VariableName);
            else if (ai.WorkingMemory.GetItemType(avoidTarget.VariableName) == typeof(GameObject))
            {
                GameObject go = ai.WorkingMemory.GetItem<GameObject>(avoidTarget.VariableName);
                avoidTargetVector = go.transform.position;
            }
        }
        
        //Get the hole
        Vector3? bestHole = null;
        if (!avoidTargetVector.HasValue)
        {
            bestHole = holes[0].transform.position;
        } else
        {
            // Points from the threat through the body. A hole counts as "away" when the direction
            // from the body to the hole is within 90 degrees of this vector. For example, with the
            // threat at (0,0,0) and the body at (1,0,0), a hole at (3,0,0) is at 0 degrees and is
            // taken. A hole at (0,0,1) is at 135 degrees and is skipped.
            Vector3 shiftDirection = ai.Body.transform.position - avoidTargetVector.Value;

            foreach (GameObject hole in holes)
            {
                Vector3 holeDirection = hole.transform.position - ai.Body.transform.position;
                if (Vector3.Angle(shiftDirection, holeDirection) < 90)
                {
                    bestHole = hole.transform.position;
                    break;
                }
            }

            if (!bestHole.HasValue)
            {
                bestHole = holes[0].transform.position;
            }
        }

        ai.WorkingMemory.SetItem<Vector3>(mouseHoleResult.VariableName, bestHole.Value);

        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
