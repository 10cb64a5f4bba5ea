// The tower (Scenes/Play): the camera, Info with the run's screen, the floor's machinery (FillIn,
// FallBlock, DoorAppear) and the templates its scripts instantiate. The pieces the other scenes
// of a run hold too (camera, Info, CharAttach, ItemList, FillIn, the player) have their own
// builders.
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    // The play area: eight 32-unit columns from x 0, the floor's ground row from y 0.
    const int Columns = 8, Cell = 32;

    static int Layer(string name) => LayerMask.NameToLayer(name);
    static int Mask(params string[] names) => LayerMask.GetMask(names);

    static void BuildPlay()
    {
        GameObject effect = NewEffect();
        GameObject cam = NewCamera();
        Info info = NewRunInfo(cam, Info.Place.tower, NewPlayer(effect));
        NewRunParts(info, cam, effect, NewFallBlock(cam.transform, effect));
        // The trial's end (FallBlock.endFloor): the line FallBlock shows there, hidden until then.
        Text end = Add<Text>("TrialEnd", info.transform.Find("Canvas"));
        end.text = "The trial ends here. Thank you for playing!";
        end.gameObject.SetActive(false);
        info.fall.endText = end.gameObject;
        info.door = NewDoorAppear(effect);
        NewGrave(info, effect);
        NewRollName(info);
        // The ground row under the floor the run is on: it rides with the camera's pivot, which
        // FillIn sets at that floor's height; the floor's first filled row takes its place.
        GameObject ground = Solid(New("Ground", cam.transform.parent), "Untagged", "Block", Columns);
        ground.transform.position = new Vector3(Columns * Cell / 2, 0, 0);
        NewWalls(cam.transform.parent);
    }

    // The main camera under a pivot that FillIn lifts floor by floor (FillIn.cam); it stands over
    // the middle of the columns with the ground row near the bottom of the screen.
    static GameObject NewCamera()
    {
        GameObject pivot = New("CameraPivot");
        pivot.transform.position = new Vector3(Columns * Cell / 2, 0, 0);
        GameObject cam = New("Main Camera", pivot.transform);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 136, -10);
        cam.AddComponent<Camera>().orthographicSize = 240;
        cam.AddComponent<ShakeCamera>();
        return cam;
    }

    // Info for a scene of a run: the shared Info, the run's screen (HP, EXP, gold, floor and the
    // message log), the move to the next scene, and the player it creates.
    static Info NewRunInfo(GameObject cam, Info.Place place, Player pc)
    {
        Info info = NewInfo(cam, place);
        info.playerCreate = true;
        info.pcData = pc;
        Transform ui = info.transform.Find("Canvas");
        info.lifemax = Add<Slider>("LifeMax", ui);
        info.life = Add<Slider>("Life", ui);
        info.exp = Add<Slider>("Exp", ui);
        info.lifeColor = Add<Image>("LifeColor", ui);
        info.lifeNum = Digits("LifeNum", ui);
        info.coinNum = Digits("CoinNum", ui);
        info.floorNumSprite = Digits("FloorNum", ui);
        GameObject message = Host.NewPrefab("MessageText");
        message.AddComponent<Text>();
        message.AddComponent<MessageLog>();
        message.AddComponent<RichtextAlphaAdapter>();
        info.message = message;
        info.worldCanvas = New("WorldCanvas").transform;
        info.nextScene = info.gameObject.AddComponent<NextSceneVer2>();
        info.nextScene.isNextFlag = true;
        info.itemDrop = NewItemDrop();
        info.itemDropUp = Host.NewPrefab("ItemDropUp").AddComponent<ItemDropUp>();
        info.itemDropUp.gameObject.AddComponent<SpriteRenderer>();
        info.gameMenu2 = NewGameMenu(info);
        return info;
    }

    // An item lying in the play area: it falls and stands on the blocks on a small foot, and a
    // player touching its larger trigger picks it up.
    static ItemDrop NewItemDrop()
    {
        GameObject go = Host.NewPrefab("ItemDrop");
        go.layer = Layer("Body");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SpriteAnimation>();
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        BoxCollider2D touch = go.AddComponent<BoxCollider2D>();
        touch.isTrigger = true;
        touch.size = new Vector2(24, 24);
        touch.offset = new Vector2(0, 12);
        GameObject foot = New("Foot", go.transform);
        foot.layer = Layer("DropItem");
        BoxCollider2D box = foot.AddComponent<BoxCollider2D>();
        box.size = new Vector2(8, 8);
        box.offset = new Vector2(0, 4);
        ItemDrop drop = go.AddComponent<ItemDrop>();
        drop.hitEffect = NewEffect();
        return drop;
    }

    static NumSprite Digits(string name, Transform parent)
    {
        NumSprite n = Add<NumSprite>(name, parent);
        n.sprites = Sprites("num", 10);
        return n;
    }

    // The play area's bounds (the lower one follows the camera), and the effects and gauges the
    // characters instantiate.
    static void NewCharAttach(Transform pivot, GameObject effect)
    {
        CharAttach ca = New("CharAttach").AddComponent<CharAttach>();
        ca.rectTop = New("RectTop", pivot);
        ca.rectTop.transform.localPosition = new Vector3(0, 1000, 0);
        ca.rectDown = New("RectDown", pivot);
        ca.rectDown.transform.localPosition = new Vector3(0, -64, 0);
        ca.rectLeft = New("RectLeft", ca.transform);
        ca.rectLeft.transform.position = new Vector3(8, 0, 0);
        ca.rectRight = New("RectRight", ca.transform);
        ca.rectRight.transform.position = new Vector3(Columns * Cell - 8, 0, 0);
        ca.hpBar = Host.NewPrefab("HPBar");
        ca.hpBar.AddComponent<HPBar>().fill = New("Fill", ca.hpBar.transform).transform;
        ca.hitDirEffect = ca.fallEffect = ca.blockBreakEffect = effect;
        ca.badFullness = ca.badFullness2 = ca.badPower = ca.badSpeed = ca.badStan = effect;
    }

    static void NewItemList() => New("ItemList").AddComponent<ItemList>();

    // FillIn at the first column's centre: it reads the columns of 32 units, fills a floor's rows
    // with its row template and lifts the camera (cam) floor by floor.
    static FillIn NewFillIn(Transform cam, FallBlock fall)
    {
        GameObject go = New("FillIn");
        go.transform.position = new Vector3(Cell / 2, 0, 0);
        go.AddComponent<SpriteRenderer>();
        FillIn fi = go.AddComponent<FillIn>();
        fi.fall = fall;
        fi.cam = cam.gameObject;
        fi.intervalX = Columns;
        fi.interval = Cell;
        fi.layerHit = Mask("Block", "Takara");
        fi.layerHitY = Mask("FallBlock");
        fi.layerDelete = Mask("Block", "Takara", "Body", "DropItem");
        fi.obj = Solid(Host.NewPrefab("FillRow"), "Untagged", "Block", 1);
        fi.obj.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        fi.sprite = Host.NewPrefab("FillRowEffect");
        fi.sprite.AddComponent<SpriteRenderer>();
        fi.backObj = Host.NewPrefab("Back");
        fi.backObj.AddComponent<SpriteRenderer>();
        return fi;
    }

    // A solid block of cells on a layer: a sprite and a box standing on the object's position.
    static GameObject Solid(GameObject go, string tag, string layer, int cells)
    {
        go.tag = tag;
        go.layer = Layer(layer);
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(cells * Cell, Cell);
        box.offset = new Vector2(0, Cell / 2);
        return go;
    }

    // The player: a body of the game's size with its weapon and the effects it leaves, in the middle
    // of the columns.
    static Player NewPlayer(GameObject effect)
    {
        GameObject go = Body(Host.NewPrefab("Player"), "Player");
        go.transform.position = new Vector3(Columns * Cell / 2, Cell, 0);
        Player p = go.AddComponent<Player>();
        p.tempWeapon = NewWeapon(NewBullet(effect));
        p.walkEffect = p.jumpUpEffect = p.jumpDownEffect = p.lvEffect = p.lvUPEffect = effect;
        p.damageNum = NewDamageNum();
        return p;
    }

    // A character's body: its tag, layer Body, twice the art's size, a sprite, a dynamic body that
    // does not turn and a capsule standing on the object's position.
    static GameObject Body(GameObject go, string tag)
    {
        go.tag = tag;
        go.layer = Layer("Body");
        go.transform.localScale = new Vector3(2, 2, 1);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        CapsuleCollider2D cc = go.AddComponent<CapsuleCollider2D>();
        cc.size = new Vector2(10, 14);
        cc.offset = new Vector2(0, 7);
        return go;
    }

    // The swing or shot of the equipped weapon (Weapons), made as a child of its holder.
    static Weapons NewWeapon(Bullet bullet)
    {
        GameObject go = Host.NewPrefab("Weapon");
        go.layer = Layer("Body");
        go.AddComponent<SpriteRenderer>();
        CircleCollider2D hit = go.AddComponent<CircleCollider2D>();
        hit.isTrigger = true;
        hit.radius = 10;
        Weapons w = go.AddComponent<Weapons>();
        w.swordEffectRenderer = Add<SpriteRenderer>("SwordEffect", go.transform);
        w.swordEffectSprites = Sprites("sword", 9);
        w.magicEffectSprites = Sprites("magic", 5);
        w.magic2Sprites = Sprites("magic2", 4);
        w.tempBullet = bullet;
        return w;
    }

    // A shot: a body that flies by its Bullet.csv row, a solid circle for walls and a trigger child
    // for characters; its effects by effect type.
    static Bullet NewBullet(GameObject effect)
    {
        GameObject go = Host.NewPrefab("Bullet");
        go.layer = Layer("Body");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        Bullet b = go.AddComponent<Bullet>();
        BulletEffect be = Host.NewPrefab("BulletEffect").AddComponent<BulletEffect>();
        be.breakUpEffect = be.breakSideEffect = be.bodyHit = effect;
        b.bulletEffect = new[] { be, be, be, be, be, be };
        b.explosionEffect = effect;
        b.layerMaskExplosion = Mask("Body");
        GameObject trigger = New("Trigger", go.transform);
        trigger.layer = go.layer;
        trigger.AddComponent<CircleCollider2D>().isTrigger = true;
        trigger.AddComponent<BulletTrigger>();
        return b;
    }

    // A template that plays and goes: a particle system short enough for the scripts that wait for
    // it.
    static GameObject NewEffect()
    {
        GameObject go = Host.NewPrefab("Effect");
        ParticleSystem.MainModule m = go.AddComponent<ParticleSystem>().main;
        m.duration = 0.5f;
        m.startLifetimeMultiplier = 0.5f;
        return go;
    }

    // FallBlock drops the stage's blocks from above the camera: stone, enemy, chest, Pandora box,
    // trap and mimic, each landing as its template.
    static FallBlock NewFallBlock(Transform cam, GameObject effect)
    {
        FallBlock fb = New("FallBlock").AddComponent<FallBlock>();
        fb.gameObject.AddComponent<SpriteRenderer>();
        fb.fallpivot = cam;
        fb.sideMax = Columns;

        GameObject stone = Solid(Host.NewPrefab("Stone"), "Block", "Block", 1);
        Enemy enemy = NewEnemy(effect);
        GameObject chest = Solid(Host.NewPrefab("Chest"), "Chest", "Takara", 1);
        chest.AddComponent<Chest>();
        GameObject pandora = Solid(Host.NewPrefab("Pandora"), "Chest", "Takara", 1);
        pandora.AddComponent<Chest>().pandoraFlag = true;
        GameObject trap = Solid(Host.NewPrefab("Trap"), "Block", "Block", 1);
        trap.AddComponent<RatioDamage>();
        GameObject mimic = Solid(Host.NewPrefab("Mimic"), "Chest", "Takara", 1);
        mimic.GetComponent<BoxCollider2D>().isTrigger = true;
        mimic.AddComponent<Mimic>().tempEnemy = enemy;

        var landed = new[] { stone, enemy.gameObject, chest, pandora, trap, mimic };
        NewTakara(landed, effect);
        fb.block = new GameObject[landed.Length];
        for (int i = 0; i < landed.Length; i++)
        {
            GameObject go = Solid(Host.NewPrefab("Fall" + landed[i].name), "Untagged", "FallBlock", 1);
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Block b = go.AddComponent<Block>();
            b.type = (Block.Type)i;
            b.change = landed[i];
            b.layerGround = Mask("Block", "Takara");
            fb.block[i] = go;
        }
        fb.pandoraOnly = fb.block[(int)Block.Type.pandora];
        fb.pandoraOnly.AddComponent<DropRate>().rate = 1;
        return fb;
    }

    // An enemy as its block lands it: a body like the player's, its soul, shots and effects.
    static Enemy NewEnemy(GameObject effect)
    {
        Enemy e = Body(Host.NewPrefab("Enemy"), "Enemy").AddComponent<Enemy>();
        e.bulletTemp = NewBullet(effect);
        e.reserveEffect = e.warpEffect = e.warpchipEffect = effect;
        GameObject soul = Host.NewPrefab("Soul");
        soul.layer = Layer("Body");
        soul.AddComponent<SpriteRenderer>();
        soul.AddComponent<CircleCollider2D>().isTrigger = true;
        soul.AddComponent<SoulEffect>().hitEffect = effect;
        e.soul = soul;
        Arm(e);
        return e;
    }

    // Doors to the inn, the shop and the boss, placed by DoorAppear over one of four parts of the
    // floor; touching one and pressing up goes through.
    static DoorAppear NewDoorAppear(GameObject effect)
    {
        DoorAppear da = New("DoorAppear").AddComponent<DoorAppear>();
        da.left = New("DoorLeft", da.transform).transform;
        da.right = New("DoorRight", da.transform).transform;
        da.right.position = new Vector3((Columns - 1) * Cell, 0, 0);
        var to = new[] { SceneCtrl.SceneType.INN, SceneCtrl.SceneType.Shop, SceneCtrl.SceneType.Boss };
        da.doors = new GameObject[to.Length];
        for (int i = 0; i < to.Length; i++)
        {
            Door d = DoorTo(Host.NewPrefab("Door" + to[i]), to[i]);
            d.icon = New("Icon", d.transform);
            d.effectObj = effect;
            da.doors[i] = d.gameObject;
        }
        return da;
    }

    // A door to a scene: touching it and pressing up goes through.
    static Door DoorTo(GameObject go, SceneCtrl.SceneType to)
    {
        Trigger(go, Cell, Cell * 2).tag = "Door";
        go.AddComponent<SpriteRenderer>();
        Door d = go.AddComponent<Door>();
        d.nextScene = go.AddComponent<NextSceneVer2>();
        d.nextScene.isNextFlag = true;
        d.nextScene.nextScene = to;
        return d;
    }
}
