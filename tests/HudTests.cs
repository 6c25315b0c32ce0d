using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD's 0.5 s fill of the weapon and power-up lines, on the game's own HUD at a frame rate
/// other than the start's.
/// </summary>
[Collection("Engine")]
public class HudTests
{
	[Fact]
	public void FillLightsTheLastLineWhenAFrameJumpsPastIt()
	{
		var hud = new GameObject("Hud");
		hud.AddComponent<AudioSource>();
		var script = hud.AddComponent<HUD>();
		foreach (var f in typeof(HUD).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			f.SetValue(script, f.FieldType == typeof(GameObject[]) ? Enumerable.Range(0, 20).Select(i => new GameObject("Line" + i)).ToArray()
				: f.FieldType == typeof(GameObject) ? new GameObject(f.Name) : new GameObject(f.Name).AddComponent(f.FieldType));
		hud.SendMessage("initNumWeapons", 18);
		hud.SendMessage("initNumPowerUps", 18);
		Time.timeScale = 1;
		for (int i = 0; i < 15; i++)
			Engine.Step(1f / 25);
		Assert.Equal(18, script.weaponLines.TakeWhile(l => l.activeSelf).Count());
		Assert.Equal(18, script.weaponLines.Count(l => l.activeSelf));
		Assert.Equal(18, script.powerUpsLines.TakeWhile(l => l.activeSelf).Count());
		Assert.Equal(18, script.powerUpsLines.Count(l => l.activeSelf));
		Object.Destroy(hud);
	}
}
