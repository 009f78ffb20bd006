/*
 * Checks three things the game relies on: saved values that survive a restart of the player, item
 * counts with their change events and refused overspending, and UI panels that stack by depth.
 * Each test first starts the first scene through Host and only then touches the managers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void SavedValuesSurviveARestartOfThePlayer()
    {
        Host.Start(Scenes.First);
        GameDataManager.setVal(G_DataType.GameRoleID, 102);
        MsgSaveManager.save(MsgSaveTag.nTotalDistance, 1234);
        ItemManager.instance.AddItem(ItemID.Coin, 50);
        int coins = ItemManager.instance.GetItem(ItemID.Coin).Count;

        // Resetting the engine and starting a new PlayerHost stands for quitting and relaunching,
        // so each assertion below reads a value back from what was saved before the reset.
        Engine.Reset();
        new PlayerHost(Output).Start(Scenes.First);

        Assert.Equal(2, GameDataManager.getCurrentRoleIndex());
        Assert.Equal(102, GameDataManager.getVali(G_DataType.Role_Id));
        Assert.Equal(1234, MsgSaveManager.getInt(MsgSaveTag.nTotalDistance));
        Assert.Equal("", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
        Assert.Equal(coins, ItemManager.instance.GetItem(ItemID.Coin).Count);
    }

    [Fact]
    public void ItemCountChangesFireTheirEventAndShortUseIsRefused()
    {
        Host.Start(Scenes.First);
        var changed = new List<ItemID>();
        OnGameEvent listener = (sender, e) => changed.Add(((ItemCountChangeEvent)e).itemId);
        GameEventDispatcher.addListener(GameEventDispatcher.EventType.ItemCountChangeEvent, listener);
        Item diamond = ItemManager.instance.GetItem(ItemID.Diamond);
        int before = diamond.Count;

        ItemManager.instance.AddItem(ItemID.Diamond, 5);
        bool spent = ItemManager.instance.UseItem(ItemID.Diamond, 3);
        // This asks for 100 more than the starting count. After +5 and −3 the item holds before +
        // 2, so the use is refused and the count stays at before + 2.
        bool overspent = ItemManager.instance.UseItem(ItemID.Diamond, before + 100);
        // The listener is removed before asserting so that it does not outlive this test.
        GameEventDispatcher.removeListener(GameEventDispatcher.EventType.ItemCountChangeEvent, listener);

        Assert.True(spent);
        Assert.False(overspent);
        Assert.Equal(before + 2, diamond.Count);
        // Only the add and the successful use fire the event. The refused use fires none, so the
        // list holds two entries.
        Assert.Equal(new[] { ItemID.Diamond, ItemID.Diamond }, changed);
    }

    [Fact]
    public void PanelsStackInTheOrderShownAndKeepTheirDepth()
    {
        Host.Start(Scenes.First);
        UIManager ui = UIManager.instance;
        ui.ShowPanel("GameRunPanel");
        ui.ShowPanel("TurnCardPanel", 300);
        GameObject turnCard = ui.GetPanel("TurnCardPanel");

        Assert.Same(turnCard, ui.GetTopPanel());
        Assert.Equal("TurnCardPanel(Clone)", turnCard.name);
        // Showing with depth 300 places the panel at local z −300, in front of panels shown with a
        // smaller depth.
        Assert.Equal(-300f, turnCard.transform.localPosition.z);

        ui.HidePanel("TurnCardPanel");
        Assert.Same(ui.GetPanel("GameRunPanel"), ui.GetTopPanel());
        // Showing a panel that was only hidden brings back the same object rather than a new
        // clone.
        ui.ShowPanel("TurnCardPanel");
        Assert.Same(turnCard, ui.GetPanel("TurnCardPanel"));

        ui.HidePanel("TurnCardPanel", true);
        // With destroy set, the panel is gone only after one frame has run, so GetPanel is checked
        // after "run 1".
        Do("run 1");
        Assert.Null(ui.GetPanel("TurnCardPanel"));
        Assert.Same(ui.GetPanel("GameRunPanel"), ui.GetTopPanel());
        Assert.Empty(Errors);
    }
}
