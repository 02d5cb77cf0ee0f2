/*
 * Feeds one typed session to Program.Run and checks the text screens it writes: the menu, a Wild
 * Play game after two waited seconds and a move, the camera line, and a rejected menu button.
 */
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void ATypedSessionGoesFromTheMenuToWildPlayAndAttacks ()
    {
        Game.Reset ();
        StringWriter output = new StringWriter ();
        Program.Run (new StringReader ("WildPlayButton\nwait 2\nmove 0 1\nAttackButton\nLevelButton_1\n"), output);
        string screen = output.ToString ();
        Assert.StartsWith ("== Menu\nCoinsLabel: 0\n[WildPlayButton]", screen);
        Assert.Contains ("== Game\nTimeLabel: 117\nHealthLabel: 100\nCoinsLabel: 0\n[AttackButton]", screen);
        Assert.Contains ("Main Camera: 10.0 m behind, 5.0 m up\n", screen);
        Assert.Contains ("m at ", screen);
        // The rejection is printed before the game screen is shown again, so the text cut at the
        // last "== Game" must end with it.
        Assert.EndsWith ("no such command or enabled button: LevelButton_1\n", screen.Substring (0, screen.LastIndexOf ("== Game")));
    }
}
