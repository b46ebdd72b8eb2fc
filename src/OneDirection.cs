using UnityEngine;

/// <summary>
/// Moves every frame by a fixed step, so the actual speed depends on frame rate.
/// </summary>
public class OneDirection : MonoBehaviour {
	// 이동 속도
	public float speed;
	// 이동 방향
	public Vector3 direction = new Vector3(0, 1, 0);

	// 한 방향으로 이동한다.
	void Update () {
		transform.position += direction * speed;
	}
}
