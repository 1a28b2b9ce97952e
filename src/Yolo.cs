/// <summary>
/// The yolo game's player; a round resets it through Player.Reset.
/// </summary>
public class Yolo : Player
{
}
