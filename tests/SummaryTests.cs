using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SummaryTests
{
	readonly ITestOutputHelper o;
	public SummaryTests(ITestOutputHelper o) { this.o = o; }

	static void Fight()
	{
		for (int i = 0; i < 400 && !Kit.Shown("PanelGameOver"); i++) {
			var e = GameObject.FindGameObjectsWithTag("enemy").OrderBy(g => g.transform.position.x).FirstOrDefault();
			if (e != null) { var p = Camera.main.WorldToScreenPoint(e.transform.position); Driver.Tap(p.x, p.y); }
			Driver.Wait(0.2f);
		}
	}

	[Theory]
	[InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)]
	public void Explore(int x)
	{
		var sw = Stopwatch.StartNew();
		Kit.Game(1, "upstates", "0_10_10#0_0_0#0_0_0#0_0_0");
		Fight();
		var d = Kit.Data;
		o.WriteLine($"{x} ts={Time.timeScale} life={d.life}/{d.maxLife} kills={d.enemyKilled} shots={d.nShoot} gold={d.levelGold} t={d.timeelaspe} over={Kit.Shown("PanelGameOver")} win={d.isWin} ms={sw.ElapsedMilliseconds}");
		foreach (var e in Engine.Errors) o.WriteLine("ERR " + e);
	}
}
