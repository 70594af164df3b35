/*
 * Plays the game from the splash screen through the main menu to reading the first letter, driving
 * it only through command strings given to Program.Run (wait seconds, click an object's method,
 * press a button). The asserts check each scene change, the loading text at 100 percent, the two
 * letter pages and that no error was logged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExampleTests : GameTest
{
    [Fact]
    public void TypedCommandsRunFromSplashToReadingTheLetter()
    {
        EngineHost.LoadScene("Splash");
        Program.Run("wait 7");
        Assert.Equal("MainMenu", EngineHost.ActiveScene);
        Program.Run("wait 3");
        Program.Run("click GameManager StartGameOriginal");
        Program.Run("wait 9");
        // StartGameOriginal alone leaves the game in MainMenu even after 9 s; the level loads only
        // once ContinueStartGame is clicked.
        Assert.Equal("MainMenu", EngineHost.ActiveScene);
        Program.Run("click GameManager ContinueStartGame");
        Program.Run("wait 4");
        Assert.Equal("Scene1Layout", EngineHost.ActiveScene);
        Assert.Equal("Loading...\n100%", GameManager.Instance.LoadingLevelText.text);
        Program.Run("wait 3");
        Assert.False(GameGUIManager.Instance.CheckActive("Curtain"));

        Program.Run("press Interact");
        Assert.Equal("Dear friend, page one.", Find<Text>("ReadText").text);
        Program.Run("click ReadPanel NextPage");
        Assert.Equal("Page two, the last.", Find<Text>("ReadText").text);
        Program.Run("click ReadPanel ClosePage");
        Assert.False(GameGUIManager.Instance.CheckActive("ReadPanel"));
        Assert.False(LoggedError());
    }
}
