using UnityEngine;

/// <summary>
/// Breaks the player's car apart when added or enabled (DamageReceiver's blast): every mesh part
/// under the car is detached and flies off with its own Rigidbody, away from the car's centre and
/// upward.
/// </summary>
public class HeroCarDisMantle : MonoBehaviour
{
	public float outwardSpeed = 8f;
	public float upwardSpeed = 6f;

	void OnEnable()
	{
		Dismantle();
	}

	void Dismantle()
	{
		Vector3 centre = transform.position;
		MeshRenderer[] parts = gameObject.GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < parts.Length; i++)
		{
			Transform part = parts[i].transform;
			if (part == transform)
			{
				continue;
			}
			part.SetParent(null);

			Rigidbody body = part.GetComponent<Rigidbody>();
			if (!body)
			{
				body = part.gameObject.AddComponent<Rigidbody>();
			}
			// A part at the very centre has no outward direction and only rises.
			body.velocity = (part.position - centre).normalized * outwardSpeed + Vector3.up * upwardSpeed;
		}
	}
}
