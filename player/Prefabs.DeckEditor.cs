// The deck editor's own prefab: the library card that sc_EditDeck_game's card loader holds for each aspect ratio
// (a scene reference, not a Resources path).
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>
    /// A library card: its info and its tile (stats, the image the shader greys, the quantity text inside its
    /// badge), opening the card's details when clicked.
    /// </summary>
    public static GameObject EditorDeckCard()
    {
        var info = Template<EditorDeck_CardInfo>("EditorDeck_Card");
        var tile = info.gameObject.AddComponent<EditorDeck_UI_Card>();
        var shader = Child<OM_ShaderManager>(info.transform, "Image");
        shader.ApplyOnStart = false;
        Scenes.Set(tile, "_cardInfo", info);
        Scenes.Set(tile, "_shader", shader);
        Scenes.Set(tile, "_imgComponent", shader.GetComponent<Image>());
        var badge = new GameObject("QuantityBadge");
        badge.transform.SetParent(info.transform, false);
        Scenes.Set(tile, "_txtQuantity", Child<Text>(badge.transform, "Quantity"));
        EngineHost.FillSerializedFields(tile);
        Scenes.Set(info, "_uiCard", tile);
        info.gameObject.AddComponent<Button>().onClick.AddListener(info.OpenCardInfo);
        return info.gameObject;
    }
}
