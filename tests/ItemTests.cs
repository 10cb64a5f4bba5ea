using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The items of a run as the start builds them: the pause menu and its bag and status, chests,
// Pandora boxes, mimics, and the inn.
public class ItemTests
{
    // Typed keys, each followed by the time an item's action takes on screen.
    static void Keys(params string[] keys)
    {
        foreach (string k in keys)
        {
            Example.Press(k);
            Example.Frames(30);
        }
    }

    [Fact]
    public void TheBagEquipsUsesAndDropsAndTheStatusShowsTheCharacter() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        ItemList.main.GetNewItem(17, false, null, true);    // a great sword with its table's figures
        ItemList.main.GetNewItem(22);                       // a potion
        ItemList.main.GetNewItem(33);                       // a pebble
        string damage = pc.GetStringDamage();
        Example.Command("menu");
        Assert.True(Info.main.IsMenu);
        Keys("up", "right", "up", "up");                    // the bag, slot 1, its choice, equip
        Assert.Equal(17, pc.weaponTempID);
        Assert.NotEqual(damage, pc.GetStringDamage());
        pc.hp = 10;
        Keys("right", "up", "up");                          // slot 2: drink
        Assert.Equal(pc.GetHpMax(), pc.hp);
        Assert.False(ItemList.itemBool[2]);
        Keys("right", "up", "right", "up");                 // slot 3: drop
        Assert.False(ItemList.itemBool[3]);
        Keys("down", "right", "up");                        // back to the menu, the status
        Assert.Equal(pc.GetStringDamage(), Host.Components<UIStatus>()[0].textDamage.text);
        Example.Command("menu");
        Assert.False(Info.main.IsMenu);
    });

    [Fact]
    public void AChestGivesAnItemWhenTouched() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        PlayTests.Land(Block.Type.chest, 1, pc.transform.position + Vector3.right * 48);   // a chest of weapons
        Example.Command("right 60");
        Assert.True(ItemList.itemBool[1]);
        Assert.Equal(2, DataBase.dataItem[ItemList.itemNum[1]].type);
    });

    [Fact]
    public void APandoraCircleChangesABlock() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        Info.main.fall.StopFall();
        foreach (PandoraOption o in Host.Components<PandoraOption>()) Object.Destroy(o.gameObject);
        Vector3 at = pc.transform.position + Vector3.left * 96;
        GameObject stone = PlayTests.Land(Block.Type.stone, 0, at);
        PlayTests.Land(Block.Type.pandora, 1, pc.transform.position + Vector3.right * 48);
        Example.Command("right 60");
        PlayTests.Until(() => !stone, 300);
        Example.Frames(2);
        Assert.False(stone);
        Assert.Contains(Host.Components<MonoBehaviour>(), c => (c is Enemy || c is Chest || c is RatioDamage) && Mathf.Abs(c.transform.position.x - at.x) < 16);
    });

    [Fact]
    public void AMimicTurnsIntoAnEnemyWhenTouched() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        GameObject mimic = PlayTests.Land(Block.Type.mimic, 1, pc.transform.position + Vector3.right * 48);
        Example.Command("right 60");
        PlayTests.Until(() => !mimic, 120);
        Example.Frames(2);
        Assert.Contains(Host.Components<Enemy>(), e => e.tempID == 1);
    });

    [Fact]
    public void TheInnsRestRestoresHPAndFullnessAndItsDoorLeadsBack() => PlayTests.Run(prefs =>
    {
        PlayTests.StartRun(prefs);
        Info.main.door.NewDoor(DataBase.baseFloorTime2, 0);    // an inn door in the player's part of the floor
        Example.Command("left 30");
        Example.Press("up");
        PlayTests.Until(() => Info.main && Info.main.place == Info.Place.inn && Info.main.pc, 300);
        Example.Frames(60);
        Player pc = Info.main.pc;
        pc.hp = 5;
        pc.fullness = 10;
        Example.Command("left 90");                             // onto the rest
        Assert.Equal(pc.GetHpMax(), pc.hp);
        Assert.Equal(100, (int)pc.fullness);
        Example.Command("right 120");                           // to the door
        Example.Press("up");
        PlayTests.Until(() => SceneManager.GetSceneAt(0).name == "Play", 300);
        Assert.Equal("Play", SceneManager.GetSceneAt(0).name);
    });

    // Mend: dropping the equipped weapon ends its special's bonus.
    [Fact]
    public void DroppingTheEquippedWeaponEndsItsBonus() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        float hpMax = pc.GetHpMax();
        ItemList.main.GetNewItem(11, false, null, true, 20, 5);    // a sword with max HP +25%
        Example.Command("menu");
        Keys("up", "right", "up", "up");                            // equip
        Assert.True(pc.GetHpMax() > hpMax);
        Keys("up", "right", "up");                                  // drop
        Assert.Equal(hpMax, pc.GetHpMax());
    });
}
