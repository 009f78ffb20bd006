/*
 * Starts a run from the role screen and checks that the Game scene is loaded with skills usable
 * and the loading panel closed. It then runs 600 steps and checks that the distance grew by more
 * than 200, that the current ground became a different Road_ piece, and that some pieces are back
 * in pool 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunStartTests : GameTest
{
    [Fact]
    public void TheRunStartsFromTheRoleScreenAndTheRoadStreamsAhead()
    {
        StartRun();
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.True(SkillManager.Instance.canUseSkill);
        Assert.False(Panel("LoadGameScenePanel"));

        Ground first = GroundManager.instance.curGround;
        float distance = DynamicData.RunDistance;
        Do("run 600");

        Assert.True(DynamicData.RunDistance > distance + 200, "distance " + DynamicData.RunDistance);
        Assert.NotSame(first, GroundManager.instance.curGround);
        Assert.StartsWith("Road_", GroundManager.instance.curGround.name);
        Assert.True(AssetManager.instance.dicArrys[0].Values.Sum(l => l.Count) > 0, "passed pieces go back to the pool");
        Assert.Empty(Errors);
    }
}
