using UnityEngine;

/// <summary>
/// The computer's paddle follows the ball along x. Each level-up takes some of paddleSmoothTime off
/// (0.52 over the eleven of them), so it follows more quickly; Start sets it again when the level
/// loads, so a restart begins at level 1.
/// </summary>
public class PaddleComp : MonoBehaviour
{
	public static float paddleSmoothTime;
	public Transform ball;
	float paddleVelocity;

	public virtual void Start()
	{
		paddleSmoothTime = 0.6f;
	}

	public virtual void Update()
	{
		Vector3 paddlePos = transform.position;
		paddlePos.x = Mathf.SmoothDamp(paddlePos.x, ball.position.x, ref paddleVelocity, paddleSmoothTime);
		transform.position = paddlePos;
	}
}
