using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

namespace Blocksters.Terrain.renderer {
	/// <summary>
	/// What a chunk shows: its mesh, its fire and its models. Building the meshes is the renderer's
	/// part, so they stay plain.
	/// </summary>
	public class MeshParams {
		readonly Chunk chunk;

		public MeshParams(Chunk chunk) {
			this.chunk = chunk;
		}

		IEnumerable<KeyValuePair<Vector3i, Block>> Blocks() {
			for (int x = 0; x < Chunk.Size; x++) {
				for (int y = 0; y < Chunk.Size; y++) {
					for (int z = 0; z < Chunk.Size; z++) {
						yield return new KeyValuePair<Vector3i, Block>(new Vector3i(x, y, z), chunk[x, y, z]);
					}
				}
			}
		}

		public Mesh ToMesh() {
			return new Mesh();
		}

		/// <summary>
		/// Null when no block burns.
		/// </summary>
		public Mesh ToFireMesh() {
			foreach (var block in Blocks()) {
				if (block.Value.type.IsOnFire(block.Value.data)) {
					return new Mesh();
				}
			}
			return null;
		}

		/// <summary>
		/// The model of each model block, by its position in the chunk.
		/// </summary>
		public Dictionary<Vector3i, int> getModels() {
			var models = new Dictionary<Vector3i, int>(new Vector3iEqualityComparer());
			foreach (var block in Blocks()) {
				if (block.Value.type.model >= 0) {
					models[block.Key] = block.Value.type.model;
				}
			}
			return models;
		}
	}
}
