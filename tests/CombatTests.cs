using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Enemies and combat in the tower as the start builds it: enemies from their blocks, attacks,
// deaths and drops, souls and levels, traps; and the mends of Enemy, CharBase and Bullet.
public class CombatTests
{
    // A run on its first floor with no more blocks falling.
    static Player Quiet(string prefs)
    {
        Player pc = PlayTests.StartRun(prefs);
        Info.main.fall.enabled = false;
        foreach (Block b in Host.Components<Block>()) Object.Destroy(b.gameObject);
        Example.Frames(1);
        return pc;
    }

    // The enemy of an Enemy.csv id as its block lands it, at a distance from the player.
    static Enemy Land(Player pc, int id, float dx, float dy = 0)
    {
        GameObject go = PlayTests.Land(Block.Type.enemy, id, pc.transform.position + new Vector3(dx, dy, 0));
        Example.Frames(2);
        return go.GetComponent<Enemy>();
    }

    // An enemy whose Enemy.csv row has the given action string while the test runs.
    static void Acting(int id, string actions, System.Action test)
    {
        string[] was = DataBase.dataEnemy[id].action;
        DataBase.dataEnemy[id].action = actions.Split(',');
        try { test(); }
        finally { DataBase.dataEnemy[id].action = was; }
    }

    // The wind-up effect an enemy plays (its child with a particle system).
    static bool WindingUp(Enemy e)
    {
        foreach (Transform t in e.transform)
            if (t.GetComponent<ParticleSystem>()) return true;
        return false;
    }

    // The player's wooden bow with a special (Special.csv id) of the given level, which fires on
    // every shot while the test runs.
    static void Bow(int special, int lv, System.Action test)
    {
        DataBase.DataSpecial sp = DataBase.dataSpecial[special];
        int min = sp.percentMin, max = sp.percentMax;
        sp.percentMin = sp.percentMax = 100;
        try
        {
            ItemList.main.GetNewItem(13, special: special, speciallv: lv);
            ItemList.main.SetE(Array.IndexOf(ItemList.itemNum, 13));
            test();
        }
        finally { sp.percentMin = min; sp.percentMax = max; }
    }

