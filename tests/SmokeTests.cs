using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmokeTests : StageTest
{
	[Theory]
	[InlineData(1, 1)] [InlineData(1, 2)] [InlineData(1, 3)] [InlineData(1, 4)] [InlineData(2, 1)]
	[InlineData(3, 1)] [InlineData(3, 2)] [InlineData(3, 3)] [InlineData(3, 4)] [InlineData(4, 1)] [InlineData(4, 2)]
	public void StageLoads(int stage, int place)
	{
		Stage(stage, place, Seen());
		Host.Step(10);
		Stage(stage, place, Enum.GetValues(typeof(DataManager.ProgressFlag)).Cast<DataManager.ProgressFlag>().Where(f => f != DataManager.ProgressFlag.Count).ToArray());
		Host.Step(10);
	}
}
