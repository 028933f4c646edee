using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class BattleExplore
{
	readonly ITestOutputHelper o;
	public BattleExplore(ITestOutputHelper o) { this.o = o; }

	[Theory]
	[InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)][InlineData(9)]
	[InlineData(10)][InlineData(11)][InlineData(12)][InlineData(99)][InlineData(100)][InlineData(1001)][InlineData(1002)][InlineData(1011)][InlineData(1012)]
	public void Mon(int id)
	{
		Kit.Game(2);
		LevelGenerator.Instance.StopAllCoroutines();
		var p = Camera.main.WorldToScreenPoint(new Vector3(-6, 4, 0));
		Driver.Tap(p.x, p.y);
		var m = LevelGenerator.Instance.createZombie(id);
		m.transform.position = new Vector3(-2, m.transform.position.y, 0);
		float t0 = Time.time;
		var d = Kit.Data;
		while (Time.time - t0 < 60 && d.life == d.maxLife && m != null) Driver.Wait(0.1f);
		o.WriteLine($"{id} dt={Time.time - t0} life={d.life} m={(m != null ? m.transform.position.ToString() : "gone")} n={GameObject.FindGameObjectsWithTag("enemy").Length} played={string.Join(",", AudioSource.Played.Distinct())}");
		foreach (var e in Engine.Errors) o.WriteLine("ERR " + e);
	}
}
