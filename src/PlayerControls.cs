/*
 * Builds the game's input actions from embedded JSON and wraps each map's actions in typed
 * properties. The constructor parses the asset, then looks up each map and each action by name, so
 * the names in the JSON must match the names in the FindActionMap and FindAction calls. Enable and
 * Disable switch every map at once, and Dispose destroys the asset that all the wrapped actions
 * belong to.
 */
using UnityEngine.InputSystem;

/// <summary>
/// 入力アクションから Unity が生成するクラス (the class Unity generates from the game's input
/// actions): maps Player1..Player4 with Jump and Fire, Player1 also with Submit, Select LR and
/// Escape. The maps are not tied to a player, so each reads every device.
/// </summary>
public class PlayerControls
{
    private InputActionAsset asset;

    public Player1Actions Player1 { get; }
    public PlayerActions Player2 { get; }
    public PlayerActions Player3 { get; }
    public PlayerActions Player4 { get; }

    public PlayerControls()
    {
        // Select LR has two 1DAxis composites, one on the shoulder buttons and one on q/e. A
        // negative part reads as -1 and a positive part as +1, so pressing q gives -1 and e gives
        // +1. Only Player1 has keyboard bindings; Players 2 to 4 bind gamepad buttons alone.
        asset = InputActionAsset.FromJson(@"{""maps"":[
{""name"":""Player1"",""actions"":[{""name"":""Jump""},{""name"":""Fire""},{""name"":""Submit""},{""name"":""Select LR""},{""name"":""Escape""}],""bindings"":[
{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump""},{""path"":""<Keyboard>/space"",""action"":""Jump""},
{""path"":""<Gamepad>/buttonWest"",""action"":""Fire""},{""path"":""<Keyboard>/z"",""action"":""Fire""},
{""path"":""<Gamepad>/start"",""action"":""Submit""},{""path"":""<Keyboard>/enter"",""action"":""Submit""},
{""path"":""1DAxis"",""action"":""Select LR"",""isComposite"":true},
{""name"":""negative"",""path"":""<Gamepad>/leftShoulder"",""action"":""Select LR"",""isPartOfComposite"":true},
{""name"":""positive"",""path"":""<Gamepad>/rightShoulder"",""action"":""Select LR"",""isPartOfComposite"":true},
{""path"":""1DAxis"",""action"":""Select LR"",""isComposite"":true},
{""name"":""negative"",""path"":""<Keyboard>/q"",""action"":""Select LR"",""isPartOfComposite"":true},
{""name"":""positive"",""path"":""<Keyboard>/e"",""action"":""Select LR"",""isPartOfComposite"":true},
{""path"":""<Gamepad>/select"",""action"":""Escape""},{""path"":""<Keyboard>/escape"",""action"":""Escape""}]},
{""name"":""Player2"",""actions"":[{""name"":""Jump""},{""name"":""Fire""}],""bindings"":[
{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump""},{""path"":""<Gamepad>/buttonWest"",""action"":""Fire""}]},
{""name"":""Player3"",""actions"":[{""name"":""Jump""},{""name"":""Fire""}],""bindings"":[
{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump""},{""path"":""<Gamepad>/buttonWest"",""action"":""Fire""}]},
{""name"":""Player4"",""actions"":[{""name"":""Jump""},{""name"":""Fire""}],""bindings"":[
{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump""},{""path"":""<Gamepad>/buttonWest"",""action"":""Fire""}]}]}");
        // If a map name is missing from the JSON, FindActionMap gives null, and the wrapper's
        // constructor then fails when it calls FindAction on it.
        Player1 = new Player1Actions(asset.FindActionMap("Player1"));
        Player2 = new PlayerActions(asset.FindActionMap("Player2"));
        Player3 = new PlayerActions(asset.FindActionMap("Player3"));
        Player4 = new PlayerActions(asset.FindActionMap("Player4"));
    }

    public void Enable()
    {
        // This enables all four maps together; nothing here enables one player's map on its own.
        asset.Enable();
    }

    public void Disable()
    {
        asset.Disable();
    }

    // 入力アクションを破棄する (destroys the input actions asset)
    public void Dispose()
    {
        // The wrapped InputAction properties are not cleared, so they still point into the
        // destroyed asset.
        UnityEngine.Object.Destroy(asset);
    }

    // ジャンプと射撃 (jump and fire)
    public class PlayerActions
    {
        public InputAction Jump { get; }
        public InputAction Fire { get; }

        public PlayerActions(InputActionMap map)
        {
            // FindAction returns null rather than throwing when the name is missing, so a misspelt
            // name only shows up later as a null property.
            Jump = map.FindAction("Jump");
            Fire = map.FindAction("Fire");
        }
    }

    // 決定、左右選択、エスケープも (also submit, left/right select and escape)
    public class Player1Actions : PlayerActions
    {
        public InputAction Submit { get; }
        public InputAction SelectLR { get; }
        public InputAction Escape { get; }

        public Player1Actions(InputActionMap map) : base(map)
        {
            Submit = map.FindAction("Submit");
            // The lookup keeps the space in "Select LR", while the property name drops it.
            SelectLR = map.FindAction("Select LR");
            Escape = map.FindAction("Escape");
        }
    }
}
