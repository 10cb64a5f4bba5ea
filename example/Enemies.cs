// Combat in the tower: the coins a killed enemy drops, the numbers a hit shows, and the soul an
// enemy leaves.
using UnityEngine;

public static partial class Example
{
    // The enemy template's drops and numbers: its coins are the items of 1 to 500 gold (Item.csv),
    // and its soul is about the size of its art.
    static void Arm(Enemy e)
    {
        Gold g = e.gameObject.AddComponent<Gold>();
        g.gold1 = 1;
        g.gold5 = 2;
        g.gold10 = 3;
        g.gold50 = 4;
        g.gold100 = 5;
        g.gold500 = 6;
        e.damageNum = NewDamageNum();
        e.soul.GetComponent<CircleCollider2D>().radius = 8;
    }

    // The walls beside the columns (the tower's, or the tutorial's floor): they keep what a kill
    // throws (coins, items) in the play area. They ride with the camera's pivot, which stands over
    // the middle of the columns, on a layer that meets only a drop's foot.
    static void NewWalls(Transform pivot, int columns = Columns)
    {
        foreach (int side in new[] { -1, 1 })
        {
            GameObject wall = New(side < 0 ? "WallLeft" : "WallRight", pivot);
            wall.layer = Layer("Water");
            wall.transform.localPosition = new Vector3(side * (columns + 1) * Cell / 2, 0, 0);
            BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
            box.size = new Vector2(Cell, 32 * Cell);
            box.offset = new Vector2(0, 14 * Cell);
        }
    }

    // The damage a hit shows over the character: three rows of digits that DamageNum plays in turn.
    static GameObject NewDamageNum()
    {
        GameObject go = Host.NewPrefab("DamageNum");
        go.AddComponent<DamageNum>();
        for (int i = 0; i < 3; i++) go.AddComponent<NumSprite>().sprites = Sprites("damage" + i, 10);
        return go;
    }
}
