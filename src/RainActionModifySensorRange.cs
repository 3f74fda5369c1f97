/*
 * Grows or shrinks a named visual sensor's range over time. Start looks up the sensor once by
 * name. Each Execute adds speed times the frame time, then clamps the range to [min, max].
 */
using RAIN.Action;
using RAIN.Perception.Sensors;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Sensor/Modify Sensor Range")]
public class RainActionModifySensorRange : RAINAction {
    public Expression sensorName;
    public Expression speed;
    public Expression min;
    public Expression max;

    VisualSensor sensor;

    public RainActionModifySensorRange() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);

        // A missing sensor, or one that is not a VisualSensor, leaves this null, and Execute
        // fails.
        sensor = ai.Senses.GetSensor(sensorName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory)) as VisualSensor;
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (sensor == null)
        {
            Debug.LogWarning("Cannot find sensor with name " + sensorName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory), ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        // For example, with range 5, speed 2 and a 0.5 s tick, the range becomes 6. A max of 5.5
        // then clamps it to 5.5. A negative speed shrinks the range toward min.
        sensor.Range += speed.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory) * ai.DeltaTime;
        sensor.Range = Mathf.Clamp(sensor.Range, min.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory),
            max.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory));

        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
