/*
 * Drives RAIN actions the way a behaviour tree would and checks their results and side effects on
 * a mouse AI built from scene objects. Each test makes its objects through SceneTest's helpers and
 * puts values into the AI's working memory. It starts an action with Run, calls Execute again to
 * stand for later ticks, and ends it with Stop. Results are compared with RUNNING, SUCCESS and
 * FAILURE, and effects are read back from the NavMeshAgent, the body's transform and components,
 * memory, sensors and aspects. Action fields are changed between ticks to vary thresholds, targets
 * and speeds.
 */
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Entities.Aspects;
using RAIN.Motion;
using RAIN.Perception.Sensors;
using UnityEngine;
using Xunit;
using Result = RAIN.Action.RAINAction.ActionResult;

public class AITests : SceneTest
{
    // Starts the action as RAIN's behaviour tree would, then runs one tick.
    static Result Run(RAINAction action, AI ai)
    {
        // Start must come first. The tests call Execute directly only for further ticks of an
        // action that is already started.
        action.Start(ai);
        return action.Execute(ai);
    }

    /// <summary>
    /// Hands back the agent so that tests can read and overwrite its destination, speeds and
    /// stopped flag.
    /// </summary>
    static AI MouseAi(out NavMeshAgent agent)
    {
        GameObject mouse = Make("Mouse");
        agent = mouse.AddComponent<NavMeshAgent>();
        return Ai(mouse);
    }

    [Fact]
    public void MoveAndChaseSendTheAgentAndSucceedCloseEnough()
    {
        NavMeshAgent agent;
        AI ai = MouseAi(out agent);
        ai.WorkingMemory.SetItem("spot", new Vector3(3, 0, 0));
        RainActionNavMeshAgentMove move = new RainActionNavMeshAgentMove { moveTarget = E("spot"), closeEnoughThreshold = E("0.5") };
        Assert.Equal(Result.RUNNING, Run(move, ai));
        Assert.Equal(new Vector3(3, 0, 0), agent.destination);
        // The destination is cleared and the action ticked again. This shows that a running move
        // does not resend the same target on every tick.
        agent.destination = Vector3.zero;
        Assert.Equal(Result.RUNNING, move.Execute(ai));
        Assert.Equal(Vector3.zero, agent.destination);
        // At (2.6, 0, 0) the body is 0.4 from the spot, inside the 0.5 threshold.
        ai.Body.transform.position = new Vector3(2.6f, 0, 0);
        Assert.Equal(Result.SUCCESS, move.Execute(ai));
        move.Stop(ai);
        Assert.True(agent.isStopped);

        ai.WorkingMemory.SetItem("spot", new MoveLookTarget { Position = new Vector3(2.6f, 0, 0.15f) });
        // With a threshold of -1 the test expects a closeness of the action's own. A target 0.15
        // from the body at (2.6, 0, 0) still runs, and one 0.05 away succeeds.
        move.closeEnoughThreshold = E("-1");
        Assert.Equal(Result.RUNNING, Run(move, ai));
        Assert.Equal(new Vector3(2.6f, 0, 0.15f), agent.destination);
        Assert.False(agent.isStopped);
        ai.WorkingMemory.SetItem("spot", new MoveLookTarget { Position = new Vector3(2.6f, 0, 0.05f) });
        Assert.Equal(Result.SUCCESS, move.Execute(ai));
        // A target variable that was never set fails, and so does an AI whose body has no
        // NavMeshAgent.
        Assert.Equal(Result.FAILURE, Run(new RainActionNavMeshAgentMove { moveTarget = E("nothing"), closeEnoughThreshold = E("") }, ai));
        Assert.Equal(Result.FAILURE, Run(move, Ai(Make("Agentless"))));

        GameObject cat = Make("Cat");
        cat.transform.position = new Vector3(0, 0, 3);
        ai.WorkingMemory.SetItem("cat", cat);
        RainActionChaseCharacter chase = new RainActionChaseCharacter { moveTarget = E("cat"), closeEnoughThreshold = E("1") };
        // The body is still at (2.6, 0, 0), about 3.97 from the cat (the square root of 6.76 + 9).
        // The chase therefore runs and sends the agent to the cat.
        Assert.Equal(Result.RUNNING, Run(chase, ai));
        Assert.Equal(new Vector3(0, 0, 3), agent.destination);
        // Only a move of the cat sends a new destination. While the cat stays put, the cleared
        // destination is left alone; once the cat moves to (1, 0, 3), it is replaced.
        agent.destination = Vector3.zero;
        chase.Execute(ai);
        Assert.Equal(Vector3.zero, agent.destination);
        cat.transform.position = new Vector3(1, 0, 3);
        chase.Execute(ai);
        Assert.Equal(new Vector3(1, 0, 3), agent.destination);
        // At (2, 0, 0) the cat is 0.6 from the body, inside the threshold of 1.
        cat.transform.position = new Vector3(2, 0, 0);
        Assert.Equal(Result.SUCCESS, chase.Execute(ai));
        chase.Stop(ai);
        Assert.True(agent.isStopped);
        // A float in the cat's memory slot is expected to fail the chase.
        ai.WorkingMemory.SetItem("cat", 3f);
        Assert.Equal(Result.FAILURE, chase.Execute(ai));
    }

