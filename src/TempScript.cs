/*
 * Each frame, adds 5 degrees to angleZ and draws a red debug line from targetTr to newDirTr's
 * position rotated about targetTr by that angle around Z. The rate depends on frame rate, not on
 * time.
 */
using UnityEngine;

public class TempScript : MonoBehaviour {
	
	public Transform newDirTr;
	public Transform targetTr;
	private float angleZ;
	
	Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
		Vector3 dir = point - pivot;
		// The angles are negated, so a positive angleZ turns the point the opposite way to
		// Quaternion.Euler(angles).
		dir = Quaternion.Euler(-angles) * dir;
		point = dir + pivot;
		return point;
	}
	
	public void Update () {
		UpdatePoint();
	}
	
	void UpdatePoint () {
		angleZ += 5f;

		Vector3 newDirPosition = RotatePointAroundPivot(newDirTr.position, targetTr.position, new Vector3(0, 0, angleZ));
		
		Debug.DrawLine(targetTr.position, newDirPosition, Color.red);
	}
}
