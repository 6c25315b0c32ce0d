/*
 * Checks ObjectCreator's reuse. A deleted object tagged SimpleObject comes back from the next
 * Create, active again and at the given position. A deleted object with any other tag is
 * destroyed, and Create builds a fresh one.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ObjectCreatorTests
{
	[Fact]
	public void DeletedSimpleObjectIsHandedBackAndOtherTagsAreFresh()
	{
		var gem = Engine.Prefab(new GameObject("Gem") { tag = "SimpleObject" });
		var rock = Engine.Prefab(new GameObject("Rock") { tag = "Obstacle01" });

		GameObject first = ObjectCreator.Create(gem);
		ObjectCreator.Delete(first);
		Assert.Same(first, ObjectCreator.Create(gem, new Vector3(1, 2, 3), Quaternion.identity));
		Assert.True(first.activeSelf);
		Assert.Equal(2, first.transform.position.y);

		GameObject stone = ObjectCreator.Create(rock);
		ObjectCreator.Delete(stone);
		Assert.True(stone == null);
		GameObject other = ObjectCreator.Create(rock);
		Assert.NotSame(stone, other);
		Assert.Equal("Rock", other.name);
	}
}
