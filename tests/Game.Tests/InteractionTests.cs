using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : GameTest
{
    [Fact]
    public void ReadableObjectOpensTheReadPanelOnItsPages()
    {
        EngineHost.LoadScene("Scene1Layout");
        Run(0.5f);
        InteractionFSM fsm = Find<InteractionFSM>("Player");
        Assert.Equal(InteractionState.interactHover, fsm.CurrentState);

        Tap("Interact");
        Assert.Equal(InteractionState.inspectRead, fsm.CurrentState);
        Assert.True(GameGUIManager.Instance.CheckActive("ReadPanel"));
        Text page = Find<Text>("ReadText");
        Assert.Equal("Dear friend, page one.", page.text);
        GameGUIManager.Instance.ReadPanel.NextPage();
        Assert.Equal("Page two, the last.", page.text);

        GameGUIManager.Instance.ReadPanel.ClosePage();
        Run(0.1f);
        Assert.False(GameGUIManager.Instance.CheckActive("ReadPanel"));
        Assert.False(LoggedError());
    }
}