    [Fact]
    public void AChaseStartedAgainMovesTheStoppedAgentToAStillTarget()
    {
        NavMeshAgent agent;
        AI ai = MouseAi(out agent);
        GameObject cat = Make("Cat");
        cat.transform.position = new Vector3(0, 0, 6);
        ai.WorkingMemory.SetItem("cat", cat);
        RainActionChaseCharacter chase = new RainActionChaseCharacter { moveTarget = E("cat"), closeEnoughThreshold = E("1") };
        // Stop halts the agent while the cat stays six units away. The restart must resume the
        // agent even though the target has not moved.
        Run(chase, ai);
        chase.Stop(ai);
        Assert.Equal(Result.RUNNING, Run(chase, ai));
        Assert.False(agent.isStopped);
    }

    [Fact]
    public void LookAtPositionTurnsTheBodyOverFramesAtTheAgentsAngularSpeed()
    {
        NavMeshAgent agent;
        AI ai = MouseAi(out agent);
        agent.angularSpeed = 180;
        ai.WorkingMemory.SetItem("noise", new Vector3(5, 0, 0));
        RainActionLookToPosition look = new RainActionLookToPosition { lookAtTarget = E("noise") };
        look.Start(ai);
        int ticks = 0;
        // Each RUNNING result is counted and followed by a 0.1 s frame. If the body starts facing
        // +z, the quarter turn to +x at 180 degrees a second takes 18 degrees a frame, so five
        // frames; the range allows up to eight.
        for (; ticks < 30 && look.Execute(ai) == Result.RUNNING; ticks++)
            Engine.RunFrame(0.1f);
        Assert.InRange(ticks, 5, 8);
        Assert.True(Vector3.Angle(ai.Body.transform.forward, Vector3.right) < 5);
        // The turning is done by a LookAtPosition component on the body. It takes the agent's
        // angular speed and is disabled by Stop.
        LookAtPosition turner = ai.Body.GetComponent<LookAtPosition>();
        Assert.Equal(180, turner.angularSpeed);
        look.Stop(ai);
        Assert.False(turner.enabled);
    }

    [Fact]
    public void HolesAreChosenAwayFromTheThreatAndJudgedSafeFromTheCat()
    {
        AI ai = Ai(Make("Mouse"));
        Make("Near Hole", null, "Mouse Hole").transform.position = new Vector3(2, 0, 0);
        Make("Far Hole", null, "Mouse Hole").transform.position = new Vector3(-4, 0, 0);
        GameObject cat = Make("Cat");
        cat.transform.position = new Vector3(3, 0, 0);
        RainActionFindMouseHole find = new RainActionFindMouseHole { mouseHoleResult = E("hole"), avoidTarget = E("threat") };
        // With no threat in memory, the nearer hole at x = 2 is chosen.
        Assert.Equal(Result.SUCCESS, Run(find, ai));
        Assert.Equal(new Vector3(2, 0, 0), ai.WorkingMemory.GetItem<Vector3>("hole"));
        ai.WorkingMemory.SetItem("threat", cat);
        // The cat at x = 3 lies past the near hole, so the far hole at x = -4 is chosen instead.
        Run(find, ai);
        Assert.Equal(new Vector3(-4, 0, 0), ai.WorkingMemory.GetItem<Vector3>("hole"));
        ai.WorkingMemory.SetItem("threat", new Vector3(0, 0, -1));
        // A threat at (0, 0, -1) off to the side brings the nearer hole back. That hole is the
        // closer of the two to the threat (about 2.24 against 4.12), so the choice is not simply
        // the hole farthest from the threat.
        Run(find, ai);
        Assert.Equal(new Vector3(2, 0, 0), ai.WorkingMemory.GetItem<Vector3>("hole"));

        RainActionMouseEvaluateMouseHole evaluate = new RainActionMouseEvaluateMouseHole { mouseHole = E("hole"), catMountPoint = E("cat"), result = E("safe") };
        // The hole found last is (2, 0, 0). A cat 3 from it counts as safe, the cat at (2, 0, 1),
        // 1 away, as unsafe, and at (2, 0, 3), 3 away, as safe again.
        ai.WorkingMemory.SetItem("cat", new Vector3(-1, 0, 0));
        Assert.Equal(Result.SUCCESS, Run(evaluate, ai));
        Assert.True(ai.WorkingMemory.GetItem<bool>("safe"));
        ai.WorkingMemory.SetItem("cat", cat);
        cat.transform.position = new Vector3(2, 0, 1);
        Run(evaluate, ai);
        Assert.False(ai.WorkingMemory.GetItem<bool>("safe"));
        cat.transform.position = new Vector3(2, 0, 3);
        Run(evaluate, ai);
        Assert.True(ai.WorkingMemory.GetItem<bool>("safe"));
        // A string in the cat's memory slot fails.
        ai.WorkingMemory.SetItem("cat", "somewhere");
        Assert.Equal(Result.FAILURE, Run(evaluate, ai));
    }

