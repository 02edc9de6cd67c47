/*
 * Checks the GameObject Spawn and Recycle extensions: a recycled copy is reused, a destroyed one
 * is not, and recycling an object that was never spawned destroys it. Test parallelization is
 * disabled, since tests share static scene state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ObjectPoolTests {
	[Fact]
	public void SpawnReusesRecycledCopiesAndNeverADestroyedOne() {
		// Clears the scene so the pool starts empty.
		Host.Clear();
		var prefab = new GameObject("platform");
		prefab.SetActive(false);

		var first = prefab.Spawn(new Vector3(1, 2, 3), Quaternion.identity);
		Assert.True(first.activeSelf);
		first.Recycle();
		Assert.False(first.activeSelf);
		var again = prefab.Spawn(new Vector3(4, 5, 6), Quaternion.identity);
		Assert.Same(first, again);
		Assert.True(again.activeSelf);
		Assert.Equal(5, again.transform.position.y);

		again.Recycle();
		// A recycled copy destroyed afterwards must not be handed out again.
		Object.Destroy(again);
		var fresh = prefab.Spawn(Vector3.zero, Quaternion.identity);
		Assert.NotSame(again, fresh);
		Assert.True(fresh);

		var notSpawned = new GameObject("other");
		// Recycling an object that no pool spawned destroys it.
		notSpawned.Recycle();
		Assert.False(notSpawned);
	}
}
