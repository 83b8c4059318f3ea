/*
 * During the action state, places this object each LateUpdate above the character, lowering it as
 * the split distance grows.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FakeHeadController : MonoBehaviour
{
    private Transform _transform;

	private ObscuredFloat pelvisHeight = 0.93f;
	private ObscuredFloat headHeight = 0.80f;
	private ObscuredFloat headZOffset = -0.04f;

	void Start ()
	{
		_transform = GetComponent<Transform>();
	}

	void LateUpdate ()
	{
		if (LevelManager.instance.state != LevelManager.LevelState.ACTION)
			return;

		Vector3 position = LevelManager.instance.Character.position;
		ObscuredFloat maxSeparationDistance = LevelManager.instance.MaxSplitDistance;
		ObscuredFloat separationDistance = LevelManager.instance.CurrentSplitDistance;

		// At zero split, t is 1, so the offset is 0.93 × 0.93 + 0.80 ≈ 1.66 above the character;
		// at full split it drops to 0.80.
		ObscuredFloat height = Mathf.SmoothStep (0.0f, pelvisHeight, (maxSeparationDistance - separationDistance) / maxSeparationDistance);

		_transform.position = position + new Vector3 (0.0f, height*pelvisHeight + headHeight, headZOffset);
	}
}