    [Fact]
    public void ThePlayerIsDetectedWhenItsSpeedShareBeatsItsDistanceShare()
    {
        AI ai = Ai(Make("Mouse"));
        GameObject player = Make("Cat");
        CharacterMotor motor = player.AddComponent<CharacterMotor>();
        player.transform.position = new Vector3(1, 0, 0);
        ai.WorkingMemory.SetItem("player", player);
        // The player is 1 away with a detect radius of 0. Speed 1.8 is detected and 1.2 is not,
        // while at 2.5 away even speed 3 is not.
        RainActionDetectPlayerOnSpeed detect = new RainActionDetectPlayerOnSpeed { playerMount = E("player"), detectRadius = E("0") };
        motor.movement.velocity = new Vector3(0, 0, 1.8f);
        Assert.Equal(Result.SUCCESS, Run(detect, ai));
        motor.movement.velocity = new Vector3(0, 0, 1.2f);
        Assert.Equal(Result.FAILURE, detect.Execute(ai));
        motor.movement.velocity = new Vector3(0, 0, 3);
        player.transform.position = new Vector3(2.5f, 0, 0);
        Assert.Equal(Result.FAILURE, detect.Execute(ai));
    }

    [Fact]
    public void WanderAndRunAwayPointsStayInRangeAndOutOfObstacles()
    {
        NavMeshAgent agent;
        AI ai = MouseAi(out agent);
        agent.radius = 0.1f;
        GameObject cat = Make("Cat");
        cat.transform.position = new Vector3(-1, 0, 0);
        ai.WorkingMemory.SetItem("cat", cat);
        RainActionRandomWanderPoint wander = new RainActionRandomWanderPoint { maxRandomRange = E("2"), targetVariable = E("point") };
        Assert.Equal(Result.SUCCESS, Run(wander, ai));
        // The wander point's length is expected between 0.3 and the maxRandomRange of 2.
        Assert.InRange(ai.WorkingMemory.GetItem<Vector3>("point").magnitude, 0.3f, 2);
        RainActionRandomRunAwayPoint runAway = new RainActionRandomRunAwayPoint { maxRandomRange = E("2"), targetVariable = E("point"), runAwayTarget = E("cat") };
        Assert.Equal(Result.SUCCESS, Run(runAway, ai));
        // With the cat at (-1, 0, 0), the flight point lies within about 10 degrees of +x,
        // straight away from the cat.
        Assert.InRange(Vector3.Angle(ai.WorkingMemory.GetItem<Vector3>("point"), Vector3.right), 0, 10.01f);

        // A wall straight ahead of the flight: the first points are refused, and the angle widens until one is free.
        GameObject wall = Make("Wall");
        wall.layer = LayerMask.NameToLayer("Obstacles");
        // The box spans x from -3 to 3 and z from -0.8 to 0.8 around the wall's position. A point
        // clear of it must therefore have a z above 0.9 in size, as checked below.
        wall.AddComponent<BoxCollider>().size = new Vector3(6, 1, 1.6f);
        runAway.Start(ai);
        // The loop allows up to 500 further ticks for a free point to turn up.
        Assert.Equal(Result.RUNNING, runAway.Execute(ai));
        Result result = Result.RUNNING;
        for (int tick = 0; tick < 500 && result == Result.RUNNING; tick++)
            result = runAway.Execute(ai);
        Assert.Equal(Result.SUCCESS, result);
        Assert.True(Mathf.Abs(ai.WorkingMemory.GetItem<Vector3>("point").z) > 0.9f);
        // On the NavMesh Bake Helper layer and grown to 10 by 10, the box covers every point
        // within the range of 2. Wander is then expected to keep running rather than succeed.
        wall.layer = LayerMask.NameToLayer("NavMesh Bake Helper");
        wall.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        Assert.Equal(Result.RUNNING, Run(wander, ai));
    }

