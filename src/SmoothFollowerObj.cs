/*
 * Smooths a point toward a moving target, steering its velocity toward where the target is
 * predicted to be.
 */
using UnityEngine;

public class SmoothFollowerObj{

	private Vector3 targetPosition, position,velocity;
	private float smoothingTime,prediction;

	public SmoothFollowerObj(float smoothingTime){
		targetPosition = Vector3.zero;
		position = Vector3.zero;
		velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = 1f;
	}

	public SmoothFollowerObj(float smoothingTime,float prediction){
		targetPosition = Vector3.zero;
		position = Vector3.zero;
		velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = prediction;
	}

	public Vector3 Update(Vector3 targetPositionNew, float deltaTime)
	{
		Vector3 targetVelocity = (targetPositionNew - targetPosition) / deltaTime;
		targetPosition = targetPositionNew;
		// The blend weight is deltaTime over smoothingTime, capped at 1; with 0.02 and 0.5 it is
		// 0.04, so velocity moves 4% toward the gap to the predicted target on each call.
		// deltaTime must be above zero, since target velocity divides by it.
		float t = Mathf.Min(1f, deltaTime / smoothingTime);
		velocity = velocity * (1f - t) + (targetPosition + targetVelocity * prediction - position) * t;

		position += velocity * deltaTime;
		return position;
	}

	public Vector3 Update(Vector3 targetPositionNew, float deltaTime, bool reset)
	{
		if (reset)
		{
			// Snaps all state to the new target so the next update does not read the jump as
			// target velocity.
			targetPosition = targetPositionNew;
			position = targetPositionNew;
			velocity = Vector3.zero;
			return position;
		}
		else
		{
			return Update(targetPositionNew, deltaTime);
		}
	}

	public Vector3 GetPosition()
	{
		return position;
	}

	public Vector3 GetVelocity()
	{
		return velocity;
	}

}
