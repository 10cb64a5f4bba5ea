// The items of a run: the pause menu (Info.gameMenu2) with the bag, the status and its other
// entries, the item panel the bag and the shop show, and what the chests, Pandora boxes and
// mimics that land need.
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    // The pause menu: the bag (a panel of its own, not a rolled entry), the status, the settings
    // and the way back to the title; left and right move, up opens, down goes back. The menu key
    // opens and closes it.
    static Menu NewGameMenu(Info info)
    {
        Transform ui = info.transform.Find("Canvas");
        SpriteArray frames = RollFrames(ui);
        Menu menu = NewMenu("GameMenu", ui, frames);
        menu.rollReverse = Roll(New("Reverse", ui, false), frames);   // shown with the menu while no entry is open
        menu.bag = NewBag(ui, menu, frames);
        menu.prefabs = new[] { null, Status(frames), Settings(frames), BackToTitle(frames) };
        menu.rolls = new[] { menu.bag.gameObject, null, null, null };
        return menu;
    }

    // The bag: 24 slots cloned from one (a touch selects a slot, a second opens its choice), the
    // held item's panel and the choice of what to do with it (equip or use, drop or offer).
    static UIBag NewBag(Transform parent, Menu menu, SpriteArray frames)
    {
        GameObject go = New("Bag", parent, false);
        go.AddComponent<Key2>();
        go.AddComponent<TitleTextID>().textID = 1608;
        UIBag bag = go.AddComponent<UIBag>();
        bag.menuGame = menu;
        bag.bagPosMy = (RectTransform)go.transform;
        bag.bagPosStart = (RectTransform)New("BagStart", parent).transform;
        bag.bagPosWait = (RectTransform)New("BagWait", parent).transform;
        bag.bagPosMain = (RectTransform)New("BagMain", parent).transform;
        GameObject slot = Add<Image>("ItemSlot", New("Slots", go.transform).transform).gameObject;
        Host.AddPersistentListener(slot.AddComponent<Button>().onClick, slot.AddComponent<ItemSlot>().SelectSlot);
        bag.itemSlot = slot;
        bag.e = New("Equipped", go.transform);
        bag.newIcon = Host.NewPrefab("NewIcon");
        bag.newIcon.AddComponent<Image>();
        bag.itemSelectImage = Add<Image>("Select", go.transform);
        bag.bagStartButton = NewButton("Bag", go.transform, menu.BagStartButton).gameObject;
        bag.rollItem = NewItemData("Item", go.transform, frames).GetComponent<Roll2>();
        NewButton("Back", bag.rollItem.data.transform, bag.Back);
        MenuChoose choose = Choose("Choose", go.transform, frames);
        NewButton("Button", choose.leftText.transform, () => choose.SetButton(0));
        NewButton("Button", choose.rightText.transform, () => choose.SetButton(1));
        bag.rollChoose = choose.GetComponent<Roll2>();
        return bag;
    }

    // An item's panel (MenuItemData): its picture, name, kind and text, a weapon's figures and
    // special, its price.
    static MenuItemData NewItemData(string name, Transform parent, SpriteArray frames)
    {
        Roll2 roll = Roll(New(name, parent, false), frames);
        Transform d = roll.data.transform;
        MenuItemData m = roll.gameObject.AddComponent<MenuItemData>();
        m.itemImage = Add<Image>("Image", d);
        m.itemName = Add<Text>("Name", d);
        m.itemType = Add<Text>("Type", d);
        m.itemText = Add<Text>("Text", d);
        m.itemDamage = Add<Text>("Damage", d);
        m.itemSpeed = Add<Text>("Speed", d);
        m.itemKnockBack = Add<Text>("KnockBack", d);
        m.itemSpecial = Add<Text>("Special", d);
        m.itemValue = Add<Text>("Value", d);
        m.itemNoData = Add<Text>("NoData", d);
        m.itemSold = Add<Image>("Sold", d);
        return m;
    }

    // The status: the character's face, name, level and values, each under its heading.
    static GameObject Status(SpriteArray frames)
    {
        Roll2 roll = Entry("Status", 1609, frames);
        roll.gameObject.AddComponent<MenuNull>();
        Transform d = roll.data.transform;
        UIStatus s = roll.gameObject.AddComponent<UIStatus>();
        s.imageFace = Add<Image>("Face", d);
        s.textName = Add<Text>("Name", d);
        s.textLv = Add<Text>("LV", d);
        s.textBestHeader = Add<Text>("BestHeader", d);
        s.textBest = Add<Text>("Best", d);
        s.textHPHeader = Add<Text>("HPHeader", d);
        s.textHP = Add<Text>("HP", d);
        s.textPowerHeader = Add<Text>("PowerHeader", d);
        s.textPower = Add<Text>("Power", d);
        s.textDamageHeader = Add<Text>("DamageHeader", d);
        s.textDamage = Add<Text>("Damage", d);
        s.textFullnessHeader = Add<Text>("FullnessHeader", d);
        s.textFullness = Add<Text>("Fullness", d);
        s.textNextLvHeader = Add<Text>("NextLvHeader", d);
        s.textNextLv = Add<Text>("NextLv", d);
        return roll.gameObject;
    }

    // Back to the title: a hint and the button that ends the run's scene.
    static GameObject BackToTitle(SpriteArray frames)
    {
        Roll2 roll = Entry("BackToTitle", 1255, frames);
        MenuBack mb = roll.gameObject.AddComponent<MenuBack>();
        NextSceneVer2 next = roll.gameObject.AddComponent<NextSceneVer2>();
        next.isNextFlag = true;
        mb.main = roll;
        mb.textMain = Add<Text>("Text", roll.data.transform);
        mb.textButton = Add<Text>("Text", NewButton("ToTitle", roll.data.transform, mb.OnBack).transform);
        return roll.gameObject;
    }

    // What the landed stone, chest, Pandora box and mimic need: a Pandora circle changes stones
    // and chests (PandoraOption; a stone breaks into an enemy by its OneAnime) into the landed
    // templates it holds (PandoraChange); a chest opens when touched (its trigger child) and shows
    // its open sprite; a mimic shows its effect as it turns.
    static void NewTakara(GameObject[] landed, GameObject effect)
    {
        PandoraChange change = Host.NewPrefab("PandoraChange").AddComponent<PandoraChange>();
        change.tempEnemy = landed[(int)Block.Type.enemy];
        change.tempChest = landed[(int)Block.Type.chest];
        change.tempPandora = landed[(int)Block.Type.pandora];
        change.tempTrap = landed[(int)Block.Type.trap];
        GameObject stone = landed[(int)Block.Type.stone];
        stone.AddComponent<PandoraOption>().changeEffect = effect;
        stone.AddComponent<OneAnime>().breakAnime = Sprites("break", 4);
        foreach (GameObject go in new[] { change.tempChest, change.tempPandora })
        {
            Chest chest = go.GetComponent<Chest>();
            chest.open = art.GetSprite(go.name + "_open");
            chest.effect = effect;
            chest.change = change;
            // The box that opens a circle is not changed by it.
            if (!chest.pandoraFlag) go.AddComponent<PandoraOption>().changeEffect = effect;
            Trigger(New("Trigger", go.transform), Cell + 8, Cell + 8).AddComponent<ChestTrigger>();
        }
        landed[(int)Block.Type.mimic].GetComponent<Mimic>().changeEffect = effect;
    }
}
