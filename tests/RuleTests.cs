using System.IO;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Play
{
    [Fact]
    public void TheLanternDoesNotLightOnTheFrameItRunsDry()
    {
        NewGame();
        Press("f");
        for (int i = 0; i < 500 && Lantern.IsOn; i++) Wait(1);
        Assert.Equal(0f, Lantern.Energy);
        Press("f");
        Assert.False(Lantern.IsOn);
        Assert.DoesNotContain("LanternLight", Screen);
    }

    [Fact]
    public void ADialogueStopsTheDrainAndClosesWhenTheLightGoesOut()
    {
        NewGame();
        Press("f");
        WalkTo(0f, -2.5f);
        Press("e");
        float energy = Lantern.Energy;
        Wait(50);
        Assert.Equal(energy, Lantern.Energy);

        Press("f");
        Assert.DoesNotContain("DialoguePanel", Screen);
        Wait(40);
        Assert.Null(GameObject.Find("Ghost"));
    }

    [Fact]
    public void TheShadowDoesNotChaseInTheLightButTheBeastDoes()
    {
        NewGame();
        Press("f");
        WalkTo(8f, -5f);
        var shadow = Get<EnemyController>("Shadow");
        for (int i = 0; i < 30; i++)
        {
            Wait(1);
            Assert.NotEqual(EnemyController.State.Chase, shadow.CurrentState);
        }
        Press("f");
        Assert.True(ChasesWithin(shadow, 100));

        Press("f");
        WalkTo(-8f, -5f);
        Assert.True(ChasesWithin(Get<EnemyController>("Beast"), 100));
        Assert.True(Lantern.IsOn);
    }

    private static bool ChasesWithin(EnemyController enemy, int frames)
    {
        for (int i = 0; i < frames && enemy.CurrentState != EnemyController.State.Chase; i++) Wait(1);
        return enemy.CurrentState == EnemyController.State.Chase;
    }

    [Fact]
    public void ANewGameStartsAtTheStartAndLoadingDropsUnknownItems()
    {
        NewGame();
        WalkTo(-2.5f, 0f);
        Press("e");
        WalkTo(3f, 3f);
        Press("escape");
        NewGame();
        Assert.Equal(Vector2.zero, Player);
        Assert.Empty(Inventory.Instance.Items);

        File.WriteAllText(SavePath, File.ReadAllText(SavePath).Replace("\"candle\"", "\"candle\", \"lamp_oil\""));
        Press("f9");
        Assert.Single(Inventory.Instance.Items);
        Assert.True(Inventory.Instance.Has("candle"));
    }

    [Fact]
    public void PersistentObjectsStayOneOfEachAndADestroyedOneIsReplaced()
    {
        NewGame();
        Press("escape");
        NewGame();
        string again = Screen;
        foreach (string one in new[] { "Player ", "camera ", "EnergyFill " }) Assert.Equal(1, Count(again, one));
        WalkTo(3f, 3f);
        Wait(30);
        Assert.Equal(Player.x, GameObject.Find("Main Camera").transform.position.x, 1);

        Object.Destroy(GameObject.Find("UI"));
        Press("escape");
        NewGame();
        Assert.Equal(1, Count(Screen, "EnergyFill "));
        Press("f5");
        Assert.Contains("Message: Игра сохранена.", Screen);
    }
}
