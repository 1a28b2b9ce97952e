/// <summary>
/// The wrestler game's player; a round resets it through Player.Reset.
/// </summary>
public class Wrestler : Player
{
}
