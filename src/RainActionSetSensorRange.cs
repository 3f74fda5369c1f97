/*
 * Sets a named visual sensor's range to a fixed value. Start looks the sensor up once. Execute
 * writes the evaluated value on each tick without clamping, and fails when the sensor is missing
 * or is not a VisualSensor.
 */
using RAIN.Action;
using RAIN.Perception.Sensors;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Sensor/Set Sensor Range")]
public class RainActionSetSensorRange : RAINAction {
    public Expression sensorName;
    public Expression value;

    VisualSensor sensor;

    public RainActionSetSensorRange() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);

        sensor = ai.Senses.GetSensor(sensorName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory)) as VisualSensor;
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (sensor == null)
        {
            // The name is evaluated again here only to report which lookup failed in Start.
            Debug.LogWarning("Cannot find sensor with name " + sensorName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory), ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }
        sensor.Range = value.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory);

        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
