using System;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// Moves its object through the loaded world by the sum of its inputs: it stands on solid blocks,
/// falls through air and sinks (or, at a negative gravity, rises) through liquid while swimming.
/// </summary>
public class CharacterMotor : MonoBehaviour {
	[Serializable]
	public class Swimming {
		public bool swimming;
		public float gravity = 2;
	}

	public float speed = 4;
	public float gravity = 20;
	public bool grounded;
	public Swimming swimming = new Swimming();

	readonly Vector3[] inputs = new Vector3[4];
	float fall;

	/// <summary>
	/// Each source of input (keys, touch, controller) sets its own direction.
	/// </summary>
	public void SetInputMoveDirection(int index, Vector3 direction) {
		inputs[index] = direction;
	}

	public Vector3 GetDirection() {
		return inputs[0] + inputs[1] + inputs[2] + inputs[3];
	}

	static Block At(IWorld world, Vector3 position) {
		return world[Vector3i.Floor(position)];
	}

	static bool Solid(Block block) {
		return block.type != BlockTypes.None && !block.type.liquid;
	}

	void Update() {
		if (TerrainLoader.instance == null || TerrainLoader.instance.world == null) {
			return;
		}
		IWorld world = TerrainLoader.instance.world;
		Vector3 position = transform.position;
		Vector3 move = GetDirection();
		move.y = 0;
		Vector3 ahead = position + move * speed * Time.deltaTime;
		if (!Solid(At(world, ahead))) {
			position = ahead;
		}
		swimming.swimming = At(world, position).type.liquid;
		grounded = Solid(At(world, position + Vector3.down * 0.01f)) && fall >= 0;
		if (swimming.swimming) {
			fall = swimming.gravity;
		} else if (grounded) {
			fall = 0;
		} else {
			fall += gravity * Time.deltaTime;
		}
		Vector3 below = position + Vector3.down * fall * Time.deltaTime;
		position = fall > 0 && Solid(At(world, below)) ? new Vector3(position.x, Mathf.Floor(position.y), position.z) : below;
		transform.position = position;
	}
}