    [Fact]
    public void AnEnemyLandsFromItsBlockAndActs() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        pc.gameObject.SetActive(false);     // out of the blocks' way
        PlayTests.Until(() => Host.Components<Enemy>().Count > 0, 60 * 60);
        Info.main.fall.enabled = false;
        foreach (Block b in Host.Components<Block>()) Object.Destroy(b.gameObject);
        Enemy e = Host.Components<Enemy>()[0];
        Assert.Contains(e.tempID, new[] { 1, 2 });     // the first floor's enemies (Enemy.csv)
        float x = e.transform.position.x;
        PlayTests.Until(() => Math.Abs(e.transform.position.x - x) > 8, 600);
        Assert.True(Math.Abs(e.transform.position.x - x) > 8);
    });

    [Fact]
    public void AnEnemysShotAndBodyHurtThePlayer() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(2, "100-4", () =>    // the archer shoots and shoots
        {
            Enemy e = Land(pc, 2, 64);
            PlayTests.Until(() => pc.hp < pc.GetHpMax(), 600);
            Assert.True(pc.hp < pc.GetHpMax());
            Assert.True(e.transform.position.x - pc.transform.position.x > 24);    // not touching
            float hp = pc.hp;
            Example.Frames(120);
            pc.transform.position = e.transform.position + Vector3.left * 12;
            PlayTests.Until(() => pc.hp < hp, 10);
            Assert.True(pc.hp < hp);
        });
    });

    [Fact]
    public void AnAttackShowsItsDamageAndAKilledEnemyFallsLeavingItsSoulAndDropsToPickUp() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(50, "100-10", () =>     // the mimic (30 gold and an item every time), standing
        {
            Enemy e = Land(pc, 50, 24);
            e.hp = 1;
            Example.Command("down");
            Assert.Contains(Host.Components<DamageNum>(), d => d.transform.parent == e.transform);
            Assert.True(e.GetIsDeath());
            Assert.Equal(0, e.gameObject.layer);    // Default: out of physics
            PlayTests.Until(() => Host.Components<SoulEffect>().Count > 0, 600);
            Assert.True(e == null);
        });
        Example.Frames(120);
        foreach (ItemDrop d in Host.Components<ItemDrop>())
        {
            pc.transform.position = d.transform.position;
            Example.Frames(10);
        }
        Assert.Equal(30, pc.myCoin);
        Assert.True(ItemList.itemBool[1]);
        SoulEffect soul = Host.Components<SoulEffect>()[0];
        pc.transform.position = soul.transform.position + Vector3.down * 20;
        Example.Frames(10);
        Assert.Equal(9, (int)pc.totalEXP);
    });

    [Fact]
    public void ASoulsExperienceLevelsThePlayerUp() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        GameObject soul = Info.main.fall.block[(int)Block.Type.enemy].GetComponent<Block>().change.GetComponent<Enemy>().soul;
        Object.Instantiate(soul, pc.transform.position + Vector3.down * 14, Quaternion.identity).GetComponent<SoulEffect>().Drop(20);
        float hpMax = pc.GetHpMax();
        PlayTests.Until(() => pc.LV == 2, 30);
        Assert.Equal(2, pc.LV);
        Assert.True(pc.GetHpMax() > hpMax);
        Assert.Contains(Host.Components<UnityEngine.UI.Text>(), t => t.text.StartsWith("Level up! LV 2"));
        Assert.True(Info.main.IsStopSub);
        Assert.Equal(0f, Time.timeScale);
        Example.Frames((int)(DataBase.baseLVUPTime * 60) + 2);
        Assert.False(Info.main.IsStopSub);
    });

    [Fact]
    public void ATrapHurtsByItsRatioAndItsKillIsATrapDeath() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        GameObject trap = PlayTests.Land(Block.Type.trap, 0, new Vector3(pc.transform.position.x, 32, 0));    // under the player's feet
        Example.Frames(5);
        Assert.Equal(pc.GetHpMax() * 0.9f, pc.hp, 1);
        Example.Frames(120);
        pc.hp = 1;
        pc.transform.position = trap.transform.position + Vector3.up * 32;
        Example.Frames(5);
        Assert.Equal(Message.MessageType.Trap, pc.deathType);
        Frame.SetFrameState(Frame.FrameState.gameover, false);     // as the run's end does (Player.GameOver)
    });

    // Mends (Enemy.cs): an enemy's wind-up is its own CharBase's (its sprite shows it), its effect
    // ends with a hit, and a flier stops in the air for it.
    [Fact]
    public void AWindUpShowsAndAHitEndsItsEffect() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(1, "100-23", () =>
        {
            Enemy e = Land(pc, 1, 64);
            PlayTests.Until(() => WindingUp(e), 120);
            Example.Frames(5);
            Assert.Contains(e.GetComponent<SpriteRenderer>().sprite, e.animeReserve);
            e.Damage(pc.gameObject, 1);
            Example.Frames(2);
            Assert.False(WindingUp(e));
        });
    });

    [Fact]
    public void AFlierStopsInTheAirToWindUp() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(3, "100-23", () =>      // the bat
        {
            Enemy e = Land(pc, 3, 64, 160);
            PlayTests.Until(() => WindingUp(e), 120);
            Assert.True(e.GetComponent<Rigidbody2D>().velocity.y > -20);
        });
    });

    // Mend (Enemy.LifeAction): hits within a phase do not restart its routine (a wait, then a
    // self-destruct).
    [Fact]
    public void HitsInALaterPhaseDoNotRestartItsRoutine() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(1, "100-10,50-10>16", () =>
        {
            Enemy e = Land(pc, 1, 64);
            e.Damage(pc.gameObject, e.hp * 0.6f);
            for (int i = 0; i < 6 && e; i++)
            {
                Example.Frames(30);
                if (e) e.Damage(pc.gameObject, 0.01f);
            }
            Assert.True(e == null);
        });
    });

    // Mend (Enemy split): a split copy keeps half its HP.
    [Fact]
    public void ASplitCopyHasHalfTheHP() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        Acting(7, "100-3", () =>
        {
            Enemy e = Land(pc, 7, 64);
            PlayTests.Until(() => Host.Components<Enemy>().Count > 1, 120);
            Example.Frames(2);
            Enemy copy = Host.Components<Enemy>().Find(c => c != e);
            Assert.Equal(e.GetHpMax() / 2, copy.hp, 1);
        });
    });

    // Mend (CharBase.BulletSpecial2): the reach special lengthens a shot's range.
    [Fact]
    public void TheReachSpecialLengthensAShotsRange() => PlayTests.Run(prefs =>
    {
        Quiet(prefs);
        Bow(3, 5, () =>    // reach +100%
        {
            Example.Press("down");
            Example.Frames(60);     // past the arrow's own range
            Assert.NotEmpty(Host.Components<Bullet>());
        });
    });

    // Mend (Bullet.Update): a shot that has used its bounces expires by range.
    [Fact]
    public void ABouncedShotExpiresByRange() => PlayTests.Run(prefs =>
    {
        Player pc = Quiet(prefs);
        PlayTests.Land(Block.Type.stone, 0, pc.transform.position + Vector3.right * 48);
        Bow(15, 0, () =>   // one bounce
        {
            Example.Press("down");
            Example.Frames(60);
            Assert.Empty(Host.Components<Bullet>());
        });
    });
}
