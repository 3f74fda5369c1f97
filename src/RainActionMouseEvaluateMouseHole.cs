/*
 * Judges whether heading straight to a mouse hole keeps the mouse clear of the cat, and writes a
 * bool to working memory. Execute needs three valid expressions. It resolves the hole and the cat
 * point, each as a Vector3 or a GameObject position. It compares the cat's offset from the
 * body-to-hole line with the distance to the hole. An unsupported item type returns FAILURE
 * without writing the result.
 */
using RAIN.Action;
using RAIN.Representation;
using UnityEngine;

[RAINAction("Evaluate Mouse Hole")]
public class RainActionMouseEvaluateMouseHole : RAINAction {
    public Expression mouseHole;
    public Expression catMountPoint;
    public Expression result;

    public RainActionMouseEvaluateMouseHole() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (!result.IsValid) {
            Debug.Log("Invalid result variable.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (!mouseHole.IsValid) {
            Debug.Log("Invalid mouse hole variable.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (!catMountPoint.IsValid) {
            Debug.Log("Invalid cat mount point variable.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        Vector3 point;
        if (ai.WorkingMemory.GetItemType(mouseHole.VariableName) == typeof(Vector3)) {
            point = ai.WorkingMemory.GetItem<Vector3>(mouseHole.VariableName);
        } else if (ai.WorkingMemory.GetItemType(mouseHole.VariableName) == typeof(GameObject)) {
            GameObject go = ai.WorkingMemory.GetItem<GameObject>(mouseHole.VariableName);
            point = go.transform.position;
        } else {
            return  RAINAction.ActionResult.FAILURE;
        }

        Vector3 catPoint;
        if (ai.WorkingMemory.GetItemType(catMountPoint.VariableName) == typeof(Vector3)) {
            catPoint = ai.WorkingMemory.GetItem<Vector3>(catMountPoint.VariableName);
        } else if (ai.WorkingMemory.GetItemType(catMountPoint.VariableName) == typeof(GameObject)) {
            GameObject go = ai.WorkingMemory.GetItem<GameObject>(catMountPoint.VariableName);
            catPoint = go.transform.position;
        } else {
            return  RAINAction.ActionResult.FAILURE;
        }

        Vector3 directionMouse = point - ai.Body.transform.position;
        Vector3 directionCat = catPoint - ai.Body.transform.position;

        // Measured at the body, between the way to the hole and the way to the cat.
        float angleToCat = Vector3.Angle(directionMouse, directionCat);

        //If the shortest way to the mouse hole leads the change catching the mouse, Then mark the hole as not good
        if (angleToCat > 90)
        {
            // An angle over 90 degrees puts the cat behind the mouse relative to the hole, so the
            // result is true without further checks.
            ai.WorkingMemory.SetItem<bool>(result.VariableName, true);
        } else
        {
            // This is the perpendicular distance from the cat to the line from the body toward the
            // hole, with degrees converted to radians. For example, at 30 degrees with the cat 10
            // units away, this gives about 5. A hole 4 units away (5 > 4) writes true, and a hole
            // 6 units away writes false.
            float shortestToCat = Mathf.Sin(angleToCat * 3.14f / 180) * directionCat.magnitude;

            if (shortestToCat > directionMouse.magnitude)
            {
                ai.WorkingMemory.SetItem<bool>(result.VariableName, true);
            } else
            {
                ai.WorkingMemory.SetItem<bool>(result.VariableName, false);
            }
        }
        
        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
