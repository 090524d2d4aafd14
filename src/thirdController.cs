/*
 * The character's motor. Move turns the body toward the wanted direction and carries it there at
 * walking speed in FixedUpdate (no root motion moves it), keeping the turn and forward amounts of
 * that move as seen from the body; a zero move stands still. While manualTurnControl is set,
 * CharacterInteraction writes those amounts and the body only turns in place by m_TurnAmount.
 */
using UnityEngine;

public class thirdController : MonoBehaviour {

	public float walkSpeed = 1f;
	public float turnSpeed = 540f;
	public bool manualTurnControl;
	public float m_TurnAmount;
	public float m_ForwardAmount;

	private Vector3 m_Move;

	public void Move(Vector3 move, bool crouch, bool jump) {
		if (move.magnitude > 1f) {
			move = move.normalized;
		}
		m_Move = move;
		if (manualTurnControl) {
			return;
		}
		Vector3 local = transform.InverseTransformDirection(move);
		m_TurnAmount = Mathf.Atan2(local.x, local.z);
		m_ForwardAmount = local.z;
	}

	void FixedUpdate() {
		Vector3 angles = transform.eulerAngles;
		if (manualTurnControl) {
			angles.y += m_TurnAmount * turnSpeed * Time.fixedDeltaTime;
			transform.eulerAngles = angles;
			return;
		}
		if (m_Move == Vector3.zero) {
			return;
		}
		float targetYaw = Mathf.Atan2(m_Move.x, m_Move.z) * Mathf.Rad2Deg;
		angles.y += Mathf.Clamp(Mathf.DeltaAngle(angles.y, targetYaw), -turnSpeed * Time.fixedDeltaTime, turnSpeed * Time.fixedDeltaTime);
		transform.eulerAngles = angles;
		transform.position += m_Move * walkSpeed * Time.fixedDeltaTime;
	}
}