    [Fact]
    public void TheAIStateChangesWithTheAgentsSpeedsAndMemoryItemsAreSetAndRemoved()
    {
        GameObject mouse = Make("Mouse");
        // The mouse stays inactive while its components are added and the setups assigned, so all
        // are in place before SetActive(true) turns it back on.
        mouse.SetActive(false);
        NavMeshAgent agent = mouse.AddComponent<NavMeshAgent>();
        mouse.AddComponent<AIStateNotifier>();
        mouse.AddComponent<NavMeshAgentController>().agentSetups = new[]
        {
            new NavMeshAgentSetup { aiStateName = "Wander", speed = 1, angularSpeed = 90, acceleration = 2 },
            new NavMeshAgentSetup { aiStateName = "Flee", speed = 5, angularSpeed = 360, acceleration = 20 },
        };
        mouse.SetActive(true);
        AI ai = Ai(mouse);
        RainAIChangeStage change = new RainAIChangeStage { aiState = E("state"), targetState = E("\"Flee\"") };
        // No state item is in memory yet, so the change fails.
        Assert.Equal(Result.FAILURE, Run(change, ai));
        ai.WorkingMemory.SetItem("state", "Wander");
        Assert.Equal(Result.SUCCESS, Run(change, ai));
        Assert.Equal("Flee", ai.WorkingMemory.GetItem<string>("state"));
        // The agent takes the Flee setup's speed, angular speed and acceleration, packed into one
        // Vector3 for a single comparison.
        Assert.Equal(new Vector3(5, 360, 20), new Vector3(agent.speed, agent.angularSpeed, agent.acceleration));

        // A component the mouse lacks and a method name the controller is expected not to answer
        // both fail.
        Assert.Equal(Result.FAILURE, Run(new RainActionCallMethod { componentName = E("AttackCat"), methodName = E("OnAttack") }, ai));
        Assert.Equal(Result.FAILURE, Run(new RainActionCallMethod { componentName = E("NavMeshAgentController"), methodName = E("Bite") }, ai));

        Assert.Equal(Result.SUCCESS, Run(new RainActionSetMemoryFloatItem { itemName = E("fear"), itemValue = E("0.5") }, ai));
        Assert.Equal(0.5f, ai.WorkingMemory.GetItem<float>("fear"));
        // An empty value fails instead of writing a float.
        Assert.Equal(Result.FAILURE, Run(new RainActionSetMemoryFloatItem { itemName = E("fear"), itemValue = E("") }, ai));
        Assert.Equal(Result.SUCCESS, Run(new RainActionRemoveMemoryItem { purgeVariable = E("fear") }, ai));
        Assert.False(ai.WorkingMemory.ItemExists("fear"));
    }

    [Fact]
    public void SensorRangesAreSetAndChangedWithinLimitsAndAspectsSwitched()
    {
        GameObject mouse = Make("Mouse");
        RAINAspect aspect = new RAINAspect { aspectName = "mouse" };
        Make("Entity", mouse).AddComponent<EntityRig>().Entity.aspects.Add(aspect);
        AI ai = Ai(mouse, 0.1f);
        VisualSensor eyes = new VisualSensor { sensorName = "Eyes", Range = 2 };
        ai.Senses.sensors.Add(eyes);

        Assert.Equal(Result.SUCCESS, Run(new RainActionSetSensorRange { sensorName = E("\"Eyes\""), value = E("5") }, ai));
        Assert.Equal(5, eyes.Range);
        // Naming a sensor the AI lacks fails.
        Assert.Equal(Result.FAILURE, Run(new RainActionSetSensorRange { sensorName = E("\"Ears\""), value = E("5") }, ai));
        RainActionModifySensorRange grow = new RainActionModifySensorRange { sensorName = E("\"Eyes\""), speed = E("6"), min = E("1"), max = E("6") };
        Assert.Equal(Result.SUCCESS, Run(grow, ai));
        // The 5.6 is 5 plus speed 6 times the 0.1 passed to Ai. The next tick would reach 6.2 and
        // is held at max 6, and speed -100 would give -4, held at min 1.
        Assert.Equal(5.6f, eyes.Range, 4);
        grow.Execute(ai);
        Assert.Equal(6, eyes.Range);
        grow.speed = E("-100");
        grow.Execute(ai);
        Assert.Equal(1, eyes.Range);
        grow.sensorName = E("\"Ears\"");
        Assert.Equal(Result.FAILURE, Run(grow, ai));

        // The aspect is found by its name, "mouse", and switched off and on again. A name with no
        // aspect fails.
        Assert.Equal(Result.SUCCESS, Run(new RainActionToggleEntity { aspectName = E("\"mouse\""), enable = E("false") }, ai));
        Assert.False(aspect.IsActive);
        Run(new RainActionToggleEntity { aspectName = E("\"mouse\""), enable = E("true") }, ai);
        Assert.True(aspect.IsActive);
        Assert.Equal(Result.FAILURE, Run(new RainActionToggleEntity { aspectName = E("\"cat\""), enable = E("true") }, ai));
    }
}
