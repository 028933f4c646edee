using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CombatTests
{
	readonly ITestOutputHelper o;
	public CombatTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Probe()
	{
		Kit.LevelMenu("levelPassed", 5);
		Driver.TapOn("roadmark_1");
		Driver.Wait(3.5f);
		var sw = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < 1000; i++) UnityEngine.Object.FindObjectsOfType<Rigidbody2D>();
		o.WriteLine("1000 find " + sw.ElapsedMilliseconds + " objects " + UnityEngine.Object.FindObjectsOfType<Transform>().Length);
		sw.Restart();
		for (int i = 0; i < 1000; i++) Physics2D.OverlapCircleAll(Vector2.zero, 1);
		o.WriteLine("1000 overlap " + sw.ElapsedMilliseconds);
		sw.Restart();
		Driver.Wait(10);
		o.WriteLine("10 s " + sw.ElapsedMilliseconds);
	}
}
