/*
 * Marks a spawn location and draws an editor gizmo colored by spawn type.
 */
using UnityEngine;

public class Spawnpoint : MonoBehaviour {
	public enum SpawnType
	{
		Player,
		AI,
		Preview
	}

	public SpawnType spawnType;
	public int playerIndex;

	void OnDrawGizmos()
	{
		switch(spawnType)
		{
		case SpawnType.Player:
			Gizmos.color = Color.green;
			break;
		case SpawnType.AI:
			Gizmos.color = Color.red;
			break;
		case SpawnType.Preview:
			Gizmos.color = Color.magenta;
			break;
		}

		Gizmos.DrawSphere(transform.position, 0.5f);
		// The wire box spans from the spawn point up to two units above it.
		Gizmos.DrawWireCube(transform.position + Vector3.up, new Vector3(1, 2, 1));
	}
}
