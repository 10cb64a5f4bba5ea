// The rooms off the tower (Scenes/INN and Scenes/Shop): the run's player, screen and pause menu on
// a floor of their own, the room's name rolled open as it starts, and a door back to the tower.
// The inn holds a night's rest (the INN item, taken by touching it); the shop holds what its
// scripts read (ShopAttach).
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    static void BuildInn()
    {
        Info info = NewRoom(Info.Place.inn);
        ItemDrop rest = Object.Instantiate(info.itemDrop, new Vector3(Cell, Cell, 0), Quaternion.identity);
        rest.name = "Rest";
        rest.tempID = 29;
    }

    static void BuildShop()
    {
        Info info = NewRoom(Info.Place.shop);
        SpriteArray frames = RollFrames(info.transform.Find("Canvas"));
        ShopAttach shop = New("ShopAttach", info.transform.Find("Canvas")).AddComponent<ShopAttach>();
        shop.itemRoll = NewItemData("Item", shop.transform, frames);
        shop.apllyRoll = Choose("Choose", shop.transform, frames);
        shop.cam = info.cameraCtrl;
    }

    // A room: what a scene of the run holds where nothing falls, the ground, the name's roll and the
    // door to the tower at the right.
    static Info NewRoom(Info.Place place)
    {
        GameObject effect = NewEffect();
        GameObject cam = NewCamera();
        Info info = NewRunInfo(cam, place, NewPlayer(effect));
        NewRunParts(info, cam, effect);
        Solid(New("Ground"), "Untagged", "Block", Columns).transform.position = new Vector3(Columns * Cell / 2, 0, 0);
        NewRollName(info);

        DoorTo(New("DoorTower"), SceneCtrl.SceneType.Play).transform.position = new Vector3((Columns - 3) * Cell, Cell, 0);
        return info;
    }

    // The roll that names the place on arrival (Info.rollNamePlace, made at rollPos): the tower's
    // floor, the inn's and the shop's names, and the text the boss floor shows.
    static void NewRollName(Info info)
    {
        Transform ui = info.transform.Find("Canvas");
        info.rollPos = New("RollPos", ui);
        GameObject go = Host.NewPrefab("PlaceName");
        Roll(go, RollFrames(ui));
        MenuRoomName mr = go.AddComponent<MenuRoomName>();
        mr.inn = RoomName("Inn", "宿屋");
        mr.shop = RoomName("Shop", "お店");
        mr.floor = RoomName("Floor", "階");     // MenuRoomName writes the floor's number in it
        mr.text = Add<Text>("Name", go.transform).gameObject;
        info.rollNamePlace = go;
    }

    // A room's name as MenuRoomName shows it: a text in the game's two languages.
    static TextLocalize RoomName(string english, string japanese)
    {
        GameObject go = Host.NewPrefab(english);
        go.AddComponent<Text>();
        TextLocalize t = go.AddComponent<TextLocalize>();
        t.text.mainText = english;
        t.text.settingLanguage[0].text = japanese;
        t.settingLanguage = new[] { new TextLocalize.SettingLanguage { text = japanese } };
        return t;
    }
}
